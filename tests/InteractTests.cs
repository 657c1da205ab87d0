/*
 * Drives interactive scripts through their trigger messages and checks the state they leave:
 * prompts shown, hidden or disabled, sounds played, objects swapped, quest flags, PlayerPrefs and
 * positions. Each test loads a level and takes the object Player() returns through Start, then
 * builds its props with the base class's helpers. It calls UnityHost.Step before sending triggers,
 * because Step runs Start on behaviours that have not started yet. Stay receives Body and a frame
 * count, and StayHolding adds a key, E by default. PromptOf finds a prop's prompt by distance, so
 * props in one test are kept at different positions.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InteractTests : World
{
	/// <summary>
	/// Set by Start. xUnit builds a new instance of the class for each test, so this field never
	/// carries over from one test to the next.
	/// </summary>
	PC pc;
	/// <summary>
	/// Body is the collider every trigger call passes in. Anim is where the tests read the booleans
	/// the scripts set and write the curve values the scripts read.
	/// </summary>
	Collider Body => pc.GetComponent<Collider>();
	Animator Anim => pc.GetComponent<Animator>();

	void Start(string level = "scene2h") { Level(level); pc = Player(); }
	/// <summary>
	/// Scans every object in the world and returns the NotificationController closest to the given
	/// component. First throws if no prompt exists at all. Equal distances keep world order,
	/// because OrderBy is stable.
	/// </summary>
	static NotificationController PromptOf(Component c) => UnityHost.Objects.Select(o => o.GetComponent<NotificationController>()).Where(n => n != null)
		.OrderBy(n => Vector3.Distance(n.transform.position, c.transform.position)).First();
	void StayHolding(Component target, int frames, KeyCode key = KeyCode.E) => Stay(target, Body, frames, key);

	[Fact]
	public void Switch_fires_once_opens_doors_and_shows_the_text()
	{
		Start();
		var sw = Add<OPENDOORS>("SWITCH", new Vector3(1, 1, 0));
		var door = Obj("DOOR", new Vector3(3, 0, 0));
		Obj("PANEL", Vector3.zero, door.transform);
		sw.doors.Add(door.transform);
		sw.uitext = Add<Text>("SCREEN_TEXT");
		sw._achvTXT = "FIRST_SWITCH";
		sw.HIDE = Obj("WALL"); sw.UNHIDE = Shown("WAY");
		// Lets Start run on the switch before the first contact.
		UnityHost.Step();
		// One frame of contact with no key held only shows the prompt.
		Stay(sw, Body, 1);
		Assert.True(Showing(PromptOf(sw)));
		StayHolding(sw, 40);
		Assert.False(Showing(PromptOf(sw)));
		// Forty frames with E held must play the switch sound exactly once, not once per frame.
		Assert.Equal(1, sw.GetComponent<AudioSource>().played.Count(c => c.name == "metal_swich1"));
		Assert.Equal("CRANE READY.", sw.uitext.text);
		Assert.Equal(1, PlayerPrefs.GetInt("ACH_FIRST_SWITCH"));
		Assert.True(sw.UNHIDE.activeSelf && !sw.HIDE.activeSelf);
		UnityHost.Run(5);
		// Precision 0: after five seconds the door only needs to round to y -2.
		Assert.Equal(-2, door.transform.position.y, 0);
		Assert.True(Played(door.transform.GetChild(0).GetComponent<AudioSource>(), "lift_doors"));
		// Sends the exit message straight to the switch, with no frame step in between, and
		// expects the prompt to be hidden.
		sw.SendMessage("OnTriggerExit", Body);
		Assert.False(Showing(PromptOf(sw)));
	}

	[Fact]
	public void Lift_calls_crane_and_next_level_switches()
	{
		Start();
		var lift = Add<LIFTAS>("LIFT", new Vector3(0, 0, 5));
		var call = Add<OPENDOORS>("CALL_LIFT", new Vector3(1, 1, 0));
		// The floor the call asks for. The lift must end at y 3 after two seconds and clear
		// LIFTAS.on_call.
		call.require_floor_change = 3;
		UnityHost.Step();
		StayHolding(call, 40);
		Assert.True(LIFTAS.on_call);
		UnityHost.Run(2);
		Assert.Equal(3, lift.transform.position.y);
		Assert.False(LIFTAS.on_call);

		// The recall switch is a child of the lift, so using it must make the lift the parent of
		// the test object and bring the lift back to y 0.
		var recall = Add<OPENDOORS>("RECALL_LIFT", new Vector3(0, 1, 5), lift.transform);
		recall.require_floor_change = 0;
		UnityHost.Step();
		StayHolding(recall, 40);
		Assert.Equal(lift.transform, pc.transform.parent);
		UnityHost.Run(2);
		Assert.Equal(0, lift.transform.position.y);

		// Unparented so the test object no longer moves with the lift.
		pc.transform.parent = null;
		var crane = Add<pakelejas>("CRANE");
		// Starts false so the switch has to set it to true.
		crane.lulkaY = false;
		crane.lulka = Obj("CRADLE", new Vector3(0, 5, 0)).transform;
		crane.lulka_up = Obj("UP", new Vector3(0, 5, 0)).transform;
		crane.lulka_dwn = Obj("DOWN", new Vector3(0, 5, 0)).transform;
		crane.lulkaaudio = crane.lulka.gameObject.AddComponent<AudioSource>();
		var car = crane.gameObject.AddComponent<LULKA>();
		car.bugelis_scrpt = Add<BUGELIS>("DRIVE");
		var craneSwitch = Add<OPENDOORS>("CRANE_SWITCH", new Vector3(1, 1, 0), Obj("PLATFORM").transform);
		craneSwitch.kranas = crane;
		craneSwitch.kranas_dwn = true;
		craneSwitch.GoToNextLvl = true;
		UnityHost.Step();
		StayHolding(craneSwitch, 40);
		Assert.True(crane.lulkaY && car.bugelis_scrpt.start);
		// SceneManager.Finish runs at the end of each Step, so a load asked for in one of these
		// frames is complete when the name is read.
		UnityHost.Frames(3);
		Assert.Equal("scene3", Application.loadedLevelName);
	}

	/// <summary>
	/// Any lines passed go into main_dialogue. In scene10 the terminal shows the scene's own first
	/// line, while in scene3 it shows the first passed line.
	/// </summary>
	DIALOGUE Terminal(params string[] inspectorLines)
	{
		var t = Add<DIALOGUE>("TERMINAL", new Vector3(1, 1, 0));
		t.text = Add<Text>("MONITOR");
		t.main_dialogue.AddRange(inspectorLines);
		t.HIDE = Obj("DOOR"); t.UNHIDE = Shown("OPEN");
		// Stepped once so Start has written the first text before the test reads it.
		UnityHost.Step();
		return t;
	}

	[Fact]
	public void Terminal_types_replies_then_loses_the_signal()
	{
		Start("scene10");
		var t = Terminal();
		Assert.Equal("Hello,", t.text.text);
		StayHolding(t, 40);
		// The reply is typed one letter at a time: "H" after 40 held frames, "Hi" after 10 more.
		Assert.Equal("H", t.text.text);
		StayHolding(t, 10);
		Assert.Equal("Hi", t.text.text);
		Assert.True(Played(t.GetComponent<AudioSource>(), "message_out"));
		// 5.1 s covers the wait for the answer, which must end with the scene10_0 sound.
		UnityHost.Run(5.1f);
		Assert.Equal("How did you manage to get here?", t.text.text);
		Assert.True(Played(t.GetComponent<AudioSource>(), "scene10_0"));
		// Three more rounds of 200 held frames followed by 5.1 s of waiting must run the dialogue
		// to its end.
		for (int i = 0; i < 3; i++) { StayHolding(t, 200); UnityHost.Run(5.1f); }
		Assert.Equal("The signal is lost.", t.text.text);
		Assert.Equal(Color.red, t.text.color);
		Assert.True(t.UNHIDE.activeSelf && !t.HIDE.activeSelf);
		Stay(t, Body, 1);
		// After the end, a new contact finds the prompt disabled.
		Assert.True(PromptOf(t).disabled);
	}

	[Fact]
	public void Terminal_language_and_scene_without_its_own_lines()
	{
		// Set before the level loads. With lang 1 the first line differs from the one above.
		PlayerPrefs.SetInt("lang", 1);
		Start("scene10");
		Assert.Equal("Здравствуйте,", Terminal().text.text);
		// Removed so that the terminal made for scene3 is the only object named TERMINAL.
		UnityEngine.Object.Destroy(GameObject.Find("TERMINAL"));
		Level("scene3");
		Assert.Equal("first", Terminal("first", "second").text.text);
	}

	[Fact]
	public void Grab_pulls_the_object_into_the_hand()
	{
		Start();
		var box = Obj("CRATE", new Vector3(0, 1, 1));
		box.AddComponent<Rigidbody>();
		var handle = Add<HAND>("HANDLE", new Vector3(0.5f, 1, 1), box.transform);
		UnityHost.Step();
		StayHolding(handle, 5);
		// Five held frames are enough for the crate's settup_rigids to report a DRAG of 10, but
		// not to bring the handle to the hand.
		Assert.Equal(10, box.GetComponent<settup_rigids>().DRAG);
		Assert.NotEqual(pc.right_hand.position, handle.transform.position);
		StayHolding(handle, 30);
		// After 35 held frames in all, the handle sits exactly at the hand position.
		Assert.Equal(pc.right_hand.position, handle.transform.position);
		handle.SendMessage("OnTriggerExit", Body);
		Assert.False(Showing(PromptOf(handle)));
	}

	[Fact]
	public void Helmet_suit_up_at_curve_markers()
	{
		Start();
		// Hidden first, so that seeing it active later proves the last stage ran.
		pc.HELM.SetActive(false);
		var zoneObj = Obj("HELMET_ZONE", new Vector3(0, 0, 2));
		Obj("PROMPT_SPOT", new Vector3(0, 1, 2), zoneObj.transform);
		var zone = zoneObj.AddComponent<GetHelm>();
		// Read before any field is set. This prompt expects Fire1 rather than the usual E.
		Assert.Equal("Fire1", PromptOf(zone).key);
		zone.HIDE1 = Obj("H1"); zone.UNHIDE1 = Shown("U1"); zone.HIDE2 = Obj("H2"); zone.UNHIDE2 = Shown("U2");
		var doors = Obj("LIFT_DOORS");
		Obj("LEFT", Vector3.zero, doors.transform); Obj("RIGHT", Vector3.zero, doors.transform);
		zone.liftdoorScript = doors.AddComponent<LIFT_DOOR>();
		// Disabled so that enabling it proves the first stage ran.
		zone.liftdoorScript.enabled = false;
		zone.HELM = Obj("HELMET_PROP").transform;
		var music = Add<AudioSource>("MUSIC");
		music.loop = true;
		music.clip = Clip(60);
		music.Play();
		zone.musicsrcipt = music.gameObject.AddComponent<fear_sound>();
		UnityHost.Step();
		Assert.Equal(1, Anim.GetLayerWeight(1));
		// One frame with Mouse0 starts the animation, disables the prompt and snaps the test
		// object to the zone's position.
		Stay(zone, Body, 1, KeyCode.Mouse0);
		Assert.True(Anim.GetBool("hit_scafander") && PromptOf(zone).disabled);
		Assert.Equal(zone.transform.position, pc.transform.position);
		// Each curve value stands for a stage. At 0.1 the first pair of objects swaps and the door
		// script is enabled; at 0.2 the helmet prop is in the hand; at 0.3 the helmet is on, the
		// music is muted and the zone is destroyed.
		Anim.SetFloat("hit_scafander_curve", 0.1f);
		Stay(zone, Body, 1);
		Assert.True(zone.UNHIDE1.activeSelf && !zone.HIDE1.activeSelf && zone.liftdoorScript.enabled);
		Anim.SetFloat("hit_scafander_curve", 0.2f);
		Stay(zone, Body, 1);
		Assert.Equal(pc.right_hand.position, zone.HELM.position);
		Anim.SetFloat("hit_scafander_curve", 0.3f);
		Stay(zone, Body, 1);
		Assert.True(pc.HELM.activeSelf && zone.musicsrcipt.MUTE && zone == null);
		Assert.True(Played(pc.GetComponent<AudioSource>(), "air_sound"));
	}

	[Fact]
	public void Access_prop_is_taken_then_swaps_objects()
	{
		Start();
		var prop = Add<SpecialAccess>("KEYCARD", new Vector3(0, 1, 1));
		prop.gameObject.AddComponent<BoxCollider>();
		prop.gameObject.AddComponent<Rigidbody>();
		prop.UNHIDE = Shown("OPEN"); prop.HIDE = Obj("SHUT");
		UnityHost.Step();
		StayHolding(prop, 40);
		Assert.Equal(pc.right_hand, prop.transform.parent);
		// The exact local offset the prop takes inside the hand.
		Assert.Equal(new Vector3(-0.16f, 0.056f, 0.133f), prop.transform.localPosition);
		Assert.True(Anim.GetBool("hand") && prop.GetComponent<Rigidbody>() == null);
		// After 3.1 s the hand boolean is off. Half a second later the prop is gone and its
		// objects are swapped.
		UnityHost.Run(3.1f);
		Assert.False(Anim.GetBool("hand"));
		UnityHost.Run(0.5f);
		Assert.True(prop == null && prop.UNHIDE.activeSelf && !prop.HIDE.activeSelf);
	}

	/// <summary>
	/// The tag is "batery", spelled as the script expects. R and L stand 0.3 to either side, half a
	/// unit up and half a unit behind; LOOK stands 0.3 above. The battery is stepped once so its
	/// Start runs.
	/// </summary>
	moving_object Battery(Vector3 at)
	{
		var go = Obj("BATTERY", at);
		go.tag = "batery";
		go.AddComponent<BoxCollider>().isTrigger = true;
		Obj("R", at + new Vector3(0.3f, 0.5f, -0.5f), go.transform); Obj("L", at + new Vector3(-0.3f, 0.5f, -0.5f), go.transform);
		Obj("LOOK", at + new Vector3(0, 0.3f, 0), go.transform);
		var b = go.AddComponent<moving_object>();
		UnityHost.Step();
		return b;
	}

	[Fact]
	public void Battery_is_pushed_and_plugs_into_its_socket()
	{
		Start("scene9a_remastered");
		var battery = Battery(new Vector3(0, 0, 1));
		battery.UNHIDE = Shown("GATE_OPEN");
		// Chooses the entry of QUEST_CALLS.tunnel_klapanai that plugging in must set, here index
		// 1.
		battery.klapanai = 1;
		battery.SendMessage("OnTriggerEnter", Body);
		Assert.True(Showing(PromptOf(battery)));
		StayHolding(battery, 1);
		Assert.True(battery.start && Anim.GetBool("push") && pc.handle == battery);
		// The test object moves two units in x, and 20 frames of contact must pull the battery to
		// between 1.8 and 2.1.
		pc.transform.position = new Vector3(2, 0, 1);
		Stay(battery, Body, 20);
		Assert.InRange(battery.transform.position.x, 1.8f, 2.1f);
		// A trigger box placed under the battery's new spot. The next contact must take it as the
		// socket and disable the prompt.
		var socket = Box("LIZDAS", new Vector3(2, 0.1f, 1), new Vector3(1, 0.2f, 1), true);
		Stay(battery, Body, 1);
		Assert.Equal(socket.transform, battery.lizdas);
		Assert.True(PromptOf(battery).disabled);
		UnityHost.Run(5);
		Assert.True(QUEST_CALLS.tunnel_klapanai[1] && !battery.UNHIDE.activeSelf);
		Assert.True(Played(battery.GetComponent<AudioSource>(), "PLUG_BATERY"));
		// With entry 0 also set, a second battery that already has the socket must turn the shared
		// UNHIDE object back on.
		QUEST_CALLS.tunnel_klapanai[0] = true;
		var second = Battery(new Vector3(5, 0, 1));
		second.UNHIDE = battery.UNHIDE;
		second.lizdas = socket.transform;
		UnityHost.Run(5);
		Assert.True(battery.UNHIDE.activeSelf);
	}

	[Fact]
	public void Battery_falls_without_a_floor_and_a_magnet_floor_holds_it()
	{
		Start();
		pc.transform.position = new Vector3(10, 0, 10);
		var battery = Battery(new Vector3(0, 2, 1));
		// Six ray origins, all at y 2.5 above the battery and parented to it.
		var rays = Enumerable.Range(0, 6).Select(i => Obj("RAY" + i, new Vector3(0, 2.5f, 1), battery.transform).transform).ToArray();
		(battery._RAY, battery._RAY1, battery._RAY2, battery._RAY3, battery._RAY4, battery._RAY5) = (rays[0], rays[1], rays[2], rays[3], rays[4], rays[5]);
		battery._FALL = true;
		UnityHost.Run(2);
		// With no floor below, the battery drops from y 2 to about 1.4 in two seconds, rounded to
		// one decimal.
		Assert.Equal(1.4f, battery.transform.position.y, 1);
		var tile = Add<magnet_floor>("MAGNET_TILE", new Vector3(0.5f, 0, 1.5f));
		battery.transform.eulerAngles = new Vector3(0, 45, 0);
		tile.SendMessage("OnTriggerEnter", battery.GetComponent<Collider>());
		// Entering the tile sets the battery's _floor to 5.5. Within 1.1 s its 45 degree turn
		// about y must return to 0.
		Assert.Equal(5.5f, battery._floor);
		UnityHost.Run(1.1f);
		Assert.Equal(0, battery.transform.eulerAngles.y, 1);
		// Two Magnet-tagged boxes set in front of and behind the battery.
		Box("RAIL_FRONT", new Vector3(0, 5, 2.2f), new Vector3(4, 10, 0.4f), false, "Magnet");
		Box("RAIL_BACK", new Vector3(0, 5, -0.2f), new Vector3(4, 10, 0.4f), false, "Magnet");
		var slots = Obj("SLOTS");
		Obj("FAR", new Vector3(9, 0, 9), slots.transform); Obj("NEAR", new Vector3(1, 0, 1), slots.transform);
		slots.AddComponent<Arrange_floors>();
		UnityHost.Run(2);
		// NEAR must come first in Arrange_floors.positions although FAR is the first child. The
		// battery then moves to x 1, y 7.5.
		Assert.Equal("NEAR", Arrange_floors.positions[0].name);
		Assert.Equal(1, battery.transform.position.x, 1);
		Assert.Equal(7.5f, battery.transform.position.y, 1);
	}

	(lulka_handle, LULKA) Crank()
	{
		// The car is a child of a BUGELIS named TROLLEY, and its bugelis_scrpt is taken from that
		// parent. The crank handle has R and L grips 0.2 to either side, and two look points stand
		// at z 3 in front of it.
		var car = Add<LULKA>("CAR", new Vector3(0, 0, 0), Add<BUGELIS>("TROLLEY").transform);
		car.bugelis_scrpt = car.transform.parent.GetComponent<BUGELIS>();
		var handle = Obj("CRANK", new Vector3(0, 1, 0.5f), car.transform);
		Obj("R", new Vector3(0.2f, 1, 0.5f), handle.transform); Obj("L", new Vector3(-0.2f, 1, 0.5f), handle.transform);
		var crank = handle.AddComponent<lulka_handle>();
		crank.lulkaskript = car;
		crank.raycast_looker = Obj("EYE1", new Vector3(0, 1, 3), car.transform).transform;
		crank.raycast_looker1 = Obj("EYE2", new Vector3(1, 1, 3), car.transform).transform;
		UnityHost.Step();
		return (crank, car);
	}

	[Fact]
	public void Crank_drives_the_car_until_blocked_and_unloads_cargo()
	{
		Start();
		var (crank, car) = Crank();
		var cargo = Battery(new Vector3(0, 0, -1));
		cargo.transform.parent = car.transform;
		crank.krovinys = cargo.transform;
		crank.cargoPos = Obj("HOLD", new Vector3(0, 0.5f, -1), car.transform).transform;
		crank.cargoExitPos = Obj("DOCK", new Vector3(0, 0, -6)).transform;
		UnityHost.Step();
		// Once the cargo rides in the car, its moving_object must be disabled.
		Assert.False(cargo.enabled);
		StayHolding(crank, 1);
		Assert.True(crank.start && Anim.GetBool("tempia"));
		Stay(crank, Body, 25);
		// The callback sends OnTriggerStay with Body, so the crank gets contact while W is held.
		Hold(30, KeyCode.W, () => crank.SendMessage("OnTriggerStay", Body));
		Assert.True(car.bugelis_scrpt.start && Played(crank.GetComponent<AudioSource>(), "bugelis_loop"));
		Assert.True(car.transform.position.z > 0.2f);
		Assert.Equal(crank.cargoPos.position, cargo.transform.position);
		// A box four units ahead of the car and one up. Two more frames with W held must stop the
		// drive.
		Box("BUFFER", car.transform.position + new Vector3(0, 1, 4), Vector3.one);
		Hold(2, KeyCode.W, () => crank.SendMessage("OnTriggerStay", Body));
		Assert.False(car.bugelis_scrpt.start);
		crank.SendMessage("OnTriggerExit", Body);
		// Leaving the crank starts the unload and clears tempia. After 2.1 s the cargo is
		// re-enabled, released and at the DOCK's z of -6.
		Assert.True(crank._cargoExit && !Anim.GetBool("tempia"));
		UnityHost.Run(2.1f);
		Assert.True(cargo.enabled && crank.krovinys == null);
		Assert.Equal(-6, cargo._Z);
	}

	[Fact]
	public void Cradle_moves_between_its_points_with_sounds()
	{
		Start();
		var crane = Add<pakelejas>("CRANE");
		crane.lulka = Obj("CRADLE").transform;
		crane.lulka_up = Obj("UP", new Vector3(0, 4, 0)).transform;
		crane.lulka_dwn = Obj("DOWN").transform;
		crane.lulkaaudio = crane.lulka.gameObject.AddComponent<AudioSource>();
		crane.lulkaaudio.clip = Clip(5);
		// After eight seconds the cradle must have risen to UP at y 4, with its sound stopped.
		UnityHost.Run(8);
		Assert.Equal(4, crane.lulka.position.y, 1);
		Assert.False(crane.lulkaaudio.isPlaying);
		// Clearing lulkaY must start the cradle's sound on the very next frame.
		crane.lulkaY = false;
		UnityHost.Step();
		Assert.True(crane.lulkaaudio.isPlaying);
		// Moving the crane plays electric_motor, and the sound must stop within 0.2 s once the
		// crane is still.
		crane.transform.position = new Vector3(1, 0, 0);
		UnityHost.Step();
		Assert.True(Played(crane.GetComponent<AudioSource>(), "electric_motor"));
		UnityHost.Run(0.2f);
		Assert.False(crane.GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void Crane_seat_picks_up_drops_and_exits()
	{
		Start();
		var drive = Add<BUGELIS>("RAIL_DRIVE", new Vector3(0, 0, 0));
		var seat = Add<pakelejas_valdomas>("CRANE", new Vector3(0, 6, 0), drive.transform);
		seat.gameObject.AddComponent<LULKA>().bugelis_scrpt = drive;
		seat.kranas = Obj("HOIST", new Vector3(0, 6, 0), seat.transform).transform;
		seat.kablys = Obj("HOOK", new Vector3(0, 5.5f, 0), seat.kranas).transform;
		seat.up_dwn = -2;
		seat.sit = Obj("SEAT", new Vector3(-3, 1, 0), seat.transform).transform;
		// Two separate clones of the NOTIFICATION prefab, one for the seat prompt and one for the
		// interact prompt.
		seat.notification = UnityEngine.Object.Instantiate(Resources.Load("NOTIFICATION") as GameObject).GetComponent<NotificationController>();
		seat.notification_interact = UnityEngine.Object.Instantiate(Resources.Load("NOTIFICATION") as GameObject).GetComponent<NotificationController>();
		var crate = Box("CRATE", new Vector3(0, 0.5f, 0), Vector3.one, false, "Magnet");
		// Parented to the seat. After 3.2 s the test object must be seated at the seat's position
		// with lifting_lrp at 1.
		pc.transform.parent = seat.sit;
		UnityHost.Run(3.2f);
		Assert.Equal(1, seat.lifting_lrp);
		Assert.True(Anim.GetBool("sit"));
		Assert.Equal(seat.sit.position, pc.transform.position);
		Assert.True(Showing(seat.notification_interact));
		Hold(1, KeyCode.E);
		// E must take the Magnet-tagged crate below the hook as cargo. Seven seconds later the
		// crate must be at the hook.
		Assert.Equal(crate.transform, seat.cargo);
		UnityHost.Run(7);
		Assert.Equal(seat.kablys.position, crate.transform.position);
		Hold(20, KeyCode.W);
		Assert.True(drive.transform.position.z > 0.1f && !seat.GetComponent<LULKA>().reverse);
		crate.transform.parent = null;
		// A drop-tagged box under the drive's current z. E must release the crate with a Rigidbody
		// and clear the cargo.
		Box("DROP_SLOT", new Vector3(0, 0, drive.transform.position.z), new Vector3(2, 0.2f, 2), false, "drop");
		UnityHost.Step();
		Hold(1, KeyCode.E);
		Assert.NotNull(crate.GetComponent<Rigidbody>());
		Assert.Null(seat.cargo);
		// Destroy only queues the objects; World.EndFrame in the Step below removes them before
		// the exit pad is used.
		UnityEngine.Object.Destroy(crate.gameObject);
		UnityEngine.Object.Destroy(GameObject.Find("DROP_SLOT"));
		var pad = Box("EXIT_PAD", new Vector3(0, 0, drive.transform.position.z), new Vector3(2, 0.2f, 2), false, "exit");
		// PCmat is loaded through Resources and shared with the pad's renderer.
		Add<MeshRenderer>("PAD_LIGHT", pad.transform.position, pad.transform).sharedMaterial = Resources.Load("PCmat") as Material;
		UnityHost.Step();
		Hold(1, KeyCode.E);
		UnityHost.Run(3.2f);
		Assert.Null(pc.transform.parent);
		Assert.False(Anim.GetBool("sit"));
	}

	Transform Lever(Transform stand)
	{
		// The lever stands one unit above its stand. Its R and L grips are 0.1 to either side and
		// half a unit higher.
		var lever = Obj("LEVER", stand.position + Vector3.up, stand).transform;
		Obj("R", lever.position + new Vector3(0.1f, 0.5f, 0), lever); Obj("L", lever.position + new Vector3(-0.1f, 0.5f, 0), lever);
		return lever;
	}

	[Fact]
	public void Lever_pulled_to_25_degrees_unlocks_once()
	{
		Start("scene5a");
		var lever = Lever(Obj("STAND", new Vector3(0, 0, 1)).transform).gameObject.AddComponent<richagas>();
		lever.HIDE = Obj("BARRIER"); lever.UNHIDE = Shown("PASSAGE");
		// Chooses the QUEST_CALLS.tunnel_klapanai entry to set, here index 1.
		lever.klapan_nr = 1;
		// The cargo hangs from HOOK. One frame after the unlock it must be unparented and have a
		// Rigidbody.
		lever.cargo_script = Add<moving_object_krovinys>("HANGING_CARGO", Vector3.zero, Obj("HOOK").transform);
		UnityHost.Step();
		// 120 frames with E held must pull the lever past 24 degrees about x.
		StayHolding(lever, 120);
		Assert.True(lever.transform.localEulerAngles.x > 24);
		Assert.True(lever.UNHIDE.activeSelf && !lever.HIDE.activeSelf && QUEST_CALLS.tunnel_klapanai[1]);
		Assert.True(Anim.GetBool("pasilenkes") && Played(lever.GetComponent<AudioSource>(), "richagas1"));
		UnityHost.Step();
		Assert.True(lever.cargo_script.transform.parent == null && lever.cargo_script.GetComponent<Rigidbody>() != null);
		// Eighty frames without the key let the lever fall back under one degree, with the prompt
		// disabled, so it unlocks only once.
		Stay(lever, Body, 80);
		Assert.True(lever.transform.localEulerAngles.x < 1 && PromptOf(lever).disabled && !Anim.GetBool("pasilenkes"));
	}

	sklende Valve(int count)
	{
		var stand = Obj("STAND", new Vector3(0, 0, 1));
		var wheel = Obj("WHEEL", new Vector3(0, 1, 1), stand.transform);
		// Makes count + 2 grips every 30 degrees, turning clockwise from the top of a circle of
		// radius 0.5. For count 2, they sit at 90, 60, 30 and 0 degrees: (0, 0.5), (0.25, 0.43),
		// (0.43, 0.25) and (0.5, 0) from the wheel.
		for (int i = 0; i < count + 2; i++)
		{
			float a = (90 - 30 * i) * Mathf.Deg2Rad;
			Obj("GRIP" + i, wheel.transform.position + new Vector3((float)System.Math.Cos(a), (float)System.Math.Sin(a), 0) * 0.5f, wheel.transform);
		}
		var v = wheel.AddComponent<sklende>();
		v.RotationCount = count;
		v.HIDE = Obj("PIPE_SHUT"); v.UNHIDE = Shown("PIPE_OPEN");
		UnityHost.Step();
		return v;
	}

	[Fact]
	public void Valve_counts_its_turns_and_finishes()
	{
		Start("scene3c");
		var valve = Valve(2);
		valve.klapan_nr = 0;
		// Up to 40 rounds of 60 held frames, stopping as soon as the open pipe shows.
		for (int i = 0; i < 40 && !valve.UNHIDE.activeSelf; i++) StayHolding(valve, 60);
		Assert.True(valve.UNHIDE.activeSelf && !valve.HIDE.activeSelf && !valve.start);
		Assert.True(QUEST_CALLS.tunnel_klapanai[0] && PromptOf(valve).disabled);
		Assert.True(Played(valve.GetComponent<AudioSource>(), "refresh_metal"));
		// Holding E again must not restart a finished valve.
		StayHolding(valve, 5);
		Assert.False(valve.start);
	}

	[Fact]
	public void Looping_valve_keeps_turning_outside_the_valve_scenes()
	{
		Start();
		var valve = Valve(2);
		valve.LOOP = true;
		// Twenty rounds of 60 held frames in the default level leave a looping valve still turning
		// and flag 0 unset.
		for (int i = 0; i < 20; i++) StayHolding(valve, 60);
		Assert.True(valve.start && !valve.UNHIDE.activeSelf);
		Assert.False(QUEST_CALLS.tunnel_klapanai[0]);
		// A trigger box named EXIT_SKLENDE must stop the valve and clear LOOP.
		valve.SendMessage("OnTriggerEnter", Box("EXIT_SKLENDE", Vector3.zero, Vector3.one, true));
		Assert.False(valve.start || valve.LOOP);
	}

	[Fact]
	public void Trolley_lever_and_its_prompt()
	{
		Start();
		var drive = Add<BUGELIS>("TROLLEY");
		var lever = Add<traukiamas_bugelis>("PULL_LEVER", new Vector3(0, 0, 1), drive.transform);
		lever.standing_pos = Obj("SPOT", new Vector3(0, 0, 0.5f)).transform;
		UnityHost.Step();
		var prompt = PromptOf(lever);
		// The lever's prompt must use a trigger sphere with a radius of 30.
		Assert.Equal(30, prompt.GetComponent<SphereCollider>().radius);
		var exit = Box("EXIT", Vector3.zero, Vector3.one, true);
		// Entering and leaving the EXIT box in the same frame as the first press must leave
		// traukia unset.
		StayHolding(lever, 1);
		lever.SendMessage("OnTriggerStay", exit);
		lever.SendMessage("OnTriggerExit", exit);
		Stay(lever, Body, 1);
		Assert.False(Anim.GetBool("traukia"));
		// The prompt also answers its own trigger: it shows in the Normal type and hides again.
		prompt.SendMessage("OnTriggerEnter", Body);
		Assert.True(Showing(prompt) && prompt.type == NotificationType.Normal);
		prompt.SendMessage("OnTriggerExit", Body);
		Assert.False(Showing(prompt));
		Stay(lever, Body, 1);
		Assert.True(Showing(prompt));
		StayHolding(lever, 1);
		// One frame and then 30 held frames start the pull. The drive runs, movement stays
		// allowed, the loop sound plays, and the test object is placed at the SPOT's z of 0.5.
		StayHolding(lever, 30);
		Assert.False(Showing(prompt));
		Assert.True(drive.start && pc.allow_move && Anim.GetBool("traukia"));
		Assert.True(lever.GetComponent<AudioSource>().isPlaying && lever.GetComponent<AudioSource>().clip.name == "bugelis_loop");
		Assert.Equal(0.5f, pc.transform.position.z, 1);
		// A contact without the key stops the drive, blocks movement and freezes the animator's
		// speed.
		lever.SendMessage("OnTriggerStay", Body);
		Assert.True(Showing(prompt) && !drive.start && !pc.allow_move && Anim.speed == 0);
		// Staying in the EXIT box ends the pull and disables the prompt, and the prompt's own
		// trigger then shows nothing.
		lever.SendMessage("OnTriggerStay", exit);
		Assert.True(prompt.disabled && !Anim.GetBool("traukia") && pc.allow_move);
		prompt.SendMessage("OnTriggerEnter", Body);
		Assert.False(Showing(prompt));
		// After leaving EXIT, the prompt returns in the Pulse type.
		lever.SendMessage("OnTriggerExit", exit);
		Stay(lever, Body, 1);
		Assert.True(Showing(prompt) && prompt.type == NotificationType.Pulse);
	}

	[Fact]
	public void Climbing_grips_move_the_player_grip_by_grip()
	{
		Start();
		var grips = Add<jump_to_object>("GRIPS", new Vector3(0, 3, 2));
		Obj("G0", new Vector3(0, 3, 2), grips.transform); Obj("G1", new Vector3(1, 3, 2), grips.transform);
		UnityHost.Step();
		grips.SendMessage("OnTriggerEnter", Body);
		UnityHost.Step();
		Assert.True(Anim.GetBool("crought_b") && Showing(PromptOf(grips)));
		var start = pc.transform.position;
		// At a footsteps value of 0.05, the test object must be exactly halfway along its Lerp
		// toward the target point.
		Anim.SetFloat("footsteps", 0.05f);
		UnityHost.Step();
		Assert.Equal(Vector3.Lerp(start, grips.transform.GetChild(0).GetChild(0).position, 0.5f), pc.transform.position);
		// At 0.1 one step is complete and the counter reads 1. Dropping back to 0 and returning to
		// 0.1 ends the climb and clears crought_b.
		Anim.SetFloat("footsteps", 0.1f);
		UnityHost.Step();
		Assert.Equal(1, grips.counter);
		Anim.SetFloat("footsteps", 0);
		UnityHost.Step();
		Anim.SetFloat("footsteps", 0.1f);
		UnityHost.Step();
		Assert.Null(grips.pc);
		Assert.False(Anim.GetBool("crought_b"));
		// Setting DEATH must destroy the grips on the next frame.
		pc.DEATH = true;
		UnityHost.Step();
		Assert.True(grips == null);
	}

	[Fact]
	public void Hide_zone_and_interference_zone()
	{
		// Set before the level loads. The warning and interference texts below are the ones read
		// with lang 2.
		PlayerPrefs.SetInt("lang", 2);
		Start();
		var hider = Add<HIDER>("HIDE_ZONE");
		hider.HIDE = Obj("ROOF"); hider.UNHIDE = Shown("CUTAWAY");
		hider.SendMessage("OnTriggerEnter", Body);
		Assert.True(!hider.HIDE.activeSelf && hider.UNHIDE.activeSelf);
		// With exit false, the exit message leaves the roof hidden. With exit true, the exit
		// message restores both objects.
		hider.exit = false;
		hider.SendMessage("OnTriggerExit", Body);
		Assert.False(hider.HIDE.activeSelf);
		hider.exit = true;
		hider.SendMessage("OnTriggerExit", Body);
		Assert.True(hider.HIDE.activeSelf && !hider.UNHIDE.activeSelf);

		var zone = Add<NoPC_LIGHT>("DARK_ZONE");
		zone.lookPC = Add<IK_looker>("CAMERA_HEAD", new Vector3(0, 3, 5));
		zone.interference_category = 2;
		// Before the zone is entered, the emission color's red part must be above 0.9. Inside the
		// zone it must fade below 0.01 within a second.
		UnityHost.Run(1);
		Assert.True(PC.mymaterial.GetColor("_EmissionColor").r > 0.9f);
		zone.SendMessage("OnTriggerEnter", Body);
		Assert.True(screen_UI.show_interference && !PC.myLight.gameObject.activeSelf);
		Assert.Equal("priešas netoli", screen_UI.interferenceTXT);
		Assert.Equal(pc.transform, zone.lookPC.target);
		UnityHost.Run(1);
		Assert.True(PC.mymaterial.GetColor("_EmissionColor").r < 0.01f);
		zone.SendMessage("OnTriggerExit", Body);
		Assert.True(!screen_UI.show_interference && PC.myLight.gameObject.activeSelf);
		// With Warning set, entering shows the warning text instead and keeps the light on.
		zone.Warning = true;
		zone.SendMessage("OnTriggerEnter", Body);
		Assert.True(screen_UI.show_warning && PC.myLight.gameObject.activeSelf);
		Assert.Equal("Adomas nenori eiti tolyn be apšvietimo!", screen_UI.warningTXT);
	}

	[Fact]
	public void Lights_fade_on_along_their_curve()
	{
		Start();
		var room = Add<lights_ON>("ROOM_LIGHTS");
		// A straight line from 0 at time 0 to 1 at time 1.
		room.LightCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		var lamp = Add<Light>("LAMP", Vector3.zero, room.transform);
		lamp.intensity = 2;
		var sun = Add<Light>("SUN", Vector3.zero, room.transform);
		sun.type = LightType.Directional;
		var glow = Add<MeshRenderer>("GLOW", Vector3.zero, room.transform);
		glow.sharedMaterial = Resources.Load("PCmat") as Material;
		glow.gameObject.tag = "ilum";
		var sw = Add<OPENDOORS>("SWITCH", new Vector3(1, 1, 0));
		sw.lights_on_script = room;
		UnityHost.Step();
		// Start sets the point lamp to 0 but leaves the directional SUN at 1.
		Assert.Equal(0, lamp.intensity);
		Assert.Equal(1, sun.intensity);
		// Taps the switch one frame at a time, up to 60 frames, until the room is active.
		for (int i = 0; i < 60 && !room.active; i++) StayHolding(sw, 1);
		// The lamp heads for its intensity of 2: it reads 0.2 to 1 after 0.3 s and 1.6 to 2 after
		// 1.3 s, while the ilum-tagged glow's emission climbs past 0.7.
		UnityHost.Run(0.3f);
		Assert.InRange(lamp.intensity, 0.2f, 1);
		UnityHost.Run(1);
		Assert.InRange(lamp.intensity, 1.6f, 2);
		Assert.True(glow.material.GetColor("_EmissionColor").r > 0.7f);
		// Switching off drops the lamp to 0 at once, with no fade.
		room.Lights_ON(false);
		Assert.Equal(0, lamp.intensity);
	}
}
