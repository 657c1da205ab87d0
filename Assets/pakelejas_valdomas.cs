/*
 * Runs a seat rig whose logic is active only while sit has a child. Update eases that child into
 * the seat and raycasts down from kablys to highlight drop, exit and Magnet targets and to show
 * the prompt. On Interact it grabs a Magnet as cargo, releases the cargo onto a drop target, or
 * starts the exit. cargo_cary, lifting and SIT then run in that order. They share lifting_lrp (0
 * lowered, 1 raised) and lift_dwn, which lowers the rig; cargo_cary waits for lift_dwn to clear
 * before pulling cargo to kablys.
 */
using UnityEngine;
using TeamUtility.IO;

public class pakelejas_valdomas : MonoBehaviour {
	public Transform kranas;
	public Transform kablys;
	public float up_dwn=-1;
	public Transform cargo;
	public Transform sit;
	public Transform _PC;
	bool interact_bug;
	public bool exit;
	public AudioClip sound;
	public AudioClip sound1;
	public NotificationController notification;
	public NotificationController notification_interact;
	public float interact_show;
	Vector3 cargo_startPos;
	Quaternion cargo_startRot;
	float lrp_cargo;
	public float lifting_lrp;
	public bool lift_dwn;
	public bool drop;
	Vector3 startSitPos;
	Quaternion startSitRot;
	float sitLrp;

