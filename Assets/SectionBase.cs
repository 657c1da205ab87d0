/*
 * Runs keyboard and gamepad navigation inside one menu section. At Start each section collects its
 * child ItemBase entries and highlights one of them. The Vertical axis moves the highlight, Submit
 * fires the highlighted item and Cancel backs out. Every section shares the static ActiveSection
 * string, so only the section whose SectionName matches it reacts to input. Switching sections
 * sets a bool on the root Animator and updates ActiveSection after a delay, and inTransition
 * blocks input during that delay. The home section restores saved settings from PlayerPrefs, and
 * SaveItems writes them back.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class SectionBase : MonoBehaviour {

	public static string ActiveSection = "home";
	public string SectionName = "home";
	public int ActiveIndex = 0;
	/// <summary>
	/// Latch for analog input: it is set after one step taken from the axis so that a held stick
	/// moves the highlight only once. It clears only when the axis reads exactly 0.
	/// </summary>
	bool _glich = false;
	public bool locked = false;
	protected ItemBase[] items;
	protected Animator cubeAnimator;
	protected bool inTransition = false;
	protected virtual void Start(){
		// Every section runs this Start, but only the home section loads prefs, so the restore
		// happens once.
		if(SectionName == "home")
			StartCoroutine(LoadPrefs());
		// Items come in hierarchy order, and ActiveIndex indexes this array.
		items = gameObject.GetComponentsInChildren<ItemBase>();
		for(int i=0; i<items.Length; i++)
			items[i].SetManager(this);

		Show(ActiveIndex);

		// All sections drive the same Animator on the root object.
		cubeAnimator = transform.root.GetComponent<Animator>();
	}

	void Update(){
		if (locked || ActiveSection != SectionName || inTransition)
			return;

		TeamUtility.IO.AxisConfiguration vCfg = TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Vertical");
		// The analog path is used only while the c_keyboard pref is 0, and an unset key also reads
		// 0. A positive key, its alternate or a negative axis reading steps to the previous item.
		if (TeamUtility.IO.InputManager.GetKeyDown(vCfg.positive) || TeamUtility.IO.InputManager.GetKeyDown(vCfg.altPositive) || (PlayerPrefs.GetInt("c_keyboard") == 0 && TeamUtility.IO.InputManager.GetAxis("Vertical", TeamUtility.IO.PlayerID.One) < 0 && !_glich)) {
			Show (ActiveIndex - 1);
			_glich = true;
		}

		if (TeamUtility.IO.InputManager.GetKeyDown(vCfg.negative) || TeamUtility.IO.InputManager.GetKeyDown(vCfg.altNegative) || (PlayerPrefs.GetInt("c_keyboard") == 0 && TeamUtility.IO.InputManager.GetAxis("Vertical", TeamUtility.IO.PlayerID.One) > 0 && !_glich)) {
			Show (ActiveIndex + 1);
			_glich = true;
		}

		if (TeamUtility.IO.InputManager.GetAxis ("Vertical", TeamUtility.IO.PlayerID.One) == 0)
			_glich = false;

		// Submit clicks the highlighted item, and the length check keeps empty sections from
		// indexing.
		if (items.Length > 0 && TeamUtility.IO.InputManager.GetKeyDown(TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Submit").positive))
			items [ActiveIndex].OnClickInvoke ();

		if (TeamUtility.IO.InputManager.GetKeyDown(TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Cancel").positive)){
			// Cancel inside controls returns to settings after 0.5 s. Anywhere else it goes home
			// at once.
			if(ActiveSection == "controls"){
				cubeAnimator.SetBool("popup", false);
				cubeAnimator.SetBool("controls", false);
				StartCoroutine(SetActiveSection("settings",  0.5f));
			}else {
				HomeBack();
			}
		}
	}

	public void HomeBack () {
		// Sets every animator parameter to false, then gives input to home with no transition
		// delay.
		foreach(AnimatorControllerParameter param in cubeAnimator.parameters) {
			cubeAnimator.SetBool(param.name, false);
		}
		ActiveSection = "home";
	}

	/// <summary>
	/// Clamps out-of-range requests: with 5 items, Show(7) shows item 4 and Show(-1) shows item 0,
	/// so navigation stops at the ends.
	/// </summary>
	public void Show(int indx){
		if (items.Length == 0)
			return;

		if(indx<0)indx=0;
		if(indx>items.Length-1)indx=items.Length-1;

		HideAll();

		items[indx].ShowSelector();
		ActiveIndex = indx;

		adaptContentScroll (ActiveIndex);
	}


	public void HideAll(){
		for(int i=0; i<items.Length; i++)
			items[i].HideSelector();
	}
	
	public void SetSection(string name){
		cubeAnimator.SetBool(name, true);
		StartCoroutine(SetActiveSection(name, 2f));
	}

	/// <summary>
	/// inTransition belongs to this instance, but ActiveSection is static and switches for every
	/// section.
	/// </summary>
	IEnumerator SetActiveSection(string name, float time = 2f){
		inTransition = true;
		yield return new WaitForSeconds(time);
		ActiveSection = name;	
		inTransition = false;
	}

	void adaptContentScroll(int indx){
		// expect Viewport/Content RectTransform as parent
		var scroll = transform.GetComponentInChildren<UnityEngine.UI.ScrollRect>();
		if (scroll == null)
			return;

		var parent = scroll.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();

		if (indx == 0)
			parent.anchoredPosition = new Vector2 (parent.anchoredPosition.x, 0);
		else {
			// f_exp is the item's depth below the top of the content plus 10 units of padding.
			// Example: a section 300 high, an item at y -400 and 50 high, and content at 0 give
			// 300+0-50=250 < 410, so the content moves to 410-300+50=160.
			float f_exp = Mathf.Abs(items [indx].transform.localPosition.y) + 10f;

			float section_height = scroll.GetComponent<RectTransform> ().rect.height;
			float current_height = items [indx].GetComponent<RectTransform> ().rect.height;

			if (section_height + parent.anchoredPosition.y - current_height < f_exp) {
				parent.anchoredPosition = new Vector2 (parent.anchoredPosition.x, f_exp - section_height + current_height);
			} else if (parent.anchoredPosition.y > f_exp)
				parent.anchoredPosition = new Vector2 (parent.anchoredPosition.x, f_exp);
		}
	}

	/// <summary>
	/// Shared with LoadPrefs, so a SaveItems call made while values are being restored writes
	/// nothing.
	/// </summary>
	static bool loading = false;
	public static void SaveItems(){
		if (loading)
			return;
		
		// Covers every ItemSaved in the scene, not only this section's items.
		ItemSaved[] items = FindObjectsOfType<ItemSaved> ();
		for (int i = 0; i < items.Length; i++) {
			string name = items [i].saveName;
			if (name == string.Empty)
				continue;
			
			// Toggles are stored as 1 or 0, progress bars as floats and dropdowns as their int
			// value. Other ItemSaved types are not saved.
			if (items[i] is ItemToggle)
				PlayerPrefs.SetInt (name, (items[i] as ItemToggle).GetValue() ? 1 : 0);
			else if (items[i] is ItemProgress)
				PlayerPrefs.SetFloat (name, (items[i] as ItemProgress).GetValue());
			else if (items[i] is ItemDropdown) {
				Debug.Log ("Saving "+name + ": "+ (items [i] as ItemDropdown).GetValue());
				PlayerPrefs.SetInt (name, (items[i] as ItemDropdown).GetValue());
			}
		}

		PlayerPrefs.Save ();
	}

	IEnumerator LoadPrefs() {
		loading = true;
		yield return new WaitForSeconds (0.5f);

		Debug.Log ("::Loading...");
		// Items are applied in ascending priority order.
		ItemSaved[] sitems = (from o in FindObjectsOfType<ItemSaved> () orderby o.priority select o).ToArray();
		for (int i = 0; i < sitems.Length; i++) {
			string name = sitems [i].saveName;
			if (name == string.Empty)
				continue;

			// A missing key leaves a toggle off and a dropdown at 0, and a progress bar defaults
			// to 0.5 through the HasKey check.
			if (sitems[i] is ItemToggle)
				(sitems[i] as ItemToggle).SetValue(PlayerPrefs.GetInt(name) == 1);
			else if (sitems[i] is ItemProgress)
				(sitems[i] as ItemProgress).SetValue(!PlayerPrefs.HasKey(name) ? 0.5f : PlayerPrefs.GetFloat (name));
			else if (sitems [i] is ItemDropdown)
				(sitems [i] as ItemDropdown).SetValue (PlayerPrefs.GetInt(name));
		}

		loading = false;
	}

	public void QuitGame() {
		Application.Quit();
	}
}
