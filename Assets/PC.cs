/*
 * Drives the player character each frame. It reads input through InputManager, feeds Animator
 * parameters and IK, and moves the body through special situations: swimming, falling, ladders,
 * wall shuffling, lift doors, hanging, ducking and punching. Trigger callbacks fill reference
 * fields (lader, wall, lift_door, pakaba, trigger), and the per-frame handlers in Update use those
 * fields and clear them when the situation ends. Camera placement and UI state are shared through
 * static fields on HackAndSlashCamera and screen_UI, so most branches both move the body and
 * retune the camera. Once DEATH is set, Update hands control to death(), which ragdolls the body
 * and reloads the level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using TeamUtility.IO;

public class PC : MonoBehaviour {
	public Animator anim;
	private float speed;
	AnimatorStateInfo currentBaseState;
	/// <summary>
	/// Full-path hashes compared against currentBaseState.nameHash to find which Base Layer state
	/// is playing; Update refreshes currentBaseState before any handler reads it.
	/// </summary>
	static int swimState = Animator.StringToHash("Base Layer.swim");
	static int swimFWD_State = Animator.StringToHash("Base Layer.swim_fwd");
	static int walk_State = Animator.StringToHash("Base Layer.WALK_FWD");
	static int duckState = Animator.StringToHash("Base Layer.duck");
	static int opendoorState = Animator.StringToHash("Base Layer.open_door");
	static int opendoor_crhState = Animator.StringToHash("Base Layer.open_door_crh");
	public float animspeed = 2f;
	public bool ALLOW_SPOTLIGHT = true;
	/// <summary>
	/// Static, so other code can reach the character without a reference; if more than one instance
	/// runs Awake, the last one's values are kept.
	/// </summary>
	public static Transform _mytransform;
	public static Transform myLight;
	public static Material mymaterial;
	public bool allow_move=true;
	/// <summary>
	/// _spd scales the raw axes. _lrp is the per-frame easing factor: each Lerp closes 10% of the
	/// remaining gap. For example, _h heading for 1.2 goes 0 to 0.12 to 0.228 over two frames.
	/// </summary>
	private float _spd=1.2f;
	private float _lrp=0.1f;
	public moving_object handle;
	public bool DEATH = false;
	public Transform myTorse;
	Transform cameraCursor;
	public GameObject CAM;
	public GameObject HELM;
	GameObject UI_SCREEN;
	GameObject Lhand_null;
	GameObject Rhand_null;
	public bool FREEZE;
	public bool ALLOW_CINEMATIC;
	float blurIncrease;
	public bool allowBlur;
	/// <summary>
	/// Extra head look-at weight added in OnAnimatorIK. IK_FLOATS lowers it by one per second and
	/// stops once it is at or below zero, so it can settle a little under zero.
	/// </summary>
	public static float head_add = 0;

	//IK
	public Transform IK_Rhand;
	public Transform IK_Lhand;
	/// <summary>
	/// Both hand weights fade by one per second in IK_FLOATS. A weight set once to 1 fades out over
	/// one second unless something keeps setting it.
	/// </summary>
	public float Rhand_weight;
	public float Lhand_weight;
	public bool handRotation;
	//BEHAVIOUR
	public Transform lookat;
	public bool mylook;
	float torse;
	//MOVE
	public float PCWALK_FIX;
	/// <summary>
	/// Loaded from PlayerPrefs in Start. A value of 0 makes move use the negated vertical axis; a
	/// value of 1 uses the axis plus the static magnitude.
	/// </summary>
	public int  c_keyboard;
	/// <summary>
	/// Phase clock for KABEJIMAS. It starts at 8 and counts down; below 0 it switches the camera,
	/// and at -2.5 the second phase starts. The reset to 8 happens at the end of the sequence.
	/// </summary>
	private float kabejimas_timer=8f;

	private float sprint;
	public float _v;
	public float _h;
	public float _h_fix;
	public float _s;
	/// <summary>
	/// Static offset added to the vertical target when c_keyboard is 1. Values of 0.1 or more also
	/// keep pc_walk on with no axis input.
	/// </summary>
	public static float magnitude;

	public bool _lookstraight;
	public Transform trigger;
	GameObject uplooker;
	bool crght_strght;
	//KABEJIMAS
	public Transform pakaba;
	private Quaternion P_rotation;
	private Vector3 P_pos;
	/// <summary>
	/// Name of the Animator float that KABEJIMAS reads as its blend factor. It is switched to a
	/// second parameter name for the second phase and back again at the end.
	/// </summary>
	public string F="uzsikabina";
	public float kb_lrp;
	/// <summary>
	/// Seconds until KABEJIMAS snaps the camera to the CAM_SNAP and TRAIN_DROP objects;
	/// CROUGHT_JUMP sets it to 0.5.
	/// </summary>
	private float camsnap = 2f;
	/// <summary>
	/// One-shot guard so QUEST_CALLS.drop_train runs once per CROUGHT_JUMP sequence; it is cleared
	/// only when that trigger fires.
	/// </summary>
	bool curve_swch;
	//SWIM
	public bool DIVE = false;
	public float swimTimer;
	/// <summary>
	/// Drains at a third of a unit per second while DIVE and refills at one per second up to 10.
	/// From full, this is about 30 seconds of diving.
	/// </summary>
	private float swim_capaticy=10f;
	public GameObject SWIM_CURSOR;

	//LADDER
	public Transform MYHEAD;
	/// <summary>
	/// Set to 0.3 on every frame with a collision contact. FALL will not start a fall while it is
	/// positive, so a fall begins no sooner than 0.3 seconds after the last contact.
	/// </summary>
	public float no_col;
	public Transform lader;
	float start_lader_timer;
	/// <summary>
	/// A value of 1 or more means no ladder-exit blend is running. LADER sets it to 0 on a top
	/// exit, and it climbs back to 1 over 1.3 seconds.
	/// </summary>
	public float lader_exit_pos_timer=1f;
	Vector3 lader_exit_pos;
	Vector3 lader_exit_startpos;
	Quaternion exit_lader_startlook;
	Quaternion exit_lader_look;
	//crought wall
	float enter_wall=1f;
	Transform wall;
	//Lift door
	public Transform lift_door;
	public Transform right_hand;
	public Transform left_hand;
	bool slidedoor;
	//duck
	public bool cameratotorse;
	public bool _duck;
	/// <summary>
	/// Edge latch so that holding Duck toggles _duck once per press instead of once per frame.
	/// </summary>
	bool input_bug;
	public bool SNEAK;
	bool _sneak;
	//load levels
	AsyncOperation asyncOperation;
	//Punch
	public static float injury_PC = 0f;
	public static Transform _PUNCH;
	Transform HIT_WALL;
	/// <summary>
	/// Lowered by 0.1 per frame, not per second, so the value 4 set on a punch blocks a new punch
	/// for 40 frames whatever the frame rate.
	/// </summary>
	public static float punch_timer = 0;
	bool _pnch;
	GameObject bloodsplash;
	float torse_waight;
	GameObject metalsparks;
	bool pnch_snd;

	/// <summary>
	/// Builds the character's helpers. It loads the material and camera, creates a CURSOR child at
	/// head height that the camera targets, and finds the head and hand bones and spine by their
	/// bone names. It also makes every other child Rigidbody kinematic and disables every other
	/// child Collider, so the ragdoll parts stay inert until death() turns them back on.
	/// </summary>
	void Awake(){
		mymaterial = Resources.Load ("PCmat") as Material;
		if (CAM==null) {
			CAM = Instantiate (Resources.Load ("CAM")as GameObject);
		}
		HackAndSlashCamera._PC = transform;
		anim = GetComponent<Animator> ();
		// Keeps the character alive across level loads. OnTriggerEnter and load unparent it first,
		// because it is meant to outlive scene objects it may be parented to.
		DontDestroyOnLoad (this);
		if (cameraCursor==null) {
			GameObject a = new GameObject ();
			cameraCursor = a.transform;
			cameraCursor.parent = transform;
			cameraCursor.localPosition = new Vector3 (0, 1.8f, 0);
			cameraCursor.name = "CURSOR";
			cameraCursor.tag = "cursor";
			HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera> ().target = cameraCursor;
		}
		_mytransform = transform;
		anim.speed = animspeed;
		// GetComponentsInChildren includes this object itself, so the Player tag on the root is
		// what keeps the root's own Rigidbody and Collider active.
		foreach(Transform T in GetComponentsInChildren<Transform>()){
			if(T.name=="Bip02 Head"){ 
				MYHEAD = T;
				if (ALLOW_SPOTLIGHT) {
					GameObject B = Instantiate (Resources.Load ("Spotlight") as GameObject);
					B.transform.parent = MYHEAD.transform;
					B.transform.localPosition = new Vector3 (-0.14f, 0f, 0);
					B.transform.localEulerAngles = new Vector3 (-90, 0f, 90);
					myLight = B.transform;
				}
			}
			if(T.name=="Bip02 R Hand"){
				right_hand = T;
				// Empty marker parented to the right hand at its current position, kept in
				// Rhand_null.
				GameObject A = new GameObject ();
				A.transform.parent = right_hand;
				A.transform.position = right_hand.position;
				Rhand_null = A;
			}
			if(T.name=="Bip02 L Hand"){
				left_hand = T;
			}
			if(T.name=="Bip02 Spine1"){
				myTorse = T;
			}
			if (T.GetComponent<Rigidbody> () != null && T.tag!="Player") {
				T.GetComponent<Rigidbody>().isKinematic=true;
			}
			if (T.tag!="cursor" && T.GetComponent<Collider>()!=null &&  T.tag!="Player") {
				T.GetComponent<Collider> ().enabled = false;
			}
		}
		// FOOTSTEPS gets the Animator, the torso bone and this script; myTorse has to be found by
		// the loop above before this point.
		gameObject.AddComponent<FOOTSTEPS>().anim = anim;
		transform.GetComponent<FOOTSTEPS> ().torsepos = myTorse;
		transform.GetComponent<FOOTSTEPS> ().pc_script = this;
	}

	/// <summary>
	/// Resets the static magnitude and reads the saved control scheme. animspeed is set to 2.5 here
	/// after Awake has already applied the inspector value, and move eases anim.speed toward the
	/// new value.
	/// </summary>
	void Start () {
		magnitude = 0;
		c_keyboard = PlayerPrefs.GetInt("c_keyboard");
		animspeed = 2.5f;
		DontDestroyOnLoad (this);
		RESET_CAM ();
		// In scene1 the helmet and the head spotlight are hidden.
		if(Application.loadedLevelName=="scene1"){
			HELM.SetActive(false);
			myLight.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Runs the handlers in a fixed order. punch runs even while FREEZE is set, and FREEZE swaps
	/// all movement handling for the blur ramp. In scenes whose name contains CINEMATIC, the
	/// character and the camera destroy themselves unless ALLOW_CINEMATIC is set.
	/// </summary>
	void Update () {
		if (Application.loadedLevelName.Contains ("CINEMATIC") && !ALLOW_CINEMATIC) {
			if(HackAndSlashCamera._myTransform!=null){
				Destroy(HackAndSlashCamera._myTransform.gameObject);
			}
			Destroy (gameObject);
		}
		// The UI prefab is instantiated again whenever the reference is gone, for example after a
		// scene change destroys it.
		if (UI_SCREEN == null) {
			UI_SCREEN = Instantiate(Resources.Load("SCREEN_UI") as GameObject);
		}
		if(!DEATH){
		 	currentBaseState = anim.GetCurrentAnimatorStateInfo(0);
			punch ();
			if (!FREEZE) {
				move ();
				swim ();
				FALL ();
				LADER ();
				crought_wall ();
				OPEN_LIFT_DOOR ();
				disable_bools ();
				IK_FLOATS ();
				lookat_trigger ();
				KABEJIMAS ();
				duck ();
				CAM_TO_TORSE ();
				INJURY_PC ();
			} else {
				ADD_BLUR();
			}
		}else{
		 death();
		}

	}

	/// <summary>
	/// Stops the animator and ramps the camera blur over one second. blurSize is twice the elapsed
	/// time and the iteration count is its integer part plus one. At 0.5 seconds that gives size 1
	/// and one iteration; at 1 second it gives size 2 and two iterations, then the value is clamped
	/// and the ramp stops. Animation resumes only when move eases anim.speed back after FREEZE is
	/// cleared.
	/// </summary>
	void ADD_BLUR(){
		anim.speed = 0;
		if(blurIncrease<1 && allowBlur){
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().enabled=true;
			blurIncrease+=Time.deltaTime;
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().blurSize=blurIncrease*2;
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>().blurIterations=(int)(blurIncrease+1);
			if(blurIncrease>1){
				blurIncrease=1;
			}
		}
	}
	/// <summary>
	/// Unity IK pass. The look-at call uses body weight 0.5, torso weight torse, head weight 1 plus
	/// head_add and eye weight 0. With no lookat target, the character looks at
	/// HackAndSlashCamera.test and torse is zeroed.
	/// </summary>
	void OnAnimatorIK() {
		anim.SetLookAtWeight (0.5f, torse,1+head_add, 0, 1);

		//LOOKAT
		if (lookat==null) {
			if(HackAndSlashCamera.test!=null){
				anim.SetLookAtPosition(HackAndSlashCamera.test.transform.position);
			}
			torse = 0;
		} else {
			anim.SetLookAtPosition(lookat.position);
		}
		//L R IKS
		if (IK_Rhand != null) {
			anim.SetIKPositionWeight (AvatarIKGoal.RightHand, Rhand_weight);
			anim.SetIKPosition (AvatarIKGoal.RightHand, IK_Rhand.position);
			// With handRotation set, the hand also takes the target's rotation, using the same
			// weight as the position.
			if (handRotation) {
				anim.SetIKRotationWeight (AvatarIKGoal.RightHand, Rhand_weight);
				anim.SetIKRotation (AvatarIKGoal.RightHand, IK_Rhand.transform.rotation	);
			}
		}
		if (IK_Lhand != null) {
			anim.SetIKPositionWeight (AvatarIKGoal.LeftHand, Lhand_weight);
			anim.SetIKPosition (AvatarIKGoal.LeftHand, IK_Lhand.position);
			if (handRotation) {
				anim.SetIKRotationWeight (AvatarIKGoal.LeftHand, Lhand_weight);
				anim.SetIKRotation (AvatarIKGoal.LeftHand, IK_Lhand.transform.rotation	);
			}
		}
	}
	/// <summary>
	/// Fades both hand IK weights and head_add by one unit per second, clamping the hand weights at
	/// zero.
	/// </summary>
	void IK_FLOATS(){
		if (Rhand_weight>0) {
			Rhand_weight-=Time.deltaTime;
		}
		if (Rhand_weight<0) {
			Rhand_weight=0;
		}
		if (Lhand_weight>0) {
			Lhand_weight-=Time.deltaTime;
		}
		if (Lhand_weight<0) {
			Lhand_weight=0;
		}
		if (head_add>0) {
			head_add-=Time.deltaTime;
		}

	}

	/// <summary>
	/// Turns axes into blend-tree floats. _h eases toward horizontal times 1.2. Sprint climbs at
	/// three per second toward 1.3 while Sprint is held with forward or sideways input, and falls
	/// back otherwise. When allow_move is false, all three values ease toward zero instead.
	/// </summary>
	void move(){
		if(allow_move){
		_h = Mathf.Lerp (_h, InputManager.GetAxis ("Horizontal") * _spd, _lrp);
		}
		if ((InputManager.GetButton ("Sprint") && InputManager.GetAxis ("Vertical") > 0)||(InputManager.GetButton ("Sprint") && InputManager.GetAxis ("Horizontal") !=0)) {
			if(sprint<1.3f){
				// The check comes before the add, so sprint can end slightly above 1.3 on the last
				// step; from 0 it takes about 0.43 seconds.
				sprint+=Time.deltaTime*3;
			}
		}else{
				if(sprint>0f){
					sprint-=Time.deltaTime*3;
					if(sprint<0){
						sprint=0;
					}
				}
		}
		_s = sprint;
		// Scheme 0 drives _v with the negated vertical axis; scheme 1 adds magnitude, so forward
		// means opposite axis signs in the two schemes.
		if(c_keyboard==0){
			if(allow_move){
		_v = Mathf.Lerp(_v, -(InputManager.GetAxis ("Vertical") * _spd), _lrp);
			}
		}else{
			if(allow_move){
		_v = Mathf.Lerp(_v,magnitude + InputManager.GetAxis ("Vertical") * _spd, _lrp);
			}
		}
		if(!allow_move){
			_v = Mathf.Lerp(_v, 0, _lrp);
			_h = Mathf.Lerp(_h, 0, _lrp);
			_s = Mathf.Lerp(_s, 0, _lrp);
		}
		// Sprint is cut when the vertical axis points away from the direction that gives positive
		// _v in each scheme. Later, _v at or below zero also zeroes _s, so sprint never adds to
		// backward motion.
		if(c_keyboard==1){
			if(InputManager.GetAxis ("Vertical")<=0){
				_s = Mathf.Lerp(_s,0 , _lrp);
			}
		}else{
			if(InputManager.GetAxis ("Vertical")>0){
				_s = Mathf.Lerp(_s,0 , _lrp);
			}
		}
		anim.SetFloat ("strafe", _h);
		// With sideways-only input, _h_fix eases toward 1.3, so the speed parameter stays raised
		// while strafing; otherwise it eases toward -0.01.
		if ((InputManager.GetAxis ("Horizontal") != 0 && InputManager.GetAxis ("Vertical") == 0)) {
			_h_fix = Mathf.Lerp(_h_fix,1.3f, _lrp);
		} else{
			_h_fix = Mathf.Lerp(_h_fix,-0.01f, _lrp);
		}
		if (_v <= 0) {
			_s=0;
		}
		//EXIT UI
		if (InputManager.GetAxis ("Vertical") < 0.98f) {
			screen_UI.forward=true;
		}
		if(screen_UI.forward){
		 if(InputManager.GetButton("Up") || InputManager.GetButton("Interact")){
				screen_UI._xpsr =0;
				screen_UI.checkpoint_darken_screen = false;
				Time.timeScale = 1;
				screen_UI.forward=false;
			}
		}
	
		// Speed parameter is the sum of the three values; for example, _v 1.2 plus _h_fix about 0
		// plus _s 1.3 gives 2.5.
		anim.SetFloat ("speed", _v + _h_fix + _s);
		// Playback rate eases toward animspeed plus half the sprint, for example 2.5 plus 0.65
		// equals 3.15 at full sprint.
		anim.speed = Mathf.Lerp(anim.speed,animspeed+_s/2f,0.1f);
		// Walking is reported only with axis input or magnitude of 0.1 or more, outside the
		// crouch-trigger mode and after PCWALK_FIX has expired. The block below overrides it while
		// PCWALK_FIX is counting.
		if (InputManager.GetAxis ("Vertical") ==0 && InputManager.GetAxis ("Horizontal") == 0 && magnitude<0.1f) {
			HackAndSlashCamera.pc_walk = false;
		} else {
			if(!crght_strght){
				if(PCWALK_FIX<=0){
					HackAndSlashCamera.pc_walk = true;
				}
			}
		}
		if(PCWALK_FIX>0){
			HackAndSlashCamera.pc_walk = false;
			PCWALK_FIX-=Time.deltaTime;
			if(PCWALK_FIX<0){
				PCWALK_FIX=0;
			}
		}

	}
	/// <summary>
	/// While a look trigger is set, a persistent UPLOOKER child is aimed at it each frame. With
	/// _lookstraight, the body snaps to that yaw only; otherwise it eases 10% per frame toward the
	/// full rotation, pitch included.
	/// </summary>
	void lookat_trigger(){
		if (trigger!=null) {
			HackAndSlashCamera.pc_walk=false;
			if(uplooker==null){
				uplooker= new GameObject();
				uplooker.transform.parent=transform;
				uplooker.name="UPLOOKER";
				uplooker.transform.position=transform.position;
				uplooker.transform.rotation=transform.rotation;
			} 
			uplooker.transform.LookAt(trigger.position);
			if(_lookstraight){
			transform.eulerAngles= new Vector3(0,uplooker.transform.eulerAngles.y,0);
			}else{
			transform.rotation= Quaternion.Lerp(transform.rotation,uplooker.transform.rotation,0.1f);
			}
		}
	}

	/// <summary>
	/// Sorts triggers by substrings of the collider name. Each test is independent, so one collider
	/// whose name matches several substrings runs several branches in the order below.
	/// </summary>
	void OnTriggerEnter(Collider col){
		//LIGHT
		if(myLight!=null){
			myLight.localPosition=new Vector3(-0.14f,0,0);
			myLight.localEulerAngles  = new Vector3(-90,0f,90);
		}
		// Gives the object named LADER_LOCK a Rigidbody so physics takes it over, and disables
		// this trigger so it fires once.
		if(col.name.Contains("PUNCH_OBJECT")){
			GameObject C = GameObject.Find("LADER_LOCK");
			C.AddComponent<Rigidbody>();
			col.enabled=false;
		}
		//CAMERA SNAP
		if (col.name.Contains ("CAM_SNAP")) {
			HackAndSlashCamera.ALT_POS = col.gameObject;
			if(col.transform.childCount<1){
			HackAndSlashCamera.flw_trg = transform;
			}else{
				HackAndSlashCamera.flw_trg = col.transform.GetChild(0);
			}
		}
		//CROUGHT wall
		if(col.name.Contains("CROUGHT_WALL") && wall ==null){
			lader=null;
			anim.SetBool("near_wall",true);
			enter_wall=0;
			wall = col.transform;
			lader_exit_startpos = transform.position;
			exit_lader_startlook = transform.rotation;
			transform.parent = wall.parent;
		}
		//LADDER
		if(col.name.Contains("LADER") && lader ==null  && wall==null){
			lader = col.transform;
			if(MYHEAD.position.y>lader.position.y){
				start_lader_timer =3;
			}
		}
		//LIFT DOOR
		if(col.name.Contains("LIFT_DOOR")){
			anim.SetBool("open_door",true);
			lift_door = col.transform;
			transform.rotation = lift_door.rotation;
		}
		//CROUGHT
		if (col.name.Contains ("CROUGHT_TRIGGER")) {
			anim.SetBool("crought",true);
			HackAndSlashCamera.heigth =1;
			HackAndSlashCamera.walkDistanceCash = 0.2f;
			crght_strght = true;
			HackAndSlashCamera.pc_walk = false;
			trigger = GameObject.Find("CORNER_45_TRIGGER").transform;
		}
		if (col.name.Contains ("FIX")) {
			transform.GetComponent<CapsuleCollider>().height=2f;
		}
		// A name that also contains camtotorse gives the torso camera with a wide offset (6, -4,
		// -6); otherwise the close offset (2, -1, -1.6) is used. The position is snapped to the
		// trigger only on the first corner, while crought_a is still false. Capsule direction 2
		// lies the collider along the Z axis.
		if (col.name.Contains ("CORNER_45_TRIGGER")) {
			if(col.name.Contains("camtotorse")){
				cameratotorse=true;
			}else{
				cameratotorse=false;
			}
			crght_strght = false;
			anim.SetBool("crought",true);
			HackAndSlashCamera.walkDistanceCash = 0;
			transform.GetComponent<CapsuleCollider>().direction=2;
			if (col.transform.childCount < 1) {
				if(GameObject.Find("FOLLOW_CAM")!=null){
				HackAndSlashCamera.flw_trg = GameObject.Find ("FOLLOW_CAM").transform;
				}
			} else {
				HackAndSlashCamera.flw_trg = col.transform.GetChild(0);
			}
			trigger = HackAndSlashCamera.flw_trg;
			if (!anim.GetBool("crought_a")) {
				transform.position = col.transform.position;
			}
			HackAndSlashCamera.width = 0;
			anim.SetBool("crought_a",true);
			if(!cameratotorse){
			HackAndSlashCamera.heigth =2;
			HackAndSlashCamera.X_ADD =-1f;
			HackAndSlashCamera.Y_ADD =-1.6f;
			}else{
				HackAndSlashCamera.heigth =6;
				HackAndSlashCamera.X_ADD =-4f;
				HackAndSlashCamera.Y_ADD =-6f;	
			}
		}	
		//KABEJIMAS
		if (col.name.Contains ("CROUGHT_JUMP")) {
			P_rotation = transform.rotation;
			P_pos = transform.position;
			trigger = null;
			anim.SetBool("kabo",true);
			pakaba = GameObject.Find("PAKABA").transform;
			camsnap = 0.5f;
			curve_swch = false;
			col.enabled = false;
		}
		// Undoes the crouch mode: clears the Animator flags and camera target and stands the
		// capsule back on the Y axis.
		if (col.name.Contains ("CROUGHT_EXIT")) {
			cameratotorse=false;
			anim.SetBool("crought",false);
			anim.SetBool("crought_a",false);
			RESET_CAM ();
			HackAndSlashCamera.flw_trg = null;
			trigger = null;
			transform.GetComponent<CapsuleCollider>().direction=1;
		}
		//NEXT LVL
		if (col.name.Contains ("NEXT_LVL")) {
			if(!col.name.Contains("CINEMATIC")){
				transform.parent = null;
				screen_UI.checkpoint_darken_screen = true;
				Application.LoadLevel (Application.loadedLevel + 1);
			}else{
				screen_UI.darken_scr = true;
			}
		}
		if (col.name.Contains ("PREV_LVL")) {
			transform.parent = null;
			screen_UI.checkpoint_darken_screen = true;
			Application.LoadLevel (Application.loadedLevel - 1);
		}
	}

	/// <summary>
	/// Runs every frame inside a trigger. A SIT trigger cancels ducking and shows the seat notice
	/// when it has no children. Holding Interact parents the character to the seat and starts
	/// sit_pull.
	/// </summary>
	void OnTriggerStay(Collider col){

		if (col.name.Contains ("SIT")) {
			_duck=false;
			if(col.transform.childCount<1){
			col.transform.parent.parent.GetComponent<pakelejas_valdomas>().notification.Show(true);
			}
			if(InputManager.GetButton ("Interact")){
				transform.parent=col.transform;
				anim.SetBool("sit_pull",true);
			}
		}
		//WATER
		if(!anim.GetBool("swim") && col.name=="WATER"){
			RaycastHit hit2;
				Vector3 fwd2 = new Vector3(SWIM_CURSOR.transform.position.x, SWIM_CURSOR.transform.position.y +1, SWIM_CURSOR.transform.position.z);
				Debug.DrawRay (fwd2, Vector3.down);
				Debug.Log("WTF0");
				if (Physics.Raycast (fwd2,Vector3.down, out hit2, 1.5f) && !anim.IsInTransition(0)) {
					HackAndSlashCamera.DIRECTIONvalue=1;
					anim.SetBool("swim",true);

					Debug.Log("WTF1");
					HackAndSlashCamera.walkDistanceCash=0.5f;
					HackAndSlashCamera.Y_ADD=-1.3f;
				}
		}
		// A head more than 0.5 below the water object's origin forces swim and DIVE. swimTimer is
		// refreshed to 0.3 on every stay frame, so swim() ends swimming 0.3 seconds after the
		// character leaves the volume.
		if(col.name=="WATER"){
			if(MYHEAD.position.y+0.5f<col.transform.position.y){
			HackAndSlashCamera.DIRECTIONvalue=1;
			anim.SetBool("swim",true);
			DIVE=true;
			HackAndSlashCamera.walkDistanceCash=0.5f;
			HackAndSlashCamera.Y_ADD=-1.3f;
			}
			RaycastHit hit;
			Vector3 pnt = new Vector3(SWIM_CURSOR.transform.position.x, SWIM_CURSOR.transform.position.y +1, SWIM_CURSOR.transform.position.z);
			Debug.DrawRay (pnt,Vector3.down*5,Color.blue);
			if (anim.GetBool("swim") && Physics.Raycast (pnt,Vector3.down, out hit, 5f)) {
				Debug.Log(hit.transform.name+"---"+hit.transform.tag);
			}
			swimTimer=0.3f;
			Debug.Log (col.tag+ " "+anim.GetBool("swim"));
			// Diving faces the camera's test object with full pitch; on the surface, the body is
			// kept upright.
			if(DIVE){
				transform.LookAt( HackAndSlashCamera.test.transform.position);
			}else{
				transform.eulerAngles = new Vector3(0,transform.eulerAngles.y,0);
			}
		}
	}

	/// <summary>
	/// Hides the seat notice and releases the snap camera. Water exit is matched by the Water tag
	/// here, while the stay handler matches the object name WATER.
	/// </summary>
	void OnTriggerExit(Collider col){
		//SIT
		if (col.name.Contains ("SIT")) {
			if(col.transform.childCount<1){
			col.transform.parent.parent.GetComponent<pakelejas_valdomas>().notification.Deactivate();
			}
		}
		if (col.name.Contains ("CAM_SNAP")) {
			HackAndSlashCamera.ALT_POS =null;
			HackAndSlashCamera.flw_trg = null;
		}
		//WATER
		if(col.tag=="Water"){
			DIVE=false;
			RESET_CAM();
		}
	}

	/// <summary>
	/// While pakaba is set, the pose is blended from the saved start pose to pakaba by the Animator
	/// float named in F. Vector3.Lerp and Quaternion.Lerp clamp t to [0, 1], so curve values above
	/// 1 hold the target pose and only act as phase signals below.
	/// </summary>
	void  KABEJIMAS(){
		if (pakaba!=null) {
			//TRIGGER CAM
			if(camsnap>0){
				camsnap -=Time.deltaTime;
			}
			if(camsnap<0){
				HackAndSlashCamera.ALT_POS = GameObject.Find("CAM_SNAP");
				HackAndSlashCamera.flw_trg = GameObject.Find("TRAIN_DROP").transform;
				camsnap = 0f;
			}
			kb_lrp = anim.GetFloat(F);
			transform.position = Vector3.Lerp(P_pos,pakaba.position,kb_lrp);
			transform.rotation = Quaternion.Lerp(P_rotation,pakaba.rotation,kb_lrp);
			if (kabejimas_timer>-2.5f) {
				kabejimas_timer-=Time.deltaTime;
			}
			// Runs every frame from the first negative tick until the sequence ends, because the
			// timer is then held at -2.5, so destroy_train and the camera reset repeat each frame.
			if(kabejimas_timer<0f){
				HackAndSlashCamera.ALT_POS =null;
				HackAndSlashCamera.flw_trg = GameObject.Find("FOLLOW_CAM").transform;
				QUEST_CALLS.destroy_train();
				HackAndSlashCamera.heigth =2;
				HackAndSlashCamera.X_ADD =-1f;
				HackAndSlashCamera.Y_ADD =-1.6f;
			}
			// About 10.5 seconds in, the blend switches to the second curve and to pakaba's first
			// child, and is rebased on the current pose so the second blend starts where the first
			// ended.
			if(kabejimas_timer<-2.5f){
				F="uzsiropstimas";
				anim.SetBool("ropsciasi",true);
				anim.SetBool("kabo",false);
				pakaba=pakaba.GetChild(0);
				P_pos = transform.position;
				P_rotation =	transform.rotation;
				kabejimas_timer=-2.5f;
			}
			//KRENTAM
			if(kb_lrp>9f){
					crght_strght=false;
					transform.GetComponent<CapsuleCollider>().enabled=true;
					anim.SetBool("ropsciasi",false);
					anim.SetBool("kabo",false);
					F="uzsikabina";
					kabejimas_timer=8;
					HackAndSlashCamera.flw_trg = GameObject.Find ("FOLLOW_SECOND_CAM").transform;
					trigger = HackAndSlashCamera.flw_trg;
					HackAndSlashCamera.heigth =2;
					HackAndSlashCamera.X_ADD =-0.6f;
					HackAndSlashCamera.Y_ADD =-1.2f;
					Debug.Log(HackAndSlashCamera.X_ADD+ " pliusai  "+HackAndSlashCamera.X_ADD+" "+HackAndSlashCamera.heigth);
					pakaba=null;
			}
		}
		// Outside the pakaba check on purpose: kb_lrp keeps its last value, and curve_swch stops a
		// repeat call once the end value is past 3.
		if (!curve_swch && kb_lrp>3f) {
			QUEST_CALLS.drop_train();
			curve_swch=true;
		}
	}
	/// <summary>
	/// Keeps an empty swim cursor 0.6 ahead of the body at head height. It first sets the world
	/// height, then the local x and z, which leaves that height in place. The camera's direction
	/// value is passed to the Animator every frame, swimming or not.
	/// </summary>
	void swim(){

		anim.SetFloat ("direction", HackAndSlashCamera.ANIMdirection);
		if (SWIM_CURSOR == null) {
			SWIM_CURSOR = new GameObject();
			SWIM_CURSOR.transform.parent = transform;
		}
		SWIM_CURSOR.transform.position = new Vector3(SWIM_CURSOR.transform.position.x, MYHEAD.position.y, SWIM_CURSOR.transform.position.z);
		SWIM_CURSOR.transform.localPosition = new Vector3(0, SWIM_CURSOR.transform.localPosition.y, 0.6f);
		// Ends swimming once the 0.3 seconds refreshed by OnTriggerStay run out.
		if(anim.GetBool("swim")){
			if(swimTimer>0){
				swimTimer-=Time.deltaTime;
			}
			if(swimTimer<0){
				RESET_CAM ();
				anim.SetBool ("swim", false);
				DIVE=false;
				swimTimer = 0;
			}

			RaycastHit hit;
				Vector3 pnt = new Vector3(SWIM_CURSOR.transform.position.x, SWIM_CURSOR.transform.position.y +1, SWIM_CURSOR.transform.position.z);
				// A hit on WATER within 1.5 below the point 1 unit above the cursor means surface
				// water is ahead. Jump held dives. Otherwise the body is pinned 0.01 below the hit
				// point, unless falling or on a ladder, so it floats. Any other hit ends the swim
				// unless diving.
				if (Physics.Raycast (pnt,Vector3.down, out hit, 1.5f)) {
				if(hit.collider.name=="WATER"){
					if(InputManager.GetButton ("Jump")){
						DIVE = true;
					}else{
						if(DIVE){
							DIVE=false;
						}
					}
						if(!DIVE && !anim.GetBool("fall") && !anim.GetBool("lader")){
							transform.position =new Vector3(transform.position.x,hit.point.y-0.01f,transform.position.z);
						}

				} else {
					if (!DIVE) {
						anim.SetBool ("swim", false);
						RESET_CAM ();
					}
				}
				}
			//Neplaukimas per siena
			if(!DIVE){
				RaycastHit hit2;
				Vector3 fwd2 = new Vector3(transform.position.x, transform.position.y -0.3f, transform.position.z);
				if (Physics.Raycast (fwd2,Vector3.down, out hit2, 0.3f)) {
					if(hit2.collider.name!="WATER"){
						anim.SetBool ("swim", false);
						RESET_CAM ();
					}
				} 

			}

		}
		//SWIM timeris
		if(DIVE && swim_capaticy>0f){
			swim_capaticy-=Time.deltaTime/3f;
		}
		if(!DIVE && swim_capaticy<10f){
			swim_capaticy+=Time.deltaTime;
			if(swim_capaticy>10f){
				swim_capaticy=10f;
			}
		}
	}

	void OnCollisionStay(Collision collision) {
		no_col=0.3f;
	}

	/// <summary>
	/// Only landings during a fall count. A relative speed over 10 plays the fall sound once and
	/// sets hitground, which disable_bools clears in the walk state. Over 20 kills the character
	/// unless sliding. For example, 15 gives the sound only and 25 gives death too.
	/// </summary>
	void OnCollisionEnter(Collision collision) {
		if(anim.GetBool("fall")){
		if(collision.relativeVelocity.magnitude>10f){
				if(!anim.GetBool("hitground")){
					GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/FALL") as AudioClip);
					anim.SetBool("hitground",true);
				}
				Debug.Log(collision.relativeVelocity.magnitude);
		}
		if(collision.relativeVelocity.magnitude>20f){
			if(!anim.GetBool("slide")){
			DEATH = true;
			}
		}
			}
		// Touching any object on layer 8 removes its CharacterJoint, if it has one.
		if (collision.gameObject.layer == 8) {
			if(collision.transform.GetComponent<CharacterJoint>()!=null){
			Destroy(collision.transform.GetComponent<CharacterJoint>());
			}
		}

	}

	/// <summary>
	/// The ray covers 1 unit down from 0.5 above the origin, so ground must lie within 0.5 below
	/// the feet. A fall starts when it misses and no_col has run out. It ends only when the ray
	/// hits and speed is under 10. Falling faster than 30 is fatal unless sliding.
	/// </summary>
	void FALL(){
		if(no_col>0){
			no_col-=Time.deltaTime;
		}
		if(no_col<0){
			no_col=0;
		}

		Debug.DrawRay (new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z), Vector3.down, Color.red);
		if (!Physics.Raycast(new Vector3(transform.position.x,transform.position.y+0.5f,transform.position.z), Vector3.down,1f) && no_col<=0) {
			anim.SetBool("fall",true);
		} else {
			if(GetComponent<Rigidbody>().velocity.magnitude<10f){
			anim.SetBool("fall",false);
			}
		}
		if(anim.GetBool("fall")){
			if(GetComponent<Rigidbody>().velocity.magnitude>30f){
				if(!anim.GetBool("slide")){
				DEATH = true;
				}
			}
			}
	}

	void disable_bools(){
		if (currentBaseState.nameHash == walk_State) {
			anim.SetBool("hitground",false);
		}
	}
	/// <summary>
	/// Puts the camera back to its default height, distance, width and offsets, and levels the body
	/// to yaw only.
	/// </summary>
	void RESET_CAM(){
			HackAndSlashCamera.heigth = 2;
			HackAndSlashCamera.walkDistanceCash = 2;
			HackAndSlashCamera.width = 0.5f;
			HackAndSlashCamera.X_ADD = 0;
			HackAndSlashCamera.Y_ADD = 0;
		transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		Debug.Log ("RESETCAM");
	}
	//LADDER
	void LADER(){
		if(start_lader_timer>0){
			start_lader_timer-=Time.deltaTime;
		}
		if(start_lader_timer<0){
			start_lader_timer=0;
		}
		if (lader != null) {
			_duck=false;
			transform.position= Vector3.Lerp(transform.position,new Vector3(lader.position.x,transform.position.y,lader.position.z),0.5f);
			transform.rotation= Quaternion.Lerp(transform.rotation,lader.rotation,0.5f);
			anim.SetBool ("lader", true);
			RESET_CAM();
			HackAndSlashCamera.pc_walk=false;
			if(MYHEAD.position.y>lader.position.y && anim.GetFloat("speed") > 0 && start_lader_timer==0 || transform.position.y<lader.GetChild(0).position.y && anim.GetFloat("speed") < 0){
				// Only the top exit blends to child 1's pose; the bottom exit just drops the
				// ladder.
				if(anim.GetFloat("speed") > 0){
					start_lader_timer=0;
					lader_exit_startpos =  transform.position;
					lader_exit_pos = lader.GetChild(1).position;
					exit_lader_startlook = transform.rotation;
					exit_lader_look = lader.GetChild(1).rotation;
					lader_exit_pos_timer=0;
				}
				lader = null;
				anim.SetBool ("lader", false);
		}
		}
// The exit blend runs 1.3 seconds. Position lerps from the current spot with a growing t, so it
// closes faster than linearly. Rotation lerps from the saved start look to the exit look, and the
// ladder stays cleared throughout.
if(lader_exit_pos_timer<1f){
	lader_exit_pos_timer+=Time.deltaTime/1.3f;
	lader = null;
	anim.SetBool ("lader", false);
	transform.position = Vector3.Lerp(transform.position,lader_exit_pos,lader_exit_pos_timer);
	transform.rotation =  Quaternion.Lerp(exit_lader_startlook,exit_lader_look,lader_exit_pos_timer);
}
		// The capsule follows Animator curves each frame: height col_h, centre at col_h/2 plus
		// col_y, and radius col_rad. For example, col_h 1.8 with col_y 0 puts the centre at 0.9,
		// with the bottom at the origin.
		GetComponent<CapsuleCollider> ().height = anim.GetFloat("col_h");
		GetComponent<CapsuleCollider> ().center = new Vector3 (0,anim.GetFloat("col_h")/2f+anim.GetFloat("col_y"),0);
		GetComponent<CapsuleCollider> ().radius = anim.GetFloat("col_rad");


	}
	
	/// <summary>
	/// After the half-second approach to child 0, local y and z and the rotation are locked to the
	/// wall and only local x is free. For example, with wall x 0 and child 0 at x -3, the character
	/// stays while x is between -3.5 and -0.1 and is released outside that range.
	/// </summary>
	void crought_wall(){
		//PRITAIKYMAS
		if (wall != null) {
			HackAndSlashCamera.pc_walk=false;
			if(enter_wall<1){
				transform.position = Vector3.Lerp(lader_exit_startpos,wall.GetChild(0).position,enter_wall);
				transform.rotation = Quaternion.Lerp(exit_lader_startlook,wall.rotation,enter_wall);
				enter_wall+=Time.deltaTime*2;
			}
			if(enter_wall>1){
				enter_wall=1;
			}
			if(enter_wall==1 ){
				transform.localPosition= new Vector3(transform.localPosition.x,wall.localPosition.y,wall.localPosition.z);
				transform.rotation = wall.rotation;
				if(transform.localPosition.x> wall.localPosition.x-0.1f  || transform.localPosition.x<wall.localPosition.x+wall.GetChild(0).localPosition.x-0.5f ){
					anim.SetBool("near_wall",false);
					wall=null;
					transform.parent =null;
				}
			}
			transform.eulerAngles = new Vector3(0, transform.eulerAngles.y, 0);
		}
	}

	/// <summary>
	/// Holds the character on the door's x and z, and on its height too in the crouched door state.
	/// When the opendoor curve hits exactly 3, the door collider is disabled and the door is
	/// released. The curve values 2 and 0 make the left or right door half follow the matching
	/// hand, and slidedoor alternates so each slide sound plays once per switch.
	/// </summary>
	void OPEN_LIFT_DOOR(){
		if (lift_door != null) {
			float k = transform.position.y;
			if(currentBaseState.nameHash == opendoor_crhState){
			k = lift_door.position.y;
			}
			transform.position = new Vector3(lift_door.position.x,k,lift_door.position.z);
			HackAndSlashCamera.pc_walk=false;
            if(anim.GetFloat ("opendoor")==3){
                  anim.SetBool("open_door",false);
				lift_door.GetComponent<Collider>().enabled = false;
                  lift_door=null;
            }
			if(currentBaseState.nameHash == opendoorState && !anim.IsInTransition(0) || currentBaseState.nameHash == opendoor_crhState)
             {
			if(anim.GetFloat ("opendoor")==2){
				if(slidedoor){
						GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/slide_metal1") as AudioClip);
						slidedoor=false;
				}
			lift_door.GetChild(0).transform.position = left_hand.transform.position;
			}
			if(anim.GetFloat ("opendoor")==0){
				lift_door.GetChild(1).transform.position = right_hand.transform.position;
					if(!slidedoor){
						GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/slide_metal") as AudioClip);
						slidedoor=true;
					}
			}
			//DOORS FIX BUG
			if(lift_door!=null){
			lift_door.GetComponent<LIFT_DOOR>().STABILIZE_DOORS();
			}
            }
		}
	}
	//DEATH
	static int hastalabista=0;
	/// <summary>
	/// The first frame turns the body into a ragdoll. The death sound plays, every child collider
	/// is enabled, and every child body becomes non-kinematic with mass 0.01. The root's own
	/// collider, Rigidbody and Animator are removed from play. Every later frame raises the
	/// vignette by 0.1 per second, and whenever it reaches 1, injury is cleared and the level
	/// reload is requested.
	/// </summary>
	void death(){
		if (GetComponent<Animator> ().enabled) {
			if(Application.loadedLevelName=="scene7f_CINEMATIC_a"){
				hastalabista+=1;
				if(hastalabista==4){
					GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/easter_egg/HASTALAVISTABABY") as AudioClip);
					ACHIEVEMENT.SPECIALACHIEVEMENT("HASTALAVISTABABY");
				}
			}
			GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/DEATH") as AudioClip);
			GetComponent<Rigidbody> ().isKinematic = true;
			foreach(Transform T in GetComponentsInChildren<Transform>()){
				if(T.GetComponent<Collider>()!=null){
				T.GetComponent<Collider>().enabled = true;
				}
				if(T.GetComponent<Rigidbody>()!=null){
					T.GetComponent<Rigidbody>().mass=0.01f;
					T.GetComponent<Rigidbody>().isKinematic=false;
				}
					screen_UI._xpsr =0;
					screen_UI.checkpoint_darken_screen = false;
					Time.timeScale = 1;
					screen_UI.forward=false;
				GetComponent<Collider>().enabled = false;
				Destroy(GetComponent<Rigidbody>());
				GetComponent<Animator>().enabled = false;
			}
		}
		HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().enabled = true;
		HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().intensity+=(Time.deltaTime/10f);
		if (HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().intensity >= 1) {
			Debug.Log ("Death");
			injury_PC = 0;
			LEVEL_LOAD.RELOAD_LEVEL_ON_DEATH (string.Empty);
			HackAndSlashCamera._myTransform.GetComponent<UnityStandardAssets.ImageEffects.VignetteAndChromaticAberration> ().intensity = 1;
		}
	}
	//CAM TO TORSO
	void CAM_TO_TORSE(){
		if(cameratotorse){
			cameraCursor.position = new Vector3(myTorse.position.x,myTorse.position.y+0.5f,myTorse.position.z);
		}
	}
	//DUCK
	void duck(){
		if (InputManager.GetButton ("Duck")) {
			if(!input_bug){
				_duck=!_duck;
				input_bug=true;
			}
			if(SNEAK && !_duck){
				cameratotorse=false;
				anim.SetBool("crought",false);
				anim.SetBool("crought_a",false);
				RESET_CAM ();
				HackAndSlashCamera.flw_trg = null;
				trigger = null;
				transform.GetComponent<CapsuleCollider>().direction=1;
			}
		} else {
			input_bug=false;
		}
		if (_duck) {
			anim.SetBool("duck",true);
			if(SNEAK && InputManager.GetButton("action")){
				cameratotorse=true;
			crght_strght = false;
			anim.SetBool("crought",true);
			HackAndSlashCamera.walkDistanceCash = 0;
			transform.GetComponent<CapsuleCollider>().direction=2;
			HackAndSlashCamera.width = 0;
			anim.SetBool("crought_a",true);
				HackAndSlashCamera.heigth =2;
				HackAndSlashCamera.X_ADD =-1f;
				HackAndSlashCamera.Y_ADD =-1.6f;
			}
		} else {
			anim.SetBool("duck",false);
		}
	}
	//INJURY
	void INJURY_PC(){
		if (injury_PC >= 5) {
			DEATH = true;
		}
		if (injury_PC > 0 && screen_UI.spotted <= 0) {
			injury_PC -= Time.deltaTime * 3;
			if (injury_PC < 0) {
				injury_PC = 0;
			}
		}
	}
	//PUNCH
	void punch(){
		if (punch_timer > 0) {
			punch_timer-=0.1f;
		}
		if (punch_timer < 0) {
			HIT_WALL = null;
			pnch_snd = false;
			punch_timer = 0;
		}
		if (punch_timer == 0 && anim.GetLayerWeight (2) == 0 && Rhand_weight<=0) {
						if (currentBaseState.nameHash == walk_State || currentBaseState.nameHash == duckState) {
								Debug.DrawRay (new Vector3 (right_hand.position.x, right_hand.position.y, right_hand.position.z), transform.TransformDirection (Vector3.forward) * 2f, Color.red);
								if (!InputManager.GetButton ("Fire2") && !DEATH && InputManager.GetButton ("Fire1")){
										RaycastHit hit;
										if (Physics.Raycast (new Vector3 (right_hand.position.x, right_hand.position.y - 0.1f, right_hand.position.z), transform.TransformDirection (Vector3.forward), out hit, 2f) ||
												Physics.Raycast (new Vector3 (transform.position.x, transform.position.y + 1.2f, transform.position.z), transform.TransformDirection (Vector3.forward), out hit, 2f) ||
												Physics.Raycast (new Vector3 (right_hand.parent.parent.position.x, right_hand.parent.parent.position.y - 0.1f, right_hand.parent.parent.position.z), transform.TransformDirection (Vector3.forward), out hit, 2f) ||
												Physics.Raycast (new Vector3 (right_hand.parent.position.x, right_hand.parent.position.y - 0.1f, right_hand.parent.position.z), transform.TransformDirection (Vector3.forward), out hit, 2f)
												) {
								
												if (hit.collider.tag == "Enemy") {

														hit.transform.GetComponent<MobMovement>().punch_from_back=2f;
														_PUNCH = hit.transform;

												} else {
													HIT_WALL = hit.transform;
												}
										}
										// The punch animation starts with a 40-frame cooldown
										// whether or not a ray hit anything.
										if(!anim.GetBool("punch")){
											punch_timer = 4f;
											anim.SetBool ("punch",true);
										}

								}
						}
				} 
		// While punching, the upper-body weight rises by 0.2 per frame, reaching 1 in five frames.
		// The swish plays once, when punch_val is 2 and the weight is full.
		if (anim.GetBool ("punch")) {
			if(torse_waight<1){
				torse_waight+=0.2f;
			}
			if(torse_waight>1){
				torse_waight=1;
			}
			if(anim.GetFloat("punch_val")==2 && !pnch_snd && torse_waight==1){
				GetComponent<AudioSource>().PlayOneShot(Resources.Load("Sound/swosh") as AudioClip);
				pnch_snd = true;
			}
			// A dead target is dropped, and the return skips the layer weights for this frame.
			if(_PUNCH!=null){
				if(_PUNCH.GetComponent<MobMovement>().DEATH){
					_PUNCH=null;
					return;
				}
				if(!DEATH){
					_PUNCH.GetComponent<MobMovement>()._stop_attack=true;
				}
			Rhand_weight=0;
			Lhand_weight=0;
			// Each frame that a non-gunman target is in its attack state during the punch adds 1
			// injury, so five such frames reach the fatal 5.
			if(_PUNCH.GetComponent<Animator>().GetBool("attack")){
			if(!_PUNCH.GetComponent<MobMovement>().GUNMAN){
			injury_PC+=1;
			}
			}
			if(anim.GetFloat("punch_val")==0){
			_pnch=true;
			}
			HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.LookAt(_PUNCH.GetComponent<MobMovement>().MYHEAD.position);
				// Vector3.Lerp clamps t at 1, so a value of 1.5 snaps the yaw to face the target's
				// head through the camera's look cursor.
				transform.eulerAngles =  Vector3.Lerp(transform.eulerAngles,new Vector3(0, HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().LOOK_CURSOR.transform.eulerAngles.y, 0), 1.5f);
			HackAndSlashCamera.Look_timer=0;
			}
		}
			else
			{
			if(torse_waight>0){
				torse_waight-=0.2f;
			}
			if(torse_waight<0){
				torse_waight=0;
				}
		}
		// Moving forward (_v over 0.4) sends the punch weight to layer 4; otherwise it goes to
		// layer 5, and the other layer is zeroed.
		if (_v > 0.4f) {
			anim.SetLayerWeight (4, torse_waight);
			anim.SetLayerWeight (5, 0f);
		} else {
			anim.SetLayerWeight (5, torse_waight);
			anim.SetLayerWeight (4, 0f);
		}

			// punch_val 2 is the impact frame. A wall hit spawns sparks and shakes the camera. An
			// enemy hit spawns blood and calls INJURY_MOB(1) only if punch_val passed through 0
			// earlier in this punch. The target is then cleared so each punch lands once.
			if (anim.GetFloat("punch_val")==2) {
			Debug.Log("PUNCHINASI");


			if(HIT_WALL!=null){
				Debug.Log("SIENA");

					if(metalsparks==null){
					metalsparks = Resources.Load("METAL_SPARKS") as GameObject;
					}
					GameObject A = Instantiate(metalsparks,right_hand.position,Quaternion.identity);
					Destroy(A.transform.GetChild(0).gameObject);
				A.GetComponent<AudioSource>().pitch+=1;
				HackAndSlashCamera.shake = 0.2f;
				HIT_WALL=null;

			}
			if(_pnch){
				if(_PUNCH!=null){
				if(bloodsplash==null){
				bloodsplash = Resources.Load("BLOODsplash3") as GameObject;
				}
				Instantiate(bloodsplash,_PUNCH.GetComponent<MobMovement>().MYHEAD.position,Quaternion.identity);
				_PUNCH.GetComponent<MobMovement>().INJURY_MOB(1);
				}
				_pnch=false;
			}
			_PUNCH=null;
			}
			// Values past 2 end the punch animation.
			if (anim.GetFloat("punch_val") > 2) {
				anim.SetBool("punch",false);
				_PUNCH = null;
			}

	}
	//SCENE Loade
	public  IEnumerator load(int lvl){
		Scene currentScene = SceneManager.GetActiveScene ();
		string currentSceneName =currentScene.name;
		asyncOperation = SceneManager.LoadSceneAsync (lvl,LoadSceneMode.Additive);
		SCENENAME = SceneManager.GetSceneAt(SceneManager.sceneCount-1).name;
		Debug.Log(SCENENAME+"jobanutstvo");
		asyncOperation.allowSceneActivation = true;
		yield return asyncOperation;
		transform.parent = null;
		SceneManager.UnloadSceneAsync (currentSceneName);
	}
	//SCENE NAME
	public static string SCENENAME = "";
}