	void Start(){
	// The single looping AudioSource, fully 3D with spatialBlend 1, is shared by both clips.
	if(transform.GetComponent<AudioSource>()==null){
			gameObject.AddComponent<AudioSource>().spatialBlend=1;
		}
	transform.GetComponent<AudioSource>().loop=true;
		sound1 = (Resources.Load("Sound/bicycle_loop1") as AudioClip);
		sound = (Resources.Load("Sound/bicycle_loop") as AudioClip);
	}
	// Update is called once per frame
	void Update () {
		if (notification_interact != null) {
			// The prompt stays up while interact_show is positive; the raycast below resets it to
			// 1 on each frame a valid target is aimed at, so it hides about 1 s after aiming away.
			if(interact_show>0){
					notification_interact.Show(true);
					interact_show-=Time.deltaTime;
				}
			if(interact_show<0)
			{
				notification_interact.Hide();
				interact_show=0;
			}
				}

		if (sit.childCount > 0) {
			// sound plays while lifting_lrp is below 1, that is, while kranas is not fully raised.
			if(transform.GetComponent<AudioSource>().isPlaying==false && lifting_lrp<1){
				notification.Hide();
			transform.GetComponent<AudioSource>().clip=sound;
						transform.GetComponent<AudioSource>().Play ();
				}

			RaycastHit hit;
			if(Physics.Raycast(kablys.position,Vector3.down,out hit,10))
			{
				if(hit.transform.tag=="drop")
				{
					if(cargo!=null)
					interact_show=1;

					// Children within 0.5 units of the hit point fade 10% per frame toward cyan
					// and take the "drop" tag; the rest fade toward black and become Untagged.
					if(hit.transform.childCount>0){
					for(int i=0; i<hit.transform.childCount; i++)
					{
						if(Vector3.Distance(hit.point,hit.transform.GetChild(i).position)<0.5f)
						{
							hit.transform.GetChild(i).GetComponent<Renderer>().material.SetColor("_TintColor",(Color.Lerp(hit.transform.GetChild(i).GetComponent<Renderer>().material.GetColor("_TintColor"),Color.cyan,0.1f )));
							hit.transform.GetChild(i).tag="drop";
						}
					else
						{
							hit.transform.GetChild(i).GetComponent<Renderer>().material.SetColor("_TintColor",(Color.Lerp(hit.transform.GetChild(i).GetComponent<Renderer>().material.GetColor("_TintColor"),Color.black,0.1f )));
							hit.transform.GetChild(i).tag="Untagged";
							}
						}
					}
				}

				if(hit.transform.tag=="exit")
					{
						if(cargo==null)
							interact_show=1;
						hit.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_TintColor",(Color.Lerp(hit.transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_TintColor"),Color.cyan,0.1f )));
					}
				}

				// hit stays default when the ray misses, so its transform is null then.
				if(hit.transform!=null && hit.transform.tag =="Magnet")
						{
						if(cargo==null)
							interact_show=1;
						}

				
				HackAndSlashCamera.pc_walk=false;
				PC._mytransform.GetComponent<PC>().PCWALK_FIX=0.3f;
				
				// Moving is only possible when the rig is fully raised. The sign of the animator's
				// speed sets BUGELIS.start and LULKA.reverse, and zero Vertical input stops both
				// the sound and BUGELIS.
				if(lifting_lrp==1){
					if(PC._mytransform.GetComponent<Animator>().GetFloat("speed")>0){
						transform.parent.GetComponent<BUGELIS>().start=true;
							if(transform.GetComponent<AudioSource>().isPlaying==false){
								transform.GetComponent<AudioSource>().clip=sound1;
								transform.GetComponent<AudioSource>().Play();
							}
					transform.GetComponent<LULKA>().reverse=false;
				}
					if(PC._mytransform.GetComponent<Animator>().GetFloat("speed")<0){
						transform.parent.GetComponent<BUGELIS>().start=true;
						if(transform.GetComponent<AudioSource>().isPlaying==false){
							transform.GetComponent<AudioSource>().clip=sound1;
							transform.GetComponent<AudioSource>().Play();
						}
						transform.GetComponent<LULKA>().reverse=true;
					}
					if(TeamUtility.IO.InputManager.GetAxis("Vertical")==0)
						{	
							if(transform.GetComponent<AudioSource>().isPlaying==true){
								transform.GetComponent<AudioSource>().Stop();
							}
							transform.parent.GetComponent<BUGELIS>().start=false;
							}
			}
			else{
				transform.parent.GetComponent<BUGELIS>().start=false;
			}
				// interact_bug latches after one action, so a held button acts only once; it is
				// cleared only when Interact is released.
				if(TeamUtility.IO.InputManager.GetButton("Interact"))
			{
				RaycastHit interactHit;
				if(Physics.Raycast(kablys.position,Vector3.down,out interactHit,10)){
					Debug.Log(interactHit.collider.name+"__"+interactHit.collider.tag);
					if(interact_bug==false)
					{
						if(interactHit.transform.tag=="Magnet"){
							if(cargo==null)
							{
								if(transform.GetComponent<AudioSource>().isPlaying==false){
										transform.GetComponent<AudioSource>().clip=sound;
										transform.GetComponent<AudioSource>().Play();
									}
								_PC.GetComponent<Animator>().SetBool("sit_pull",true);
								lift_dwn=true;
								// Grabbing first lowers the rig; cargo_cary starts blending from
								// this recorded pose only once lift_dwn turns false at the bottom.
								cargo=interactHit.transform;
								cargo_startPos=cargo.position;
								cargo_startRot=cargo.rotation;
								lrp_cargo=0;
							}
						}

						if(interactHit.transform.tag=="exit")
						{
							// Leaving needs no cargo and a fully raised rig; exit makes the
							// lowering end in dismounting instead of rising again.
							if(cargo==null && lifting_lrp==1){
							if(transform.GetComponent<AudioSource>().isPlaying==false){
								transform.GetComponent<AudioSource>().clip=sound;
								transform.GetComponent<AudioSource>().Play();
							}
								exit=true;
								_PC.GetComponent<Animator>().SetBool("sit_pull",true);
								lift_dwn=true;
							}
						}

					if(interactHit.transform.tag=="drop")
					{
							if(cargo!=null && lift_dwn==false){
									// A heavy Rigidbody hands the cargo back to physics, and
									// clearing cargo stops cargo_cary from holding it. This is
									// refused while lowering.
									cargo.gameObject.AddComponent<Rigidbody>().mass=1000;
									cargo=null;
								}
						}

						interact_bug=true;
						}
				}
				}
				else
				{
					interact_bug=false;
				}

				cargo_cary();
				lifting();
				SIT();
		}
		}

	void cargo_cary()
	{
		if (cargo != null && lift_dwn==false) {
			// Progress rises by 2 per second, so the cargo reaches kablys in 0.5 s. It then loses
			// its Rigidbody and keeps snapping to kablys each frame.
			lrp_cargo +=Time.deltaTime*2;
			if(lrp_cargo>1)
			{
				if(cargo.GetComponent<Rigidbody>()!=null)
				 Destroy(cargo.GetComponent<Rigidbody>());
				lrp_cargo=1;
			}
			cargo.position =Vector3.Lerp(cargo_startPos,kablys.position,lrp_cargo);
			cargo.rotation=Quaternion.Lerp(cargo_startRot,kablys.rotation,lrp_cargo);
		}
	}

	void lifting()
	{
		if (lift_dwn == false) {
						// Rising and lowering each take 3 s across the full range.
						lifting_lrp +=Time.deltaTime/3;
						if (lifting_lrp>1){
				_PC.GetComponent<Animator>().SetBool("sit_pull",false);
								lifting_lrp =1;
						}
		
				}

		if (lift_dwn) {
			transform.GetComponent<LULKA>().bugelis_scrpt.start=false;
						lifting_lrp -=Time.deltaTime/3;
						if (lifting_lrp<0 ){
				// At the bottom, a grab turns back into rising. An exit instead clears the sit
				// flags, unparents _PC and leaves lift_dwn set.
				if(exit==false)
					lift_dwn=false;
				else
				{
					_PC.GetComponent<Animator>().SetBool("sit",false);
					_PC.GetComponent<Animator>().SetBool("sit_pull",false);
					_PC.parent=null;
					_PC=null;
					exit=false;
				}
								lifting_lrp =0;
						}
		
				}

		// At lifting_lrp 0, kranas sits at (0, up_dwn, 0), and at 1 it sits at the origin. For
		// example, with up_dwn at -1 and lifting_lrp at 0.5, the y value is -0.5.
		kranas.localPosition =Vector3.Lerp(new Vector3(0,up_dwn,0),Vector3.zero,lifting_lrp);
	}

	void SIT()
	{
		if (exit == false) {
				if (sit.childCount > 0) {
				// When the animator's "sit" flag is false, a new 1 s blend starts from the child's
				// current pose to the sit pose.
				_PC= sit.GetChild(0).transform;
						if(_PC.GetComponent<Animator>().GetBool("sit")==false)
						{
							sitLrp=0;
							startSitPos=_PC.position;
							startSitRot=_PC.rotation;
							_PC.GetComponent<Animator>().SetBool("sit",true);
				}
							sitLrp+=Time.deltaTime;
							if(sitLrp>1)
							{
								sitLrp=1;
							}
							_PC.position=Vector3.Lerp(startSitPos,sit.position,sitLrp);
							_PC.rotation=Quaternion.Lerp(startSitRot,sit.rotation,sitLrp);
				}
						}			
						}
}
