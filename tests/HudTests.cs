/*
 * Checks the screen_UI script from outside: each test sets its static flags or presses keys,
 * advances the player loop with UnityHost, then reads the texts, colors and positions of named UI
 * objects and the sounds and PlayerPrefs left behind. Hud and Part search the live world on every
 * call, so they find clones made during the test. A missing name makes them throw before any
 * assertion is reached. Timing follows UnityHost.Run: at the default 1/60 s per frame it steps 60
 * frames per second of game time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class HudTests : World
{
	static screen_UI Hud() => Object.FindObjectOfType<screen_UI>();
	static T Part<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

	[Fact]
	public void Hud_shows_ammo_banners_eye_blood_and_hints()
	{
		Level();
		var pc = Player();
		UnityHost.Step();
		GUN._myTransform = pc.right_hand;
		GUN.bullets = 3;
		screen_UI.show_interference = true;
		screen_UI.interferenceTXT = "noise";
		screen_UI.spotted = 2;
		PC.injury_PC = 2.5f;
		screen_UI.arrow_right = true;
		// Run keeps stepping while the summed time stays below 1.4999, which gives 90 frames of
		// 1/60 s. The 1e-4 margin stops float drift from adding a 91st frame.
		UnityHost.Run(1.5f);
		var bullets = Part<RectTransform>("PISTOL_BULLETS");
		// Only the first 15 children are counted. With bullets set to 3, exactly 3 of them must be
		// active.
		Assert.Equal(3, Enumerable.Range(0, 15).Count(i => bullets.GetChild(i).gameObject.activeSelf));
		Assert.Equal("3", Part<Text>("MAGAZINES").text);
		Assert.Equal("noise ///", Part<Text>("INTERFERENCE").text);
		Assert.True(Part<Image>("PROZIKAS").color.g < 0.01f && Part<Image>("EYE").color.g < 0.01f && Part<Image>("EYE").color.a > 0.99f);
		// The last argument is a precision: both values are rounded to 2 decimals, so an alpha of
		// about 0.145 to 0.155 passes.
		Assert.Equal(0.15f, Part<Image>("BLOOD").color.a, 2);
		Assert.True(Played(Hud().GetComponent<AudioSource>(), "spotted") && Played(Hud().GetComponent<AudioSource>(), "flashlightINTERFERENCE"));
		Hold(1, KeyCode.D);
		Assert.False(screen_UI.arrow_right);
		UnityHost.Run(1.5f);
		Assert.Equal(0, Part<Image>("EYE").color.a, 2);
		Assert.True(Played(Hud().GetComponent<AudioSource>(), "despotted"));

		screen_UI.PIRATE_DETECTION = true;
		UnityHost.Step();
		Assert.StartsWith("Something happened?", GameObject.Find("PIRATE").GetComponent<Text>().text);
	}

	[Fact]
	public void Pause_menu_opens_saves_and_navigates()
	{
		Level("menu");
		// Instantiate clones the SCREEN_UI prefab read through Resources and puts the clone in the
		// world, so the next Step runs its Start.
		var menu = Object.Instantiate(Resources.Load("SCREEN_UI") as GameObject).GetComponent<screen_UI>();
		UnityHost.Step();
		menu.sencivitySlider.value = 0.75f;
		Hold(2, KeyCode.Mouse0);
		UnityHost.Step();
		// The held Mouse0 has to store the slider's 0.75 under the snc key before the level
		// changes.
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("snc"));
		Level();
		var pc = Player();
		UnityHost.Step();
		var hud = Hud();
		Tap(KeyCode.Escape);
		Assert.True(hud.settings && !pc.allow_move && !Screen.lockCursor);
		UnityHost.Run(2);
		// Precision 0 rounds to whole units, so after two seconds the escape panel only needs to
		// be within half a unit of x 0.
		Assert.Equal(0, hud.escape.GetComponent<RectTransform>().anchoredPosition.x, 0);
		Tap(KeyCode.S);
		Assert.Equal(-40, hud.pos_arrow.rectTransform.anchoredPosition.y);
		float volume = hud._slider.value;
		Hold(30, KeyCode.A);
		Assert.True(hud._slider.value < volume - 0.4f);
		// The volume slider must drive AudioListener.volume directly, so the two values are equal
		// right after A is held.
		Assert.Equal(hud._slider.value, AudioListener.volume);
		Tap(KeyCode.W);
		Tap(KeyCode.Return);
		Assert.False(hud._ao);
		Assert.Equal(0, PlayerPrefs.GetInt("ao"));
		Assert.False(HackAndSlashCamera._myTransform.GetComponent<ScreenSpaceAmbientOcclusion>().enabled);
		hud.MB_EFFECT();
		Assert.True(HackAndSlashCamera._myTransform.GetComponent<CameraMotionBlur>().enabled);
		hud.INVERT_MOUSE();
		Assert.Equal(1, HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().INVERT_V);
		hud.sencivitySlider.value = 0.25f;
		UnityHost.Step();
		Assert.Equal(100, HackAndSlashCamera._myTransform.GetComponent<HackAndSlashCamera>().xSpeed);
		Tap(KeyCode.Escape);
		Assert.True(pc.allow_move && Screen.lockCursor);
		Assert.Equal(hud._slider.value, PlayerPrefs.GetFloat("vol"));
		Assert.Equal(0.25f, PlayerPrefs.GetFloat("snc"));
	}

	[Fact]
	public void Joystick_mode_and_the_way_back_to_the_menu()
	{
		Level();
		var pc = Player();
		UnityHost.Step();
		Hud().JOYSTICK_ON();
		Assert.Equal(0, pc.c_keyboard);
		Assert.Equal(1, PlayerPrefs.GetInt("invert_mouse"));
		Assert.Equal(TeamUtility.IO.InputType.AnalogAxis, TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Vertical").type);
		Hud().JOYSTICK_ON();
		Assert.Equal(1, pc.c_keyboard);
		Hud().TO_MENU();
		UnityHost.Step();
		Assert.Equal("menu", Application.loadedLevelName);
		Assert.True(pc == null && GameObject.Find("InputManager") == null && HackAndSlashCamera._myTransform == null);
	}

	[Fact]
	public void Fade_out_loads_the_next_level_and_fades_back_in()
	{
		Level();
		var pc = Player();
		UnityHost.Step();
		screen_UI.darken_scr = true;
		UnityHost.Run(1);
		// This is the midpoint of the fade: after one second the alpha rounds to 0.5 at one
		// decimal. The next 1.1 s must finish the fade and load scene3.
		Assert.Equal(0.5f, Part<Image>("BLACKSKREEN").color.a, 1);
		UnityHost.Run(1.1f);
		Assert.Equal("scene3", Application.loadedLevelName);
		Assert.True(pc == null && screen_UI.exposure);
		Player();
		UnityHost.Run(2.1f);
		Assert.False(screen_UI.darken_scr || screen_UI.exposure);
		Assert.Equal(0, Part<Image>("BLACKSKREEN").color.a, 2);

		screen_UI.checkpoint_darken_screen = true;
		UnityHost.Frames(3);
		Assert.Equal(340, Part<Image>("PRELOADER").transform.eulerAngles.z, 1);
		Hold(1, KeyCode.E);
		Assert.False(screen_UI.checkpoint_darken_screen);
	}

	[Fact]
	public void Fade_without_a_player_stays_black()
	{
		Level();
		var hud = Object.Instantiate(Resources.Load("SCREEN_UI") as GameObject).GetComponent<screen_UI>();
		screen_UI.darken_scr = true;
		UnityHost.Run(2.2f);
		Assert.False(hud.enabled);
		// Without a call to Player(), the same flag leaves the level at scene2h after 2.2 s and
		// disables the HUD. With a player it loads scene3 within 2.1 s.
		Assert.Equal("scene2h", Application.loadedLevelName);
	}

	[Fact]
	public void Fps_counter_counts_and_draws_when_set()
	{
		Level();
		var fps = Add<FPSDisplayScript>("FPS");
		UnityHost.Run(1.5f);
		// Run(1.5f) steps 90 frames at 60 per second, so the counter must read between 60 and 62.
		Assert.InRange(fps.lastFPS, 60, 62);
		Assert.Empty(UnityHost.Labels);
		PlayerPrefs.SetInt("fps", 1);
		UnityHost.Step();
		// UnityHost.Step clears the drawn labels just before OnGUI, so Labels holds only this
		// frame's draw and must contain exactly one entry.
		Assert.Equal(fps.lastFPS.ToString(), UnityHost.Labels.Single().text);
	}
}
