/*
 * Exercises a hosted Unity menu: sections of entries moved by keys, stick, pointer and scrolling,
 * saved settings entries, translation, resolution lists, control rebinding and a marker-based
 * selector. The constructor builds a MENU root carrying an Animator and adds an EventSystem. The
 * tests read the Animator's bools to see which section was asked to open. The Section and Item
 * helpers assemble sections and their entries under that root. Each test then steps or runs the
 * host clock and checks section state, PlayerPrefs and InputManager bindings.
 */
using System;
using System.Linq;
using TeamUtility.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MenuTests : World
{
	/// <summary>
	/// Animator on the MENU root; tests read its bools, named after sections or "popup", to see
	/// what the menu asked to show or hide.
	/// </summary>
	readonly Animator cube;
	readonly Transform root;

	public MenuTests()
	{
		UnityHost.LoadScene(0);
		// Selects the keyboard scheme by default, so W and S move the highlight; the stick test
		// switches this preference to 0 before building its section.
		PlayerPrefs.SetInt("c_keyboard", 1);
		root = Obj("MENU").transform;
		cube = root.gameObject.AddComponent<Animator>();
		Add<EventSystem>("EventSystem");
	}

	/// <summary>
	/// Builds a SECTION_ object under the root and gives it optional home entries. Entry i gets
	/// sectionName "next"+i, so submitting entry 1 is expected to raise the "next1" bool.
	/// </summary>
	T Section<T>(string name, int items = 0) where T : SectionBase
	{
		var go = Obj("SECTION_" + name, Vector3.zero, root);
		var s = go.AddComponent<T>();
		s.SectionName = name;
		for (int i = 0; i < items; i++) Item<ItemHome>(s, i).sectionName = "next" + i;
		return s;
	}

	/// <summary>An entry as the menu holds it: its selector first, then what its type reads.</summary>
	static T Item<T>(SectionBase section, int index, Action<GameObject> parts = null, float y = 0) where T : ItemBase
	{
		var go = Obj(typeof(T).Name + index, Vector3.zero, section.transform);
		// The local y places the entry inside its scroll content; the scroll test spaces entries
		// 50 units apart with it.
		go.AddComponent<RectTransform>().localPosition = new Vector3(0, y, 0);
		// SELECTOR is always child 0 and its INNER child is the highlight, started hidden.
		// Anything added through parts therefore begins at child 1, which is why mapper labels are
		// read with GetChild(2).
		var selector = Obj("SELECTOR", Vector3.zero, go.transform);
		Obj("INNER", Vector3.zero, selector.transform).SetActive(false);
		// Runs before the entry component is added, so the Toggle, Scrollbar or dropdown the entry
		// looks for already exists when it starts.
		parts?.Invoke(go);
		var item = go.AddComponent<T>();
		item.index = index;
		// Saved entries start with an empty save name; Settings names only three of its four
		// entries, so the last toggle keeps this default.
		if (item is ItemSaved saved) saved.saveName = "";
		return item;
	}

	static Text Label(Transform parent, string name = "LABEL", string text = "") { var t = Add<Text>(name, Vector3.zero, parent); t.text = text; return t; }
	/// <summary>
	/// Steps one frame after the tap so the menu's per-frame input read sees the key.
	/// </summary>
	static void Press(KeyCode key) { Tap(key); UnityHost.Step(); }

	[Fact]
	public void Keys_move_the_highlight_submit_clicks_cancel_goes_home()
	{
		// Three home entries; only the first is highlighted after the first frame. Section next1
		// exists so the switch has a target.
		var home = Section<SectionBase>("home", 3);
		Section<SectionBase>("next1", 1);
		UnityHost.Step();
		Assert.True(home.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
		// Three downward presses from index 0 leave index 2, the last of three entries, and the
		// first entry's highlight is switched off.
		Press(KeyCode.S); Press(KeyCode.DownArrow); Press(KeyCode.S);
		Assert.Equal(2, home.ActiveIndex);
		Assert.False(home.transform.GetChild(0).GetChild(0).gameObject.activeSelf);
		Press(KeyCode.W);
		Assert.Equal(1, home.ActiveIndex);
		// While the section is locked, an up press must leave the index at 1.
		home.locked = true;
		Press(KeyCode.W);
		Assert.Equal(1, home.ActiveIndex);
		home.locked = false;
		// Submitting entry 1 raises its "next1" bool. The next W press does not move the index,
		// and after two seconds the active section is next1.
		Press(KeyCode.Return);
		Assert.True(cube.GetBool("next1"));
		Press(KeyCode.W);
		Assert.Equal(1, home.ActiveIndex);
		UnityHost.Run(2);
		Assert.Equal("next1", SectionBase.ActiveSection);
		// Cancel returns to home and clears every Animator bool, including next1.
		Press(KeyCode.Escape);
		Assert.Equal("home", SectionBase.ActiveSection);
		Assert.DoesNotContain(cube.parameters, p => cube.GetBool(p.name));
	}

	[Fact]
	public void Cancel_from_controls_returns_to_settings()
	{
		var controls = Section<SectionBase>("controls", 1);
		SectionBase.ActiveSection = "controls";
		// Both the controls and popup bools are up, as while a rebind prompt is open; one cancel
		// must drop both. After 0.6 s the menu is expected to settle on settings rather than home.
		cube.SetBool("controls", true);
		cube.SetBool("popup", true);
		UnityHost.Step();
		Press(KeyCode.Escape);
		Assert.False(cube.GetBool("controls") || cube.GetBool("popup"));
		UnityHost.Run(0.6f);
		Assert.Equal("settings", SectionBase.ActiveSection);
	}

	[Fact]
	public void Stick_moves_once_per_push_with_the_controller_scheme()
	{
		PlayerPrefs.SetInt("c_keyboard", 0);
		var home = Section<SectionBase>("home", 3);
		InputManager.SetInputConfiguration("Controller", PlayerID.One);
		UnityHost.Step();
		// Holding the stick down for five frames moves only one step (0 to 1). It must return to
		// centre for a frame before the opposite push moves back to 0.
		UnityHost.SetAxis("joystick 1 axis 1", 1);
		UnityHost.Frames(5);
		Assert.Equal(1, home.ActiveIndex);
		UnityHost.SetAxis("joystick 1 axis 1", 0);
		UnityHost.Step();
		UnityHost.SetAxis("joystick 1 axis 1", -1);
		UnityHost.Frames(3);
		Assert.Equal(0, home.ActiveIndex);
	}

	[Fact]
	public void Scroll_content_follows_the_highlight_and_pointer_events()
	{
		var s = Section<SectionBase>("home");
		var scroll = Obj("SCROLL", Vector3.zero, s.transform);
		scroll.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 200);
		scroll.AddComponent<ScrollRect>();
		var content = Obj("CONTENT", Vector3.zero, Obj("VIEWPORT", Vector3.zero, scroll.transform).transform);
		var rect = content.AddComponent<RectTransform>();
		// Eight entries re-parented into CONTENT at y = 0, -50, ... -350. The scroll area is 200
		// units tall.
		for (int i = 0; i < 8; i++) Item<ItemHome>(s, i, null, -50 * i).transform.SetParent(content.transform, false);
		UnityHost.Step();
		// Hovering entry 7 at y = -350 highlights it and is expected to scroll the content to 260.
		// Showing entry 0 scrolls back to 0.
		s.GetComponentsInChildren<ItemBase>()[7].OnPointerEnter(null);
		Assert.Equal(7, s.ActiveIndex);
		Assert.Equal(260, rect.anchoredPosition.y);
		s.Show(0);
		Assert.Equal(0, rect.anchoredPosition.y);
		bool clicked = false;
		s.GetComponentsInChildren<ItemBase>()[3].OnClick.AddListener(() => clicked = true);
		// A pointer click on any entry fires that entry's OnClick.
		s.GetComponentsInChildren<ItemBase>()[3].OnPointerClick(null);
		Assert.True(clicked);
	}

	[Fact]
	public void Home_entry_click_opens_its_own_section()
	{
		var home = Section<SectionBase>("home", 3);
		UnityHost.Step();
		// Clicking home entry 2 opens its own section, next2, not whichever entry is highlighted.
		home.GetComponentsInChildren<ItemHome>()[2].OnPointerClick(null);
		Assert.True(cube.GetBool("next2"));
	}

	(ItemToggle, ItemProgress, ItemDropdown) Settings(SectionBase s)
	{
		// Index 0 is a toggle, 1 a scrollbar-backed progress, 2 a three-option dropdown and 3 an
		// unnamed toggle. Only the first three get save keys.
		var tog = Item<ItemToggle>(s, 0, g => g.AddComponent<Toggle>());
		var prog = Item<ItemProgress>(s, 1, g => Add<Scrollbar>("BAR", Vector3.zero, g.transform));
		var dd = Item<ItemDropdown>(s, 2, g => Add<mDropdown>("DD", Vector3.zero, g.transform).options.AddRange(new[] { "a", "b", "c" }.Select(t => new Dropdown.OptionData { text = t })));
		tog.saveName = "mb"; prog.saveName = "vol"; dd.saveName = "dd";
		Item<ItemToggle>(s, 3, g => g.AddComponent<Toggle>());
		return (tog, prog, dd);
	}

	[Fact]
	public void Settings_are_saved_and_loaded_by_priority()
	{
		var home = Section<SectionBase>("home");
		var (tog, prog, dd) = Settings(home);
		// Stored values exist for the toggle and dropdown but not for the volume, so the volume
		// must come up at its default of 0.5.
		PlayerPrefs.SetInt("mb", 1);
		PlayerPrefs.SetInt("dd", 2);
		// At 0.4 s the toggle still reads false; by 0.6 s the stored value of 1 has been applied.
		// Loading therefore happens after a delay.
		UnityHost.Run(0.4f);
		Assert.False(tog.GetValue());
		UnityHost.Run(0.2f);
		Assert.True(tog.GetValue());
		Assert.Equal(0.5f, prog.GetValue());
		Assert.Equal(2, dd.GetValue());
		// Loading a default must not write the key; only the SetValue below creates "vol".
		Assert.False(PlayerPrefs.HasKey("vol"));
		prog.SetValue(0.8f);
		// The values written survive a host reset, and no key is written for the unnamed fourth
		// toggle.
		UnityHost.Reset();
		Assert.Equal(0.8f, PlayerPrefs.GetFloat("vol"));
		Assert.Equal(1, PlayerPrefs.GetInt("mb"));
		Assert.Equal(2, PlayerPrefs.GetInt("dd"));
		Assert.False(PlayerPrefs.HasKey(""));
	}

	[Fact]
	public void Toggle_entry_flips_and_saves()
	{
		var s = Section<SectionBase>("settings");
		var (tog, _, _) = Settings(s);
		UnityHost.Step();
		// The entry's Toggle is not interactable, so clicks must go through OnClickInvoke. Each
		// call flips the value and saves it as 1 or 0.
		Assert.False(tog.GetComponent<Toggle>().interactable);
		tog.OnClickInvoke();
		Assert.True(tog.GetValue());
		Assert.Equal(1, PlayerPrefs.GetInt("mb"));
		tog.OnClickInvoke();
		Assert.Equal(0, PlayerPrefs.GetInt("mb"));
	}

	[Fact]
	public void Slider_entry_saves_selects_and_shows_its_notes()
	{
		var s = Section<SectionBase>("settings");
		var (_, prog, _) = Settings(s);
		var notes = Obj("NOTES", Vector3.zero, root);
		var group = Obj("GROUP", Vector3.zero, notes.transform);
		for (int i = 0; i < 2; i++)
		{
			var note = Obj("NOTE" + i, Vector3.zero, group.transform);
			note.SetActive(false);
			var text = Label(note.transform);
			// Note 0 is the increase hint and note 1 the decrease hint; both start hidden.
			text.gameObject.AddComponent<TextTranslator>().translate_name = i == 0 ? "control_increase" : "control_decrease";
		}
		prog.notifications = notes.transform;
		UnityHost.Step();
		// Moving the Scrollbar directly writes its value to PlayerPrefs at once.
		prog.transform.GetComponentInChildren<Scrollbar>().value = 0.3f;
		Assert.Equal(0.3f, PlayerPrefs.GetFloat("vol"));
		// Highlighting the progress entry makes its Scrollbar, child 1, the EventSystem selection.
		// It shows the decrease note with its translated text.
		s.Show(1);
		Assert.Equal(prog.transform.GetChild(1).gameObject, EventSystem.current.currentSelectedGameObject);
		Assert.True(group.transform.GetChild(1).gameObject.activeSelf);
		Assert.Equal("decrease", group.transform.GetChild(1).GetComponentInChildren<Text>().text);
		// Highlighting another entry clears that selection and hides the notes.
		s.Show(0);
		Assert.Null(EventSystem.current.currentSelectedGameObject);
		Assert.False(group.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void Dropdown_entry_opens_locks_saves_and_clamps()
	{
		var s = Section<SectionBase>("settings");
		var (_, _, dd) = Settings(s);
		UnityHost.Step();
		// Opening the dropdown locks the section so keys cannot move the highlight. Hiding it
		// unlocks the section and saves the chosen index.
		dd.OnClickInvoke();
		Assert.True(s.locked);
		dd.GetDropDown().value = 1;
		dd.GetDropDown().Hide();
		Assert.False(s.locked);
		Assert.Equal(1, PlayerPrefs.GetInt("dd"));
		// Values are clamped to the three options: 9 becomes 2 and -3 becomes 0.
		dd.SetValue(9);
		Assert.Equal(2, dd.GetValue());
		dd.SetValue(-3);
		Assert.Equal(0, dd.GetValue());
	}

	[Fact]
	public void Language_resolution_quality_and_joystick_type_dropdowns()
	{
		UnityHost.SetDisplayModes((1280, 1024), (1920, 1080));
		var s = Section<SectionBase>("settings");
		// The caption's text is a template with a {menu_play} placeholder, rebuilt whenever the
		// language changes.
		var caption = Label(root, "CAPTION", "{menu_play}!");
		caption.gameObject.AddComponent<TextTranslator>().translate_name = "menu_play";
		Func<string, Action<GameObject>> dd = n => g => Add<mDropdown>(n, Vector3.zero, g.transform).options.AddRange(new[] { "EN", "RU", "LT" }.Select(t => new Dropdown.OptionData { text = t }));
		var lang = Item<ItemDropdown>(s, 0, dd("LANG"));
		lang.isLanguage = true;
		var res = Item<ItemDropdown>(s, 1, g => Add<mDropdown>("RES", Vector3.zero, g.transform));
		res.isResolution = true;
		// Resolution options are filled from the two display modes given above, as "WxH" strings.
		res.InitOptions();
		var quality = Item<ItemDropdown>(s, 2, g => Add<mDropdown>("Q", Vector3.zero, g.transform));
		quality.isQuality = true;
		UnityHost.Step();
		Assert.Equal(new[] { "1280x1024", "1920x1080" }, res.GetDropDown().options.Select(o => o.text));
		// Choosing option 2 (LT) sets the active language and re-renders the caption. It also
		// translates the quality dropdown's option labels.
		lang.SetValue(2);
		Assert.Equal(Language.LT, MenuTranslator.ActiveLanguage);
		Assert.Equal("žaisti", caption.text);
		Assert.Equal("greičiausias", quality.GetDropDown().options[0].text);
		// Option 1 applies 1920x1080, and quality option 0 sets quality level 0.
		res.SetValue(1);
		Assert.Equal(1920, Screen.width);
		quality.SetValue(0);
		Assert.Equal(0, QualitySettings.GetQualityLevel());

		var controls = Section<SectionControl>("controls");
		var mapper = Item<ControlMapper>(controls, 0, g => { Obj("A", Vector3.zero, g.transform); Label(g.transform); });
		mapper.actionName = "Submit"; mapper.bindType = ControlMapper.BindType.JoystickButton;
		InputManager.SetInputConfiguration("Controller", PlayerID.One);
		var joy = Item<ItemDropdown>(s, 3, dd("JOY"));
		joy.isJoystickType = true;
		UnityHost.Step();
		// After the joystick type changes, the Submit mapper's label on child 2 is expected to
		// show a button glyph.
		PlayerPrefs.SetInt("joystick_type", 1);
		joy.SetValue(1);
		Assert.Equal("Ƙ", mapper.transform.GetChild(2).GetComponent<Text>().text);
	}

	[Fact]
	public void Translations_per_language_and_not_found()
	{
		MenuTranslator.ActiveLanguage = Language.RU;
		Assert.Equal("играть", MenuTranslator.GetTranslation("menu_play"));
		// An unknown key and a key with no text for the active language return two different
		// not-found messages.
		Assert.Equal("Translation Not Found: nope", MenuTranslator.GetTranslation("nope"));
		MenuTranslator.translations["only_en"] = new System.Collections.Generic.Dictionary<Language, string> { { Language.EN, "x" } };
		Assert.Equal("Translation Not Found for RU : only_en", MenuTranslator.GetTranslation("only_en"));
		MenuTranslator.translations.Remove("only_en");
		var text = Label(root, "T", "old");
		var tr = text.gameObject.AddComponent<TextTranslator>();
		tr.translate_name = "menu_exit";
		// With a template, the translation replaces the placeholder inside it; with an empty
		// template, the text becomes the bare translation.
		tr.template = "[{menu_exit}]";
		MenuTranslator.ActiveLanguage = Language.EN;
		MenuTranslator.UpdateUI();
		Assert.Equal("[exit]", text.text);
		tr.template = "";
		MenuTranslator.UpdateUI();
		Assert.Equal("exit", text.text);
	}

	[Fact]
	public void Resolution_list_keeps_large_modes_merged_and_sorted()
	{
		UnityHost.SetDisplayModes((1920, 1080), (800, 600), (1280, 1024), (1920, 1080), (1280, 800), (1024, 768), (1280, 768));
		// Duplicate 1920x1080 modes collapse to one, and the 800x600, 1024x768 and 1280x768 modes
		// are dropped. The rest come back in ascending order.
		Assert.Equal(new[] { "1280x800", "1280x1024", "1920x1080" }, mScreen.GetAvailableResolutions().Select(r => r.width + "x" + r.height));
	}

	[Fact]
	public void Layout_toggle_applies_its_layout_then_opens_controls()
	{
		var holder = Obj("CONTROLS_HOLDER", Vector3.zero, root);
		var controls = Section<SectionControl>("controls");
		controls.transform.SetParent(holder.transform, false);
		// Six panels follow the controls section in the holder, at children 1 to 6.
		for (int i = 0; i < 6; i++) Obj("PANEL" + i, Vector3.zero, holder.transform);
		var settings = Section<SectionBase>("settings");
		var pad = Item<ItemToggleControl>(settings, 0, g => g.AddComponent<Toggle>());
		pad.inputLayout = "Controller";
		UnityHost.Step();
		// The first click turns the toggle on and applies the Controller layout: Horizontal
		// becomes an analog axis, panel child 6 is shown and child 5 hidden. A second click asks
		// for the controls section, which becomes active after about two seconds.
		pad.OnClickInvoke();
		Assert.True(pad.GetValue());
		Assert.Equal(InputType.AnalogAxis, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").type);
		Assert.True(holder.transform.GetChild(6).gameObject.activeSelf && !holder.transform.GetChild(5).gameObject.activeSelf);
		pad.OnClickInvoke();
		Assert.True(cube.GetBool("controls"));
		UnityHost.Run(2.1f);
		Assert.Equal("controls", SectionBase.ActiveSection);
	}

	SectionControl Controls(out ControlMapper mapper, ControlMapper.BindType type, string action = "Interact")
	{
		var controls = Section<SectionControl>("controls");
		mapper = Item<ControlMapper>(controls, 0, g => { Obj("NAME", Vector3.zero, g.transform); Label(g.transform); });
		// A one-second timeout lets the scan test see a bind request expire after 1.1 s.
		mapper.actionName = action; mapper.bindType = type; mapper.BindTimeout = 1;
		SectionBase.ActiveSection = "controls";
		UnityHost.Step();
		return controls;
	}

	[Fact]
	public void Keyboard_rebinding_is_saved_for_the_next_start()
	{
		var controls = Controls(out var mapper, ControlMapper.BindType.KayboardButton);
		// Starting a rebind shows the popup and locks the section until a key arrives.
		mapper.OnClickInvoke();
		Assert.True(cube.GetBool("popup") && controls.locked);
		// Pressing K binds it as the positive key, flags input_changed and relabels the row as "-
		// K". The binding is still there after a reset.
		Press(KeyCode.K);
		UnityHost.Step();
		Assert.False(cube.GetBool("popup") || controls.locked);
		Assert.Equal(KeyCode.K, InputManager.GetAxisConfiguration(PlayerID.One, "Interact").positive);
		Assert.Equal(1, PlayerPrefs.GetInt("input_changed"));
		Assert.Equal("- K", mapper.transform.GetChild(2).GetComponent<Text>().text);
		UnityHost.Reset();
		Assert.Equal(KeyCode.K, InputManager.GetAxisConfiguration(PlayerID.One, "Interact").positive);
	}

	[Fact]
	public void Axis_and_button_scans_and_timeout()
	{
		var controls = Controls(out var mapper, ControlMapper.BindType.MouseAxis, "Horizontal");
		// A mouse-axis scan binds the first moving mouse axis: Mouse Y gives axis 1. A
		// joystick-axis scan then binds axis 4 as an analog axis.
		mapper.BindKey();
		UnityHost.SetAxis("Mouse Y", 1);
		UnityHost.Frames(2);
		Assert.Equal(1, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").axis);
		mapper.bindType = ControlMapper.BindType.JoystickAxis;
		mapper.BindKey();
		UnityHost.SetAxis("joystick 1 axis 4", -1);
		UnityHost.Frames(2);
		Assert.Equal(4, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").axis);
		Assert.Equal(InputType.AnalogAxis, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").type);
		mapper.bindType = ControlMapper.BindType.JoystickButton;
		mapper.type = ControlMapper.CMType.negative;
		// With CMType.negative, a joystick button press is stored as the negative key.
		mapper.BindKey();
		Press(KeyCode.Joystick1Button3);
		Assert.Equal(KeyCode.Joystick1Button3, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").negative);
		// No input arrives, so after the one-second timeout the popup closes, the section unlocks
		// and the earlier binding stays.
		mapper.BindKey();
		UnityHost.Run(1.1f);
		Assert.False(cube.GetBool("popup") || controls.locked);
		Assert.Equal(KeyCode.Joystick1Button3, InputManager.GetAxisConfiguration(PlayerID.One, "Horizontal").negative);
		// Any suffix after the colon is dropped from the action name.
		mapper.actionName = "Jump:alt";
		Assert.Equal("Jump", mapper.GetActionName());
	}

	[Fact]
	public void Control_labels_fill_after_two_seconds_with_glyphs()
	{
		var controls = Section<SectionControl>("controls");
		Func<int, string, ControlMapper.BindType, ControlMapper> map = (i, a, t) =>
		{
			var m = Item<ControlMapper>(controls, i, g => { Obj("NAME", Vector3.zero, g.transform); Label(g.transform); });
			m.actionName = a; m.bindType = t; return m;
		};
		var key = map(0, "Jump", ControlMapper.BindType.KayboardButton);
		key.type = ControlMapper.CMType.alt_positive;
		var button = map(1, "Submit", ControlMapper.BindType.JoystickButton);
		var axis = map(2, "Horizontal", ControlMapper.BindType.JoystickAxis);
		var none = map(3, "Nothing", ControlMapper.BindType.KayboardButton);
		Func<ControlMapper, string> label = m => m.transform.GetChild(2).GetComponent<Text>().text;
		// Labels are still empty at 1.9 s and filled by 2.1 s. An unbound alternate key shows "-
		// None", and a joystick button shows "Not Found" before a controller layout is set.
		UnityHost.Run(1.9f);
		Assert.Equal("", label(key));
		UnityHost.Run(0.2f);
		Assert.Equal("- None", label(key));
		Assert.Equal("Not Found", label(button));
		InputManager.SetInputConfiguration("Controller", PlayerID.One);
		// Changing the joystick type saves it and redraws the glyph labels; an action that does
		// not exist gets an empty label.
		controls.onChangeJoystickType(1);
		Assert.Equal(1, PlayerPrefs.GetInt("joystick_type"));
		Assert.Equal("Ƙ", label(button));
		Assert.Equal("ƕ", label(axis));
		Assert.Equal("", label(none));
	}

	SelectManager Marker(string section, int count)
	{
		var viewport = Obj("Viewport", Vector3.zero, Obj("SCROLL", Vector3.zero, root).transform);
		// The scroll area is 100 tall and its content 400, so the content can scroll at most 300.
		viewport.transform.parent.gameObject.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
		var content = Obj("Content", Vector3.zero, viewport.transform);
		content.AddComponent<RectTransform>().sizeDelta = new Vector2(100, 400);
		var marker = Obj("MARKER", Vector3.zero, content.transform);
		marker.AddComponent<RectTransform>();
		var m = marker.AddComponent<SelectManager>();
		m.section_name = section;
		// Marker stops are 40 units apart: 0, -40, ... -200 for six items.
		for (int i = 0; i < count; i++) m.select_items.Add(new SelectManager.SelectItem { y = -40 * i, onSelect = new UnityEngine.Events.UnityEvent() });
		SelectManager.ActiveSection = section;
		return m;
	}

	[Fact]
	public void Marker_steps_scrolls_selects_and_goes_home()
	{
		var m = Marker("settings", 6);
		var notes = Obj("NOTES", Vector3.zero, root);
		var group = Obj("GROUP", Vector3.zero, notes.transform);
		Obj("N0", Vector3.zero, group.transform); Obj("N1", Vector3.zero, group.transform);
		m.mNotifications = notes;
		int chosen = -1;
		m.select_items[4].onSelect.AddListener(() => chosen = 4);
		UnityHost.Step();
		// Seven down presses stop at the last index, 5, with the marker at -200. The content
		// scrolls to 300, which is 400 minus 100.
		for (int i = 0; i < 7; i++) Press(KeyCode.S);
		Assert.Equal(5, m.select_index);
		Assert.Equal(-200, m.transform.localPosition.y);
		Assert.Equal(300, m.transform.parent.GetComponent<RectTransform>().anchoredPosition.y);
		// Moving up to index 3 and then 2 shows note 0; moving on to index 1 hides it.
		Press(KeyCode.W); Press(KeyCode.W);
		Assert.True(group.transform.GetChild(0).gameObject.activeSelf);
		Press(KeyCode.UpArrow);
		Assert.True(group.transform.GetChild(0).gameObject.activeSelf);
		Press(KeyCode.UpArrow);
		Assert.False(group.transform.GetChild(0).gameObject.activeSelf);
		// Down, S and S reach index 4, and submit invokes that item's onSelect.
		Press(KeyCode.DownArrow); Press(KeyCode.S); Press(KeyCode.S);
		Press(KeyCode.Return);
		Assert.Equal(4, chosen);
		cube.SetBool("settings", true);
		// Cancel sends the marker's section home and clears its Animator bool. StartCubeAnim
		// brings settings back as active after about two seconds.
		Press(KeyCode.Escape);
		Assert.Equal("home", SelectManager.ActiveSection);
		Assert.False(cube.GetBool("settings"));
		m.StartCubeAnim("settings");
		UnityHost.Run(2.1f);
		Assert.Equal("settings", SelectManager.ActiveSection);
		var tog = Add<Toggle>("tog2", Vector3.zero, root);
		// The first call only switches the toggle on. A second call on the same toggle opens
		// controls, and ToggleCheckBox flips it back off.
		m.SetActiveToggle(tog);
		Assert.True(tog.isOn && !cube.GetBool("controls"));
		m.SetActiveToggle(tog);
		Assert.True(cube.GetBool("controls"));
		m.ToggleCheckBox(tog);
		Assert.False(tog.isOn);
	}

	[Fact]
	public void Marker_rebinds_a_key_and_labels_the_controls()
	{
		var m = Marker("controls", 2);
		var group = Add<VerticalLayoutGroup>("GROUP", Vector3.zero, root);
		var row = Obj("ROW", Vector3.zero, group.transform);
		Obj("NAME", Vector3.zero, row.transform);
		Label(row.transform);
		var mapper = row.AddComponent<ControlMapper>();
		mapper.actionName = "Jump";
		m.verticalGroup = group;
		var notes = Obj("NOTES", Vector3.zero, root);
		var hint = Obj("HINT", Vector3.zero, notes.transform);
		Label(hint.transform).gameObject.AddComponent<TextTranslator>().translate_name = "control_back";
		hint.AddComponent<mNotification>();
		Obj("N1", Vector3.zero, hint.transform);
		m.mNotifications = notes;
		UnityHost.Step();
		// The row's mapper has no bind type set. J is bound as Jump's positive key and the row
		// label on child 1 becomes "- J".
		m.BindKey(mapper);
		Assert.True(cube.GetBool("popup"));
		Press(KeyCode.J);
		// This S press moves the marker from 0 to 1 after the binding. The hint's translated text
		// reads "back".
		Press(KeyCode.S);
		Assert.Equal(KeyCode.J, InputManager.GetAxisConfiguration(PlayerID.One, "Jump").positive);
		Assert.Equal("- J", row.transform.GetChild(1).GetComponent<Text>().text);
		Assert.Equal("back", hint.GetComponentInChildren<Text>(true).text);
		Assert.Equal(1, m.select_index);
	}

	[Fact]
	public void Hover_forwarding_dropdown_events_and_quit()
	{
		var hover = Add<SelectHover>("HOVER");
		hover.OnMouseOver = new UnityEngine.Events.UnityEvent();
		hover.OnMouseClick = new UnityEngine.Events.UnityEvent();
		int over = 0, click = 0;
		hover.OnMouseOver.AddListener(() => over++);
		hover.OnMouseClick.AddListener(() => click++);
		// SelectHover forwards pointer enter and click to its own events, and mDropdown raises
		// onOpen and onClose from Show and Hide.
		hover.OnPointerEnter(null);
		hover.OnPointerClick(null);
		Assert.Equal((1, 1), (over, click));
		var dd = Add<mDropdown>("DD");
		dd.onOpen = new UnityEngine.Events.UnityEvent();
		dd.onClose = new UnityEngine.Events.UnityEvent();
		dd.onOpen.AddListener(() => over++);
		dd.onClose.AddListener(() => click++);
		dd.Show();
		dd.Hide();
		Assert.Equal((2, 2), (over, click));
		// QuitGame on a section asks the host to quit.
		Section<SectionBase>("home").QuitGame();
		Assert.True(UnityHost.QuitRequested);
	}
}
