/*
 * Drives gameplay scripts through a scripted host in xUnit tests, one scenario per test. Each test
 * calls Level() first, builds the objects it needs from resources or bare GameObjects, pokes them
 * with SendMessage or by setting fields, then advances the host with Step, Frames or Run before
 * asserting on positions, flags, audio, materials and the loaded level name. Several checks read
 * static camera fields on HackAndSlashCamera and screen_UI. Some tests build a GameObject
 * inactive, fill in a component's fields, then activate it, so the component wakes with those
 * fields already set.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests : World
{
	/// <summary>
	/// Spawns a copy of the "MOB" prefab at the given point with no rotation.
	/// </summary>
	static GameObject Mob(Vector3 at) => Object.Instantiate(Resources.Load("MOB") as GameObject, at, Quaternion.identity);
	/// <summary>
	/// Copies the "PCmat" material so each renderer gets its own instance rather than a shared one.
	/// </summary>
	static Material Mat() => new Material(Resources.Load("PCmat") as Material);
	/// <summary>
	/// Counts live host objects whose name matches exactly; clones carry the "(Clone)" suffix, so
	/// callers pass that full name.
	/// </summary>
	static int Count(string name) => UnityHost.Objects.Count(o => o.name == name);

	[Fact]
	public void Death_zone_kills_and_a_fixed_door_stays()
	{
		Level();
		var pc = Player();
		var zone = Add<DeathScript>("PIT");
		// A non-player collider comes first, so the test checks that only the player's collider
		// sets DEATH.
		zone.SendMessage("OnTriggerStay", Box("ROCK", Vector3.zero, Vector3.one));
		Assert.False(pc.DEATH);
		zone.SendMessage("OnTriggerStay", pc.GetComponent<Collider>());
		Assert.True(pc.DEATH);
		var door = Add<DOORS>("DOOR", new Vector3(1, 2, 3));
		// The door is stepped once before it is moved; the second step is expected to put it back
		// at (1, 2, 3).
		UnityHost.Step();
		door.transform.position = Vector3.zero;
		UnityHost.Step();
		Assert.Equal(new Vector3(1, 2, 3), door.transform.position);
	}

	[Fact]
	public void Impacts_place_effects_keep_ten_draw_mobs_and_kill()
	{
		Level();
		var pc = Player();
		var crate = Add<OnCollision>("CRATE", new Vector3(3, 0, 0));
		crate.explosionPrefab = Resources.Load("RICOSHET") as GameObject;
		crate.mobTarget = true;
		// The contact point (1, 2, 3) and normal Vector3.right are what the spawned effect is
		// later checked against.
		var hit = new Collision { collider = Box("WALL", new Vector3(5, 0, 0), Vector3.one), contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3), normal = Vector3.right } } };
		var mobs = new[] { Mob(new Vector3(9, 0, 9)), Mob(new Vector3(-9, 0, 9)) };
		foreach (var m in mobs) m.GetComponent<MobMovement>().target = pc.transform;
		// Twelve impacts are sent, but only ten effects are expected to remain afterwards.
		for (int i = 0; i < 12; i++) { crate.SendMessage("OnCollisionEnter", hit); UnityHost.Step(); }
		Assert.Equal(10, Count("RICOSHET(Clone)"));
		var effect = UnityHost.Objects.Last(o => o.name == "RICOSHET(Clone)").transform;
		Assert.Equal(new Vector3(1, 2, 3), effect.position);
		// Rotating Vector3.up by the effect's rotation must give the contact normal, so the
		// effect's up axis faces out of the hit surface.
		Assert.Equal(Vector3.right, effect.rotation * Vector3.up);
		// After 1.8 s the mobs should be heading for the crate. After another 0.3 s they should be
		// back on the player.
		UnityHost.Run(1.8f);
		Assert.All(mobs, m => Assert.Equal(crate.transform.position, m.GetComponent<NavMeshAgent>().destination));
		UnityHost.Run(0.3f);
		Assert.All(mobs, m => Assert.Equal(pc.transform.position, m.GetComponent<NavMeshAgent>().destination));
		// With kill_player left false, the player touching the crate must not set DEATH. Only the
		// second hit, after the flag is set, may kill.
		crate.SendMessage("OnCollisionEnter", new Collision { collider = pc.GetComponent<Collider>() });
		Assert.False(pc.DEATH);
		crate.kill_player = true;
		crate.SendMessage("OnCollisionEnter", new Collision { collider = pc.GetComponent<Collider>() });
		Assert.True(pc.DEATH);
	}

	[Fact]
	public void Train_drop_timer_kills_after_its_time()
	{
		Level();
		var pc = Player();
		Obj("CAM_SNAP"); Obj("TRAIN_DROP");
		var quest = Add<QUEST_CALLS>("QUEST");
		quest.train = Obj("TRAIN");
		var timer = Add<train_drop_timer>("PLATFORM_EDGE");
		// With AmountTime = 2, Run(1.9f) leaves the player alive and the extra 0.2 s crosses the
		// limit, putting the kill between 1.9 s and 2.1 s.
		timer.AmountTime = 2;
		timer.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		UnityHost.Run(1.9f);
		Assert.False(pc.DEATH);
		UnityHost.Run(0.2f);
		Assert.True(pc.DEATH);
		// The camera is expected to follow the "TRAIN_DROP" object, and the train gains a
		// Rigidbody.
		Assert.Equal("TRAIN_DROP", HackAndSlashCamera.flw_trg.name);
		Assert.NotNull(quest.train.GetComponent<Rigidbody>());
	}

	[Fact]
	public void Level_end_and_falling_train_load_the_next_level()
	{
		Level();
		var pc = Player();
		var end = new GameObject("END");
		// END is built inactive so that achievement and achievementName are set before
		// next_LVL_LOAD wakes on SetActive(true).
		end.SetActive(false);
		var load = end.AddComponent<next_LVL_LOAD>();
		load.achievement = Add<ACHIEVEMENT>("ACH");
		load.achievement.achievementName = "LEVEL_DONE";
		end.SetActive(true);
		UnityHost.Step();
		// Unity's overloaded == makes a destroyed object compare equal to null, so this checks
		// that the player and camera were destroyed.
		Assert.True(pc == null && HackAndSlashCamera._myTransform == null);
		Assert.Equal("scene3", Application.loadedLevelName);
		// The achievement is expected to be stored under "ACH_" followed by its achievementName,
		// with value 1.
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_LEVEL_DONE"));

		pc = Player();
		var anim = pc.GetComponent<Animator>();
		var fall = Add<next_lvl_sound>("TRAIN_FALL");
		fall.scary1 = true;
		// With scary1 set and a trigger collider present, this sound object plays "train_fall1",
		// sets the animator's scary1 bool and loads scene5a within three frames.
		fall.gameObject.AddComponent<BoxCollider>().isTrigger = true;
		fall.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		Assert.True(Played(fall.GetComponent<AudioSource>(), "train_fall1"));
		UnityHost.Frames(3);
		Assert.True(anim.GetBool("scary1"));
		Assert.Equal("scene5a", Application.loadedLevelName);
	}

	[Fact]
	public void Train_sound_without_a_collider_only_clears_the_fear()
	{
		Level();
		var pc = Player();
		var anim = pc.GetComponent<Animator>();
		// scary is set beforehand so the test can show that a sound object without a collider
		// clears it, and then loads scene2h.
		anim.SetBool("scary", true);
		var sound = Add<next_lvl_sound>("DISTANT_TRAIN");
		sound.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		UnityHost.Frames(3);
		Assert.False(anim.GetBool("scary"));
		Assert.Equal("scene2h", Application.loadedLevelName);
	}

	[Fact]
	public void Camera_target_on_awake()
	{
		Level();
		var pc = Player();
		var spot = new GameObject("VIEW");
		spot.SetActive(false);
		// With addTrigger set, waking the object makes it both the camera's follow target and the
		// player's trigger.
		spot.AddComponent<on_awake>().addTrigger = true;
		spot.SetActive(true);
		Assert.Equal(spot.transform, HackAndSlashCamera.flw_trg);
		Assert.Equal(spot.transform, pc.trigger);
	}

	[Fact]
	public void Opening_cutscene_lands_the_prisoner_and_moves_on()
	{
		Level();
		Object.Instantiate(Resources.Load("CAM") as GameObject);
		var scene = new GameObject("INTRO");
		// The intro root stays inactive while its animator, look targets, tanks, glass and audio
		// are wired up. Activation then registers it as HackAndSlashCamera.ALT_POS.
		scene.SetActive(false);
		Obj("SHOT0", Vector3.zero, scene.transform);
		var intro = scene.AddComponent<starting_scene>();
		intro.anim = scene.AddComponent<Animator>();
		scene.AddComponent<AudioSource>();
		// Four look targets sit at z = 0..3. Setting snap_cam to 2 is expected to make the camera
		// follow LOOK2.
		intro.lookat = Enumerable.Range(0, 4).Select(i => Obj("LOOK" + i, new Vector3(0, 0, i)).transform).ToList();
		intro.PC = Obj("PRISONER", new Vector3(0, 4, 0)).transform;
		intro.kolbos = new List<GameObject> { Obj("TANK_WHOLE"), Shown("TANK_BROKEN") };
		intro.glass_hit = Add<MeshRenderer>("GLASS");
		intro.glass_hit.sharedMaterial = Mat();
		intro.underwater_audio = Add<AudioSource>("UNDERWATER");
		intro.underwater_audio.clip = Clip(1);
		scene.SetActive(true);
		Assert.Equal(scene, HackAndSlashCamera.ALT_POS);
		UnityHost.Step();
		Assert.Equal(1, HackAndSlashCamera._myTransform.GetComponent<VignetteAndChromaticAberration>().intensity, 1);
		// The animator floats drive the cutscene. hit 0.4 is expected to show up as the glass
		// material's _Cutoff, and landing 0.5 is expected to move the prisoner from (0, 4, 0) to
		// (0, 2, 1.5).
		intro.anim.SetFloat("snap_cam", 2);
		intro.anim.SetFloat("hit", 0.4f);
		intro.anim.SetFloat("landing", 0.5f);
		UnityHost.Run(2);
		Assert.Equal(0.319f, HackAndSlashCamera._myTransform.GetComponent<VignetteAndChromaticAberration>().intensity, 3);
		Assert.Equal("LOOK2", HackAndSlashCamera.flw_trg.name);
		Assert.Equal(new Vector3(0, 2, 1.5f), intro.PC.position);
		Assert.Equal(0.4f, intro.glass_hit.material.GetFloat("_Cutoff"));
		// kolbos[0] is the whole tank and kolbos[1] the broken one; the hit should swap which is
		// active and replace the underwater clip with "WATER_FLOOD".
		Assert.True(intro.kolbos[1].activeSelf && !intro.kolbos[0].activeSelf);
		Assert.Equal("WATER_FLOOD", intro.underwater_audio.clip.name);
		Assert.True(Played(scene.GetComponent<AudioSource>(), "HIT_GLASS_UNDERWATER"));
		// Setting landing to 1 is expected to darken the screen through a screen_UI, play "KOSEJA"
		// and load scene3 two frames later.
		intro.anim.SetFloat("landing", 1);
		UnityHost.Step();
		Assert.True(screen_UI.darken_scr && Object.FindObjectOfType<screen_UI>() != null);
		Assert.True(Played(scene.GetComponent<AudioSource>(), "KOSEJA"));
		UnityHost.Frames(2);
		Assert.Equal("scene3", Application.loadedLevelName);
	}

	[Fact]
	public void Mob_voices_breathe_and_answer_by_name()
	{
		Level();
		var mob = Mob(Vector3.zero);
		UnityHost.Step();
		var source = mob.GetComponent<AudioSource>();
		var voice = mob.GetComponent<MobVoice>();
		// Five voice clips are expected after one step, and after 3 s the looping "monster_breath"
		// clip should be playing.
		Assert.Equal(5, voice.mobsounds.Count);
		UnityHost.Run(3);
		Assert.True(source.clip.name == "monster_breath" && source.loop && source.isPlaying);
		// With both flags false, "monster_eat" leaves the source silent within two frames. With
		// the first flag true, "monster_roar" is played at once.
		voice.MAKE_SOUND("monster_eat", false, false);
		UnityHost.Frames(2);
		Assert.False(source.isPlaying);
		voice.MAKE_SOUND("monster_roar", true, false);
		Assert.Equal("monster_roar", source.played.Last().name);
		// An unknown clip name is expected to leave the source silent rather than throw.
		voice.MAKE_SOUND("no_such_sound", false, false);
		UnityHost.Step();
		UnityHost.Step();
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void Navigator_heads_for_the_enemy_nearest_the_player()
	{
		Level();
		// The player is at x = 10 with mobs at x = 0 and x = 8. The guide at x = -5 is nearer the
		// far mob (5 vs 13), yet it should pick the mob at 8, which is 2 from the player.
		var pc = Player(new Vector3(10, 0, 0));
		var far = Mob(new Vector3(0, 0, 0));
		var near = Mob(new Vector3(8, 0, 0));
		var guide = Add<NavMeshAgent>("GUIDE", new Vector3(-5, 0, 0)).gameObject.AddComponent<navigator_targets>();
		UnityHost.Step();
		Assert.Equal(near.transform.position, guide.GetComponent<NavMeshAgent>().destination);
		// Once the near mob is marked dead, the guide should switch to the far one and keep a
		// single entry in targets.
		near.GetComponent<MobMovement>().DEATH = true;
		UnityHost.Frames(2);
		Assert.Equal(far.transform.position, guide.GetComponent<NavMeshAgent>().destination);
		Assert.Single(guide.targets);
	}

	[Fact]
	public void Spawner_keeps_one_mob_that_chases_and_can_die()
	{
		Level();
		var pc = Player(new Vector3(0, 0, 5));
		var spawn = Add<spawnpoint>("SPAWN");
		// Timer = 1: no mob after 0.9 s, one after 1.1 s, already given the player as its target.
		spawn.Timer = 1;
		spawn.target = pc.transform;
		spawn.destroyMob = true;
		UnityHost.Run(0.9f);
		Assert.Null(spawn.mobInstance);
		UnityHost.Run(0.2f);
		var mob = spawn.mobInstance.GetComponent<MobMovement>();
		Assert.True(mob.getTargetAtStart && mob.target == pc.transform);
		UnityHost.Run(2);
		Assert.Equal(1, Count("MOB(Clone)"));
		Assert.Equal(pc.transform.position, mob.GetComponent<NavMeshAgent>().destination);
		// Moving the player to within 1 unit of the mob is expected to set attack on both the
		// script and its animator.
		pc.transform.position = new Vector3(0, 0, 1);
		UnityHost.Step();
		Assert.True(mob.attack && mob.GetComponent<Animator>().GetBool("attack"));
		mob.DEATH = true;
		// After the mob dies, its instance is still there at 49 s. After about 50 s a different
		// mob replaces it, and the count stays at 1 because destroyMob removes the old one.
		UnityHost.Run(49);
		Assert.NotNull(spawn.mobInstance);
		UnityHost.Run(1.1f);
		Assert.Equal(1, Count("MOB(Clone)"));
		Assert.NotEqual(mob.gameObject, spawn.mobInstance);
	}

	/// <summary>
	/// Adds a water surface with its own material and zeroes the four scrolled texture offsets. The
	/// expected offsets after Run are then the scroll alone.
	/// </summary>
	MeshRenderer Water<T>() where T : Component
	{
		var r = Add<MeshRenderer>("WATER_SURFACE");
		r.sharedMaterial = Mat();
		foreach (var p in new[] { "_MainTex", "_HeightTex", "_FoamTex", "_BumpMap" }) r.material.SetTextureOffset(p, Vector2.zero);
		r.gameObject.AddComponent<T>();
		return r;
	}

	[Fact]
	public void Water_scrolls_with_time_while_visible()
	{
		Level();
		var js = Water<UVScroller_water>();
		var cs = Water<UVScroller_waterCS>();
		// After 10 s the expected offsets imply per-second rates, for example (0.05, 0.1) for
		// _MainTex on the first scroller.
		UnityHost.Run(10);
		Assert.Equal(new Vector2(0.5f, 1), js.material.GetTextureOffset("_MainTex"));
		Assert.Equal(new Vector2(0.1f, -1), js.material.GetTextureOffset("_FoamTex"));
		Assert.Equal(new Vector2(0.25f, 1), cs.material.GetTextureOffset("_BumpMap"));
		// Hiding the second surface must freeze its _BumpMap offset at (0.25, 1).
		cs.isVisible = false;
		UnityHost.Run(1);
		Assert.Equal(new Vector2(0.25f, 1), cs.material.GetTextureOffset("_BumpMap"));
	}

	[Fact]
	public void Reflection_mirrors_the_camera_and_splashes()
	{
		Level();
		var pc = Player(new Vector3(1, 0, 2));
		var water = Add<WATER_REFLECTION_ZG>("WATER_PLANE", new Vector3(0, -1, 0));
		UnityHost.Step();
		var cam = HackAndSlashCamera._myTransform;
		// The reflection camera is the main camera mirrored across the plane at y = -1. A camera
		// at y = 5 would give a child at -1 - 6 = -7.
		Assert.Equal(-1 - (cam.position.y + 1), cam.GetChild(1).position.y, 3);
		water.SendMessage("OnTriggerEnter", pc.GetComponent<Collider>());
		// The splash is expected at the player's x and z, at the water plane's height.
		Assert.Equal(new Vector3(1, -1, 2), UnityHost.Objects.Last(o => o.name == "WATER_SPLASH_BIG(Clone)").transform.position);
	}

	[Fact]
	public void Colour_fade_spin_sinking_and_animation_speed()
	{
		Level();
		var glow = Add<MeshRenderer>("GLOW");
		glow.sharedMaterial = Mat();
		glow.material.color = Color.white;
		glow.gameObject.AddComponent<color_lerp_timer>();
		var fan = Add<rotate>("FAN");
		fan.reduce_rot = 2;
		var sea = Add<water_down>("SEA");
		var eva = Add<Animator>("EVA").gameObject.AddComponent<EVA>();
		eva.animspeed = 3;
		// After 180 frames the test expects the glow to fade fully to black and the fan
		// (reduce_rot 2) to reach 270°, which is 1.5° per frame. The sea should sink 1/4000 per
		// frame, and EVA should apply animspeed 3 to its Animator.
		UnityHost.Frames(180);
		Assert.Equal(Color.black, glow.material.color);
		Assert.Equal(270, fan.transform.eulerAngles.y, 1);
		Assert.Equal(-180 / 4000f, sea.transform.position.y, 5);
		Assert.Equal(3, eva.GetComponent<Animator>().speed);
	}

	[Fact]
	public void Sparks_and_the_pusher()
	{
		Level();
		var sparks = Add<sparkles>("SPARKS");
		sparks.SPARKLE = Resources.Load("METAL_SPARKS") as GameObject;
		// With time fixed at (0.5, 0.5), one spark burst appears on the first step and two more
		// within the next 1.05 s.
		sparks.time = new Vector2(0.5f, 0.5f);
		UnityHost.Step();
		Assert.Equal(1, Count("METAL_SPARKS(Clone)"));
		UnityHost.Run(1.05f);
		Assert.Equal(3, Count("METAL_SPARKS(Clone)"));
		var pusher = Add<stumeklis>("PUSHER", new Vector3(0, 0, 3));
		pusher.stumiamas = Obj("PISTON").transform;
		pusher.rotatescript = Add<rotate>("WHEEL");
		// The piston is expected to reach z ≈ 1.5 after 1.5 s. After 20 s more it should rest back
		// at the pusher's z = 3, with the wheel's speed set to 15.
		UnityHost.Run(1.5f);
		Assert.Equal(1.5f, pusher.stumiamas.position.z, 1);
		UnityHost.Run(20);
		Assert.Equal(new Vector3(0, 0, 3), pusher.stumiamas.position);
		Assert.Equal(15, pusher.rotatescript.speed);
	}

	[Fact]
	public void Highlight_groups_add_and_remove_a_material_slot()
	{
		Level();
		var a = Add<MeshRenderer>("PIPE_A", Vector3.zero, Obj("GROUP_A").transform); a.sharedMaterial = Mat();
		var b = Add<MeshRenderer>("PIPE_B", Vector3.zero, Obj("GROUP_B").transform); b.sharedMaterial = Mat();
		var sw = Add<ShaderSwitcher>("HIGHLIGHT");
		sw.material = Mat();
		// Each group lists a parent object; the renderer under it gains or loses the highlight
		// material as a second slot.
		sw.groups = new List<ShaderSwitcher.goList> { new ShaderSwitcher.goList { list = new List<GameObject> { a.transform.parent.gameObject } }, new ShaderSwitcher.goList { list = new List<GameObject> { b.transform.parent.gameObject } } };
		UnityHost.Step();
		Assert.Equal(2, a.materials.Length);
		sw.activeGroup = 1;
		UnityHost.Step();
		Assert.Equal((1, 2), (a.materials.Length, b.materials.Length));
		// SwitchGroup(-1) is expected to remove the slot from every group. Change(5), beyond the
		// two groups, is expected to add none.
		ShaderSwitcher.SwitchGroup(-1);
		Assert.Equal((1, 1), (a.materials.Length, b.materials.Length));
		sw.Change(5);
		Assert.Equal(1, b.materials.Length);
	}

	[Fact]
	public void Video_loops_drag_and_mesh_colliders()
	{
		Level();
		var screen = Add<MeshRenderer>("SCREEN");
		screen.sharedMaterial = Mat();
		var movie = new MovieTexture();
		screen.material.mainTexture = movie;
		screen.gameObject.AddComponent<video_texture>();
		UnityHost.Step();
		Assert.True(movie.isPlaying);
		var body = Add<Rigidbody>("RAGDOLL");
		var arm = Add<Rigidbody>("ARM", Vector3.zero, body.transform);
		// DRAG 4 should reach drag on the body and drag and angular drag on its child.
		body.gameObject.AddComponent<settup_rigids>().DRAG = 4;
		var rocks = Obj("ROCKS");
		Obj("ROCK1", Vector3.zero, rocks.transform);
		Add<MeshCollider>("ROCK2", Vector3.zero, rocks.transform);
		// ROCK1 has no MeshCollider and ROCK2 has one. Afterwards each child must have exactly
		// one, so none is added twice.
		rocks.AddComponent<testEDITOR>();
		UnityHost.Step();
		Assert.Equal((4f, 4f, 4f), (body.drag, arm.drag, arm.angularDrag));
		Assert.All(rocks.transform.Cast<Transform>(), t => Assert.Single(t.GetComponents<MeshCollider>()));
	}

	[Fact]
	public void Ambient_sounds_play_on_then_fade_when_muted()
	{
		Level();
		var amb = Add<sound_impacts>("DRIPS");
		amb.sounds = new List<AudioClip> { Clip(1), Clip(1) };
		UnityHost.Step();
		var source = amb.GetComponent<AudioSource>();
		// The ambient source should be playing on layer 2 with a random pitch between 0.5 and 1.5,
		// and replay at least three times in 3 s.
		Assert.True(source.isPlaying && amb.gameObject.layer == 2);
		Assert.InRange(source.pitch, 0.5f, 1.5f);
		UnityHost.Run(3);
		Assert.True(source.played.Count >= 3);
		// A player entering the trigger starts a fade: volume ≈ 0.5 after 2 s, and the object
		// destroyed after about 4.1 s.
		amb.SendMessage("OnTriggerEnter", Player().GetComponent<Collider>());
		UnityHost.Run(2);
		Assert.Equal(0.5f, source.volume, 1);
		UnityHost.Run(2.1f);
		Assert.True(amb == null);
	}
}
