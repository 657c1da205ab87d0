/*
 * Drives a character in a hosted level and checks its Animator parameters, physics, triggers,
 * audio and weapon state. Each test calls Level and Player, then uses held keys, frame steps,
 * SendMessage collision and trigger calls, or direct Animator values to reach a state. It then
 * asserts on the Animator, transforms, PlayerPrefs, static fields of PC, GUN, screen_UI and
 * HackAndSlashCamera, and on spawned clones. Pistol builds a gun under the right hand with the
 * child layout GUN reads, and AimAndShoot fires one shot through it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class PlayerTests : World
{
	static Animator Anim(PC pc) => pc.GetComponent<Animator>();
	/// <summary>
	/// A floor contact whose downward speed is the argument; the fall tests compare speeds of 15,
	/// 25 and 31.
	/// </summary>
	static Collision Hit(float speed) => new Collision { relativeVelocity = new Vector3(0, -speed, 0), collider = GameObject.Find("FLOOR").GetComponent<Collider>() };
	/// <summary>
	/// Takes the newest clone of a prefab, so repeated effects are checked by their most recent
	/// copy.
	/// </summary>
	static GameObject Clone(string prefab) => UnityHost.Objects.LastOrDefault(o => o.name == prefab + "(Clone)");

	[Fact]
	public void Walk_and_sprint_drive_the_animator()
	{
		Level();
		var pc = Player();
		Hold(10, KeyCode.W);
		float walk = Anim(pc).GetFloat("speed");
		// Ten frames of W give a walk speed above 0.5 and set the camera's walk flag. Adding shift
		// for 60 frames must raise speed by more than 1.
		Assert.True(walk > 0.5f && HackAndSlashCamera.pc_walk);
		Hold(60, new[] { KeyCode.W, KeyCode.LeftShift });
		Assert.True(Anim(pc).GetFloat("speed") > walk + 1);
		Hold(5, KeyCode.D);
		Assert.True(Anim(pc).GetFloat("strafe") > 0.3f);
		// With PCWALK_FIX at 0.5, the same walk no longer sets pc_walk.
		pc.PCWALK_FIX = 0.5f;
		Hold(10, KeyCode.W);
		Assert.False(HackAndSlashCamera.pc_walk);
	}

	[Fact]
	public void Scheme_zero_negates_the_vertical_axis()
	{
		Level();
		// With scheme 0 the vertical axis is negated, so W yields a negative speed.
		PlayerPrefs.SetInt("c_keyboard", 0);
		var pc = Player();
		Hold(10, KeyCode.W);
		Assert.True(Anim(pc).GetFloat("speed") < -0.5f);
	}

	[Fact]
	public void Falling_landing_and_fall_death()
	{
		Level();
		var pc = Player(new Vector3(0, 5, 0));
		UnityHost.Step();
		Assert.True(Anim(pc).GetBool("fall"));
		// Landing at 15 plays the FALL sound and sets hitground without killing. Landing at 25
		// while sliding also survives.
		pc.SendMessage("OnCollisionEnter", Hit(15));
		Assert.True(Anim(pc).GetBool("hitground") && Played(pc.GetComponent<AudioSource>(), "FALL"));
		Assert.False(pc.DEATH);
		Anim(pc).SetBool("slide", true);
		pc.SendMessage("OnCollisionEnter", Hit(25));
		Assert.False(pc.DEATH);
		Anim(pc).SetBool("slide", false);
		// A downward speed of 31 kills on the next frame without any collision.
		pc.GetComponent<Rigidbody>().velocity = new Vector3(0, -31, 0);
		UnityHost.Step();
		Assert.True(pc.DEATH);
	}

	[Fact]
	public void Ground_below_ends_the_fall_and_contact_holds_it_off()
	{
		Level();
		var pc = Player(new Vector3(0, 5, 0));
		// Contact at height 5 keeps the fall bool off. About 0.4 s without contact brings it back,
		// and standing on the floor ends it.
		pc.SendMessage("OnCollisionStay", Hit(0));
		UnityHost.Step();
		Assert.False(Anim(pc).GetBool("fall"));
		UnityHost.Run(0.4f);
		Assert.True(Anim(pc).GetBool("fall"));
		pc.transform.position = Vector3.zero;
		UnityHost.Step();
		Assert.False(Anim(pc).GetBool("fall"));
	}

	[Fact]
	public void Water_swim_dive_and_leave()
	{
		Level();
		var pc = Player();
		// The water box spans y from -2 to 1, and the head at 0.3 is inside it.
		var water = Box("WATER", new Vector3(0, -0.5f, 0), new Vector3(10, 3, 10), true, "Water");
		pc.MYHEAD.position = new Vector3(0, 0.3f, 0);
		UnityHost.Step();
		Stay(pc, water, 1);
		Assert.True(Anim(pc).GetBool("swim"));
		Stay(pc, water, 2);
		// While swimming, the body settles at the surface, about 0.99.
		Assert.Equal(0.99f, pc.transform.position.y, 2);
		Stay(pc, water, 2, KeyCode.Space);
		Assert.True(pc.DIVE);
		// Leaving the trigger ends the dive at once; swim clears within 0.5 s.
		pc.SendMessage("OnTriggerExit", water);
		Assert.False(pc.DIVE);
		UnityHost.Run(0.5f);
		Assert.False(Anim(pc).GetBool("swim"));
	}

	[Fact]
	public void Ladder_climb_and_top_exit()
	{
		Level();
		var pc = Player();
		var ladder = Box("LADER", new Vector3(2, 3, 1), Vector3.one, true);
		Obj("BOTTOM", new Vector3(2, -1, 1), ladder.transform);
		Obj("TOP", new Vector3(2, 5, 2), ladder.transform);
		// Entering the ladder snaps x to the ladder's 2 within five frames. Climbing from y 2 with
		// W leaves the ladder and lands on TOP at (2,5,2) after 1.3 s.
		pc.SendMessage("OnTriggerEnter", ladder);
		UnityHost.Frames(5);
		Assert.True(Anim(pc).GetBool("lader"));
		Assert.Equal(2, pc.transform.position.x, 0);
		pc.transform.position = new Vector3(2, 2, 1);
		Hold(10, KeyCode.W);
		Assert.False(Anim(pc).GetBool("lader"));
		UnityHost.Run(1.3f);
		Assert.Equal(new Vector3(2, 5, 2), pc.transform.position);
	}

	[Fact]
	public void Wall_edging_and_corner_triggers()
	{
		Level();
		var pc = Player();
		var ledge = Obj("LEDGE");
		var wall = Box("CROUGHT_WALL", new Vector3(0, 0, 2), Vector3.one, true);
		wall.transform.parent = ledge.transform;
		Obj("END", new Vector3(-3, 0, 2), wall.transform);
		// After 0.6 s beside the wall, the character is parented to LEDGE, moved to END's x of -3
		// and held at z 2. Leaving that spot ends near_wall and unparents it.
		pc.SendMessage("OnTriggerEnter", wall);
		UnityHost.Run(0.6f);
		Assert.True(Anim(pc).GetBool("near_wall"));
		Assert.Equal(ledge.transform, pc.transform.parent);
		Assert.Equal(-3, pc.transform.position.x, 0);
		Assert.Equal(2, pc.transform.position.z, 3);
		pc.transform.localPosition = new Vector3(0, 0, 2);
		UnityHost.Step();
		Assert.False(Anim(pc).GetBool("near_wall"));
		Assert.Null(pc.transform.parent);

		var corner = Box("CORNER_45_TRIGGER", new Vector3(1, 0, 1), Vector3.one, true);
		// CROUGHT_TRIGGER is expected to set pc.trigger to the corner box. Entering the corner
		// snaps to it and lowers the camera by 1.6, and CROUGHT_EXIT restores 0.
		pc.SendMessage("OnTriggerEnter", Box("CROUGHT_TRIGGER", Vector3.zero, Vector3.one, true));
		Assert.Equal(corner.transform, pc.trigger);
		pc.SendMessage("OnTriggerEnter", corner);
		Assert.True(Anim(pc).GetBool("crought_a"));
		Assert.Equal(new Vector3(1, 0, 1), pc.transform.position);
		Assert.Equal(-1.6f, HackAndSlashCamera.Y_ADD);
		pc.SendMessage("OnTriggerEnter", Box("CROUGHT_EXIT", Vector3.zero, Vector3.one, true));
		Assert.False(Anim(pc).GetBool("crought"));
		Assert.Equal(0, HackAndSlashCamera.Y_ADD);
	}

	[Fact]
	public void Lift_door_panels_follow_the_hands_then_open()
	{
		Level();
		var pc = Player();
		var door = Box("LIFT_DOOR", new Vector3(0, 0, 1), Vector3.one, true);
		var left = Obj("LEFT", new Vector3(-0.5f, 1, 1), door.transform);
		var right = Obj("RIGHT", new Vector3(0.5f, 1, 1), door.transform);
		door.gameObject.AddComponent<LIFT_DOOR>();
		pc.SendMessage("OnTriggerEnter", door);
		// In the open_door state, the right panel follows the right hand's x at y 1 and plays
		// slide_metal. At opendoor 2 the left panel follows, and at 3 the door is released and its
		// trigger disabled.
		Anim(pc).Play("Base Layer.open_door");
		UnityHost.Step();
		Assert.Equal(pc.right_hand.position.x, right.transform.position.x, 3);
		Assert.Equal(1, right.transform.position.y, 3);
		Assert.True(Played(pc.GetComponent<AudioSource>(), "slide_metal"));
		Anim(pc).SetFloat("opendoor", 2);
		UnityHost.Step();
		Assert.Equal(pc.left_hand.position.x, left.transform.position.x, 3);
		Anim(pc).SetFloat("opendoor", 3);
		UnityHost.Step();
		Assert.Null(pc.lift_door);
		Assert.False(door.enabled || Anim(pc).GetBool("open_door"));
	}

	[Fact]
	public void Hang_drop_the_train_and_climb()
	{
		Level();
		var pc = Player();
		var hook = Obj("PAKABA", new Vector3(0, 4, 2));
		Obj("TOP", new Vector3(0, 6, 3), hook.transform);
		foreach (var n in new[] { "CAM_SNAP", "TRAIN_DROP", "FOLLOW_CAM", "FOLLOW_SECOND_CAM" }) Obj(n);
		var quest = Add<QUEST_CALLS>("QUEST");
		quest.train = Obj("TRAIN");
		var jump = Box("CROUGHT_JUMP", Vector3.zero, Vector3.one, true);
		// The jump trigger starts kabo and disables itself. At uzsikabina 0.5 the position is set
		// to (0,2,1), and at 4 the train gets a Rigidbody.
		pc.SendMessage("OnTriggerEnter", jump);
		Assert.True(Anim(pc).GetBool("kabo") && !jump.enabled);
		Anim(pc).SetFloat("uzsikabina", 0.5f);
		UnityHost.Step();
		Assert.Equal(new Vector3(0, 2, 1), pc.transform.position);
		Anim(pc).SetFloat("uzsikabina", 4);
		UnityHost.Step();
		Assert.NotNull(quest.train.GetComponent<Rigidbody>());
		// Eleven seconds later the train is destroyed and ropsciasi is set. At uzsiropstimas 10
		// the pakaba is released.
		UnityHost.Run(11);
		Assert.True(quest.train == null && Anim(pc).GetBool("ropsciasi"));
		Anim(pc).SetFloat("uzsiropstimas", 10);
		UnityHost.Step();
		Assert.Null(pc.pakaba);
		Assert.False(Anim(pc).GetBool("ropsciasi"));
	}

	[Fact]
	public void Duck_toggles_and_sneak_crouches()
	{
		Level();
		var pc = Player();
		// C toggles duck; three held frames still leave it on. With SNEAK set, Q crouches and puts
		// the camera on the torso, and C clears all three.
		Hold(3, KeyCode.C);
		Assert.True(Anim(pc).GetBool("duck"));
		pc.SNEAK = true;
		Hold(1, KeyCode.Q);
		Assert.True(pc.cameratotorse && Anim(pc).GetBool("crought_a"));
		Hold(1, KeyCode.C);
		Assert.False(Anim(pc).GetBool("duck") || pc.cameratotorse || Anim(pc).GetBool("crought"));
	}

	[Fact]
	public void Punch_hurts_an_enemy_or_sparks_on_a_wall()
	{
		Level();
		var pc = Player();
		// The mob stands one unit ahead, within punch reach while walking.
		var mob = UnityEngine.Object.Instantiate(Resources.Load("MOB") as GameObject, new Vector3(0, 0, 1), Quaternion.identity).GetComponent<MobMovement>();
		Anim(pc).Play("Base Layer.WALK_FWD");
		Hold(1, KeyCode.Mouse0);
		Assert.True(Anim(pc).GetBool("punch"));
		Assert.Equal(mob.transform, PC._PUNCH);
		UnityHost.Frames(5);
		Anim(pc).SetFloat("punch_val", 2);
		UnityHost.Step();
		// At punch_val 2 the hit lands once: health drops to 2, blood spawns and swosh plays.
		Assert.Equal(2, mob.health);
		Assert.NotNull(Clone("BLOODsplash3"));
		Assert.True(Played(pc.GetComponent<AudioSource>(), "swosh"));
		Anim(pc).SetFloat("punch_val", 3);
		UnityHost.Frames(10);

		UnityHost.Frames(40);
		UnityEngine.Object.Destroy(mob.gameObject);
		UnityHost.Step();
		// With the mob gone, the same punch into a wall spawns metal sparks played at pitch 2.
		Box("WALL", new Vector3(0, 1, 1), new Vector3(4, 3, 0.2f));
		Anim(pc).SetFloat("punch_val", 0);
		Hold(1, KeyCode.Mouse0);
		Anim(pc).SetFloat("punch_val", 2);
		UnityHost.Step();
		Assert.Equal(2, Clone("METAL_SPARKS").GetComponent<AudioSource>().pitch);
	}

	[Fact]
	public void Injury_kills_and_death_reloads_the_level()
	{
		Level();
		var pc = Player();
		// An injury of 5 kills on the next frame. Then the Animator is disabled, the Rigidbody
		// removed and every child BoxCollider enabled.
		PC.injury_PC = 5;
		UnityHost.Step();
		Assert.True(pc.DEATH);
		UnityHost.Step();
		Assert.False(Anim(pc).enabled);
		Assert.Null(pc.GetComponent<Rigidbody>());
		Assert.True(pc.GetComponentsInChildren<BoxCollider>().All(c => c.enabled));
		var vignette = HackAndSlashCamera._myTransform.GetComponent<VignetteAndChromaticAberration>();
		// The vignette ramps above 0.5 within 5 s. By 10 s the level reloads as scene2h, which
		// destroys the character and the vignette.
		UnityHost.Run(5);
		Assert.True(vignette.enabled && vignette.intensity > 0.5f);
		UnityHost.Run(5);
		Assert.True(pc == null && vignette == null);
		Assert.Equal("scene2h", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("FLOOR"));
	}

	[Fact]
	public void Injury_heals_while_unseen()
	{
		Level();
		var pc = Player();
		PC.injury_PC = 3;
		// Injury falls from 3 to 1.5 in 0.5 s, about 3 per second, but does not heal while spotted
		// is nonzero.
		UnityHost.Run(0.5f);
		Assert.Equal(1.5f, PC.injury_PC, 1);
		screen_UI.spotted = 10;
		UnityHost.Run(0.5f);
		Assert.Equal(1.5f, PC.injury_PC, 1);
	}

	[Fact]
	public void Level_triggers()
	{
		Level();
		var pc = Player();
		var snap = Box("CAM_SNAP", Vector3.zero, Vector3.one, true);
		pc.SendMessage("OnTriggerEnter", snap);
		// CAM_SNAP sets the camera's alternate position and follow target until exit. FIX restores
		// the capsule height to 2, and PUNCH_OBJECT gives LADER_LOCK a Rigidbody.
		Assert.Equal(snap.gameObject, HackAndSlashCamera.ALT_POS);
		Assert.Equal(pc.transform, HackAndSlashCamera.flw_trg);
		pc.SendMessage("OnTriggerExit", snap);
		Assert.Null(HackAndSlashCamera.ALT_POS);
		pc.GetComponent<CapsuleCollider>().height = 1;
		pc.SendMessage("OnTriggerEnter", Box("FIX", Vector3.zero, Vector3.one, true));
		Assert.Equal(2, pc.GetComponent<CapsuleCollider>().height);
		var lockObj = Obj("LADER_LOCK");
		pc.SendMessage("OnTriggerEnter", Box("PUNCH_OBJECT", Vector3.zero, Vector3.one, true));
		Assert.NotNull(lockObj.GetComponent<Rigidbody>());
		var look = Obj("LOOK", new Vector3(5, 0, 0));
		pc.trigger = look.transform;
		// With _lookstraight set, the character turns toward its trigger: LOOK at (5,0,0) gives a
		// yaw of 90.
		pc._lookstraight = true;
		UnityHost.Step();
		Assert.Equal(90, pc.transform.eulerAngles.y, 1);

		// NEXT_LVL loads scene3 and darkens the screen, keeping the character and the camera
		// follow. PREV_LVL returns to scene2h.
		pc.SendMessage("OnTriggerEnter", Box("NEXT_LVL", Vector3.zero, Vector3.one, true));
		UnityHost.Step();
		Assert.Equal("scene3", Application.loadedLevelName);
		Assert.True(screen_UI.checkpoint_darken_screen && pc != null);
		Follows(pc);
		pc.SendMessage("OnTriggerEnter", Box("PREV_LVL", Vector3.zero, Vector3.one, true));
		UnityHost.Step();
		Assert.Equal("scene2h", Application.loadedLevelName);
	}

	[Fact]
	public void Seat_trigger_shows_its_prompt_and_seats_on_interact()
	{
		Level();
		var pc = Player();
		var crane = Add<pakelejas_valdomas>("CRANE");
		crane.enabled = false;
		crane.notification = UnityEngine.Object.Instantiate(Resources.Load("NOTIFICATION") as GameObject).GetComponent<NotificationController>();
		var seat = Box("SIT", Vector3.zero, Vector3.one, true);
		seat.transform.parent = Obj("SEAT_BASE", Vector3.zero, crane.transform).transform;
		// Staying in the seat shows the crane's prompt, and exit hides it. Staying with E held
		// parents the character to the seat and starts sit_pull.
		Stay(pc, seat, 1);
		Assert.True(Showing(crane.notification));
		pc.SendMessage("OnTriggerExit", seat);
		Assert.False(Showing(crane.notification));
		Stay(pc, seat, 1, KeyCode.E);
		Assert.Equal(seat.transform, pc.transform.parent);
		Assert.True(Anim(pc).GetBool("sit_pull"));
	}

	[Fact]
	public void Additive_load_keeps_the_player_and_unloads_the_old_level()
	{
		Level();
		var pc = Player();
		var oldFloor = GameObject.Find("FLOOR");
		// load(2) sets SCENENAME at once. Within two frames the old level is unloaded, leaving one
		// scene with the character kept.
		pc.StartCoroutine(pc.load(2));
		Assert.Equal("scene3", PC.SCENENAME);
		UnityHost.Frames(2);
		Assert.True(oldFloor == null && pc != null);
		Assert.Equal("scene3", Application.loadedLevelName);
		Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.sceneCount);
		Follows(pc);
	}

	/// <summary>The camera came through the load and still follows the player.</summary>
	static void Follows(PC pc)
	{
		// The character is moved far away and stepped one frame; the camera must be within 1 to 4
		// units of it.
		pc.transform.position = new Vector3(20, 0, 20);
		UnityHost.Step();
		Assert.True(HackAndSlashCamera._myTransform != null);
		Assert.InRange(Vector3.Distance(HackAndSlashCamera._myTransform.position, pc.transform.position), 1, 4);
	}

	[Fact]
	public void Freeze_stops_the_animation_and_ramps_the_blur()
	{
		Level();
		var pc = Player();
		pc.FREEZE = true;
		pc.allowBlur = true;
		// After 1.2 s frozen, blur is on at size about 2 with 2 iterations, and the Animator's
		// speed is 0.
		UnityHost.Run(1.2f);
		var blur = HackAndSlashCamera._myTransform.GetComponent<BlurOptimized>();
		Assert.True(blur.enabled);
		Assert.Equal(2, blur.blurSize, 1);
		Assert.Equal(2, blur.blurIterations);
		Assert.Equal(0, Anim(pc).speed);
	}

	[Fact]
	public void Hand_ik_follows_its_target_and_fades()
	{
		Level();
		var pc = Player();
		var grip = Obj("GRIP", new Vector3(1, 1, 1));
		pc.IK_Rhand = grip.transform;
		pc.Rhand_weight = 1;
		// With a weight of 1, the right-hand IK goal sits on the grip and the head looks at the
		// camera's test object. The weight fades to 0 within 1.1 s, and setting lookat redirects
		// the look target.
		UnityHost.Step();
		Assert.Equal(grip.transform.position, Anim(pc).GetIKPosition(AvatarIKGoal.RightHand));
		Assert.True(Anim(pc).GetIKPositionWeight(AvatarIKGoal.RightHand) > 0.9f);
		Assert.Equal(HackAndSlashCamera.test.transform.position, Anim(pc).lookAtPosition);
		UnityHost.Run(1.1f);
		Assert.Equal(0, pc.Rhand_weight);
		pc.lookat = grip.transform;
		UnityHost.Step();
		Assert.Equal(grip.transform.position, Anim(pc).lookAtPosition);
	}

	[Fact]
	public void Footsteps_by_ground_curve_and_water()
	{
		Level();
		var pc = Player();
		var source = pc.GetComponent<AudioSource>();
		// The footsteps curve must fall to 0 between steps. 0.1 plays one footstep over three
		// frames, and 0.2 plays a metal footstep at pitch above 4.
		Anim(pc).SetFloat("footsteps", 0.1f);
		UnityHost.Frames(3);
		Assert.Equal(1, source.played.Count(c => c.name.StartsWith("footstep")));
		Anim(pc).SetFloat("footsteps", 0);
		UnityHost.Step();
		Anim(pc).SetFloat("footsteps", 0.2f);
		UnityHost.Step();
		Assert.Contains(source.played, c => c.name.StartsWith("metal_footstep"));
		Assert.True(source.pitch > 4);
		Anim(pc).SetFloat("footsteps", 0);
		UnityHost.Step();
		// The plummets curve plays an underwater sound and spawns two splashes.
		Anim(pc).SetFloat("plummets", 0.1f);
		UnityHost.Step();
		Assert.Contains(source.played, c => c.name.StartsWith("underwater_crowl"));
		Assert.Equal(2, UnityHost.Objects.Count(o => o.name == "WATER_SPLASH(Clone)"));
	}

	[Fact]
	public void Flashlight_toggles_and_lures_mobs()
	{
		Level();
		var pc = Player();
		var lamp = PC.myLight;
		var light = lamp.GetComponent<Light>();
		var beam = lamp.GetChild(0).gameObject;
		// The lamp hangs from the head. Three held frames of F switch it off only once; after a
		// frame with F released, F switches it on again.
		Assert.Equal(pc.MYHEAD, lamp.parent);
		Hold(3, KeyCode.F);
		Assert.False(light.enabled || beam.activeSelf || screen_UI._light);
		UnityHost.Step();
		Hold(1, KeyCode.F);
		Assert.True(light.enabled && beam.activeSelf && screen_UI._light);
		var mob = UnityEngine.Object.Instantiate(Resources.Load("MOB") as GameObject, new Vector3(5, 0, 5), Quaternion.identity);
		// A mob in the lit trigger targets the character and paths to its position.
		lamp.SendMessage("OnTriggerStay", mob.GetComponent<Collider>());
		Assert.Equal(pc.transform, mob.GetComponent<MobMovement>().target);
		Assert.Equal(pc.transform.position, mob.GetComponent<UnityEngine.AI.NavMeshAgent>().destination);
	}

	GUN Pistol(PC pc)
	{
		var gun = Obj("GUN", Vector3.zero, pc.right_hand);
		Obj("AIM", Vector3.zero, gun.transform);
		var cursor = Obj("CURSOR", Vector3.zero, gun.transform);
		// Children sit in the order GUN reads: AIM is child 0 and becomes the pointer, and CURSOR
		// holds LINE, whose END lies ten units ahead.
		Obj("END", new Vector3(0, 0, 10), Obj("LINE", Vector3.zero, cursor.transform).transform);
		var mag = Obj("MAGAZINE_POS", Vector3.zero, gun.transform);
		Obj("MAGAZINE", Vector3.zero, mag.transform);
		gun.AddComponent<LineRenderer>();
		gun.AddComponent<AudioSource>();
		var g = gun.AddComponent<GUN>();
		g._pc_anim = pc; g.CURSOR = cursor.transform; g.pointer = gun.transform.GetChild(0); g.magazine_pos = mag.transform;
		g.fire = new System.Collections.Generic.List<GameObject> { Resources.Load("WATER_SPLASH") as GameObject };
		UnityHost.Step();
		return g;
	}

	/// <summary>Aims for two frames, then pulls the trigger once while aiming.</summary>
	static void AimAndShoot() { Hold(2, KeyCode.Mouse1); Hold(1, new[] { KeyCode.Mouse1, KeyCode.Mouse0 }); }

	[Fact]
	public void Pistol_aims_and_shoots_with_effects_by_tag()
	{
		Level();
		var pc = Player();
		var gun = Pistol(pc);
		var wall = Box("WALL", new Vector3(0, 1, 8), new Vector3(40, 40, 0.2f));
		// After 20 frames of aiming, the laser line ends on the wall's face at z 7.9, which is 8
		// minus half of 0.2.
		Hold(20, KeyCode.Mouse1);
		Assert.True(gun.GetComponent<LineRenderer>().enabled);
		Assert.Equal(wall.transform.position.z - 0.1f, gun.GetComponent<LineRenderer>().GetPosition(1).z, 2);
		Assert.True(Played(gun.GetComponent<AudioSource>(), "pistol_load"));
		// Holding fire for three frames spends one bullet, from 15 to 14. An untagged wall gets a
		// ricochet parented to it and a smoke trail.
		Hold(3, new[] { KeyCode.Mouse1, KeyCode.Mouse0 });
		Assert.Equal(14, GUN.bullets);
		Assert.True(Played(gun.GetComponent<AudioSource>(), "pistol_shot"));
		Assert.Equal(wall.transform, Clone("RICOSHET").transform.parent);
		Assert.NotNull(Clone("SMOKE_TRAIL"));
		// A metal tag spawns sparks on the wall, and a glas tag destroys it and leaves a crack.
		wall.tag = "metal";
		AimAndShoot();
		Assert.Equal(wall.transform, Clone("METAL_SPARKS").transform.parent);
		wall.tag = "glas";
		AimAndShoot();
		Assert.True(wall == null && Clone("GLAS_CRACK") != null);
		var line = gun.GetComponent<LineRenderer>();
		// Places the mob four units along the aim line and one unit lower. One shot leaves health
		// 2, and two more kill it and set its death bool.
		var ahead = line.GetPosition(0) + (line.GetPosition(1) - line.GetPosition(0)).normalized * 4 - Vector3.up;
		var mob = UnityEngine.Object.Instantiate(Resources.Load("MOB") as GameObject, ahead, Quaternion.identity);
		AimAndShoot();
		Assert.Equal(2, mob.GetComponent<MobMovement>().health);
		Assert.NotNull(Clone("BLOODsplash3"));
		for (int i = 0; i < 2; i++) AimAndShoot();
		Assert.True(mob.GetComponent<MobMovement>().DEATH && mob.GetComponent<Animator>().GetBool("death"));
		// Releasing aim plays the unload sound and hides the line.
		Hold(1, KeyCode.Mouse1);
		UnityHost.Step();
		Assert.True(Played(gun.GetComponent<AudioSource>(), "pistol_unload"));
		Assert.False(gun.GetComponent<LineRenderer>().enabled);
		// Turning the mouse by 22.5 on one frame and then aiming again sets the camera's walk
		// flag.
		UnityHost.SetAxis("Mouse X", 22.5f);
		UnityHost.Step();
		UnityHost.SetAxis("Mouse X", 0);
		Hold(2, KeyCode.Mouse1);
		Assert.True(HackAndSlashCamera.pc_walk);
	}

	[Fact]
	public void Empty_magazine_drops_and_reload_refills()
	{
		Level();
		var pc = Player();
		var gun = Pistol(pc);
		Box("WALL", new Vector3(0, 1, 8), new Vector3(40, 40, 0.2f));
		GUN.bullets = 1;
		var mag = gun.magazine_pos.GetChild(0);
		Hold(20, KeyCode.Mouse1);
		// Firing the last bullet drops the magazine with a Rigidbody. Ten frames later reload runs
		// on layer 3, and reload_curve 0.1 refills to 15, uses a magazine and re-adds one under
		// the gun.
		Hold(1, new[] { KeyCode.Mouse1, KeyCode.Mouse0 });
		Assert.Equal(0, GUN.bullets);
		Assert.True(mag.parent == null && mag.GetComponent<Rigidbody>() != null);
		UnityHost.Frames(10);
		Assert.True(Anim(pc).GetBool("reload"));
		Assert.Equal(1, Anim(pc).GetLayerWeight(3));
		Anim(pc).SetFloat("reload_curve", 0.1f);
		UnityHost.Step();
		Assert.Equal(15, GUN.bullets);
		Assert.Equal(2, GUN.magazines);
		Assert.Equal(1, gun.magazine_pos.childCount);

		// With no magazines left, the same reload leaves the gun at 0 bullets.
		GUN.magazines = 0;
		GUN.bullets = 1;
		Anim(pc).SetFloat("reload_curve", 0);
		Hold(20, KeyCode.Mouse1);
		Hold(1, new[] { KeyCode.Mouse1, KeyCode.Mouse0 });
		UnityHost.Frames(10);
		Anim(pc).SetFloat("reload_curve", 0.1f);
		UnityHost.Step();
		Assert.Equal(0, GUN.bullets);
	}

	[Fact]
	public void A_shot_that_hits_nothing_spends_no_bullet()
	{
		Level();
		var pc = Player();
		var gun = Pistol(pc);
		// With the floor gone the shot hits nothing: no bullet is spent and the line ends at the
		// END point.
		UnityEngine.Object.Destroy(GameObject.Find("FLOOR"));
		Hold(20, KeyCode.Mouse1);
		Hold(1, new[] { KeyCode.Mouse1, KeyCode.Mouse0 });
		Assert.Equal(15, GUN.bullets);
		Assert.Equal(gun.CURSOR.GetChild(0).GetChild(0).position, gun.GetComponent<LineRenderer>().GetPosition(1));
	}

	[Fact]
	public void Ammo_pickup_adds_magazines_up_to_ten()
	{
		Level();
		var pc = Player();
		var drop = Add<DROP>("AMMO");
		var col = drop.gameObject.AddComponent<SphereCollider>();
		// The first pickup leaves 4 magazines, plays take_ammo and disables its collider. From 9,
		// a pickup of 5 caps at 10, and a collider other than the character's adds nothing.
		drop.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		Assert.Equal(4, GUN.magazines);
		Assert.False(col.enabled);
		Assert.True(Played(drop.GetComponent<AudioSource>(), "take_ammo"));
		GUN.magazines = 9;
		drop.magazines = 5;
		drop.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		Assert.Equal(10, GUN.magazines);
		drop.SendMessage("OnTriggerEnter", Box("OTHER", Vector3.zero, Vector3.one).GetComponent<Collider>());
		Assert.Equal(10, GUN.magazines);
	}
}
