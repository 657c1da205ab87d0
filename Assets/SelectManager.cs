/*
 * Drives a separate menu cursor: this object is the marker, moved to the y stored in the selected
 * SelectItem, and Submit invokes that entry's onSelect. It keeps its own static ActiveSection,
 * independent of SectionBase's. It reacts only when that value equals section_name and no
 * transition or key-binding popup is running. It scrolls the enclosing Content to keep the marker
 * visible and shows notifications for settings entries 2 and 3. It also rebinds an axis key
 * through a keyboard scan, then refreshes the controls list and notifications when the popup
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SelectManager : MonoBehaviour {

	[System.Serializable]
	public struct SelectItem{
		/// <summary>
		/// Local y the marker moves to when this entry is selected.
		/// </summary>
		public float y;
		public UnityEngine.Events.UnityEvent onSelect;
	}

	public int offset_up = 0;
	public int offset_down = 60;
	public int select_index = 0;
	public List<SelectItem> select_items = new List<SelectItem>();

	public string section_name;
	private int ActiveRadioControl = 0;
	public VerticalLayoutGroup verticalGroup;
	public GameObject mNotifications;

	public static string ActiveSection = "home";
	Animator cubeAnimator;
	bool inTransition = false;

	void Start() {
		SetIndex (select_index, false);

		cubeAnimator = transform.root.GetComponent<Animator>();
	}

	/// <summary>
	/// SetActiveToggle opens controls only when the same toggle is chosen twice in a row. Starting
	/// with "tog1" means a toggle of that name opens controls on its first selection.
	/// </summary>
	string lastTogName = "tog1";
	void Update(){
		if (ActiveSection != section_name || inTransition || isBinding)
			return;

		TeamUtility.IO.AxisConfiguration vCfg = TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Vertical");
		if (TeamUtility.IO.InputManager.GetKeyDown(vCfg.positive) || TeamUtility.IO.InputManager.GetKeyDown(vCfg.altPositive)) {
			SetIndex (select_index - 1, false);
		}

		if (TeamUtility.IO.InputManager.GetKeyDown (vCfg.negative) || TeamUtility.IO.InputManager.GetKeyDown (vCfg.altNegative)) {
			// down is true only for forward moves, which tells adaptContentScroll which edge to
			// check.
			SetIndex (select_index + 1, true);
		}

		if (TeamUtility.IO.InputManager.GetKeyDown(TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Submit").positive)) {
			SelectItem item = select_items [select_index];
			if (item.onSelect != null)
				item.onSelect.Invoke ();
		}

		if (TeamUtility.IO.InputManager.GetKeyDown(TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, "Cancel").positive)){
			if(ActiveSection == "controls"){
				cubeAnimator.SetBool("popup", false);
				cubeAnimator.SetBool("controls", false);
				StartCoroutine(SetActiveSection("settings",  0.5f));
			}else {
				HomeBack();
			}
		}

		// Notification visibility is re-evaluated every frame while this section is active.
		adaptNotifications ();
	}

	void SetIndex(int indx, bool down = false){
		if(indx<0)indx=0;
		// With 4 entries, SetIndex(5) lands on 3.
		if(indx>select_items.Count-1)indx=select_items.Count-1;

		select_index = indx;
		transform.localPosition = new Vector3 (transform.localPosition.x, select_items [indx].y, transform.localPosition.z);
		adaptContentScroll (indx, down);
	}

	void adaptContentScroll(int indx, bool down = false) {
		// expect Viewport/Content RectTransform as parent
		Transform content = transform.parent;
		// Continues if the parent is named Content or the grandparent is named Viewport. The
		// viewport rect is then taken from the grandparent's parent.
		if (content.name != "Content" && content.parent.name != "Viewport")
			return;

		RectTransform viewport = content.parent.parent.GetComponent<RectTransform>();
		RectTransform toMove = content.GetComponent<RectTransform>();
		float current_height = GetComponent<RectTransform>().localPosition.y;
		// How far the marker sits beyond the first screen: a marker at y -500 in a 300-high
		// viewport gives 200.
		float f_exp = Mathf.Abs(current_height) - viewport.rect.height;
		
		if(down && f_exp > 0) {

			// Scrolls only if the content is not already that far down. The last entry scrolls to
			// the very bottom, and any other entry adds offset_down, so 200 becomes 260.
			if(f_exp > toMove.anchoredPosition.y) {
				if(indx == select_items.Count - 1)
					f_exp = toMove.rect.height - viewport.rect.height;
				else
					f_exp += offset_down;

				toMove.anchoredPosition = new Vector2(toMove.anchoredPosition.x, f_exp);
			}
		} else if(!down) {
			// Moving up scrolls only when the marker is above the current scroll position. The
			// first entry resets the scroll to 0, and any other entry puts the marker at the top
			// plus offset_up.
			if(Mathf.Abs(GetComponent<RectTransform>().localPosition.y) < toMove.anchoredPosition.y) {
				if(indx == 0)
					f_exp = 0f;
				else
					f_exp = Mathf.Abs(GetComponent<RectTransform>().localPosition.y) + offset_up;
					
				toMove.anchoredPosition = new Vector2(toMove.anchoredPosition.x, f_exp);
			}
		}
	}

	void setSection(string name){
		cubeAnimator.SetBool(name, true);
		StartCoroutine(SetActiveSection(name, 2f));
	}

	public IEnumerator SetActiveSection(string name, float time = 2f){
		inTransition = true;
		yield return new WaitForSeconds(time);
		ActiveSection = name;
		inTransition = false;

		adaptNotifications ();
	}

	public void ShowPopup(bool show = true){
		// While true, Update ignores all input.
		isBinding = show;
		cubeAnimator.SetBool ("popup", show);
	}

	public IEnumerator HidePopup(){
		yield return new WaitForSeconds (0f);

		isBinding = false;
		cubeAnimator.SetBool ("popup", false);
		UpdateControlView ();
		UpdateNotifications ();
	}

	void UpdateNotifications() {
		if (mNotifications == null)
			return;

		mNotification[] notifs = mNotifications.GetComponentsInChildren<mNotification> ();
		foreach (mNotification notif in notifs) {
			notif.UpdateNotification ();
		}
	}

	public void UpdateControlView(){
		// Refreshes only inside controls. It skips Toggle rows, and it writes the binding into the
		// row's second child Text.
		if (verticalGroup == null || ActiveSection != "controls")
			return;

		foreach (Transform child in verticalGroup.transform) {
			ControlMapper cMapper = child.gameObject.GetComponent<ControlMapper> ();
			if (child.gameObject.GetComponent<Toggle> () != null || cMapper == null)
				continue;

			TeamUtility.IO.AxisConfiguration axis = TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, cMapper.actionName);
			Text txt2 = child.GetChild(1).GetComponent<Text>();

			string text = "";
			switch(cMapper.type){
			case ControlMapper.CMType.positive:
				text = axis.positive.ToString();
				break;
			case ControlMapper.CMType.negative:
				text = axis.negative.ToString();
				break;
			case ControlMapper.CMType.alt_positive:
				text = axis.altPositive.ToString();
				break;
			case ControlMapper.CMType.alt_negative:
				text = axis.altNegative.ToString();
				break;
			}
			
			txt2.text = "- "+ text;
		} 
	}

	void adaptNotifications(){
		if (mNotifications == null)
			return;

		// Only settings entries 2 and 3 show the first two notification grandchildren. Every other
		// case hides them.
		if ((section_name == "settings")
			&& (select_index == 2 || select_index == 3)) {
			mNotifications.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
			mNotifications.transform.GetChild(0).GetChild(1).gameObject.SetActive(true);	
		}else {
			mNotifications.transform.GetChild(0).GetChild(0).gameObject.SetActive(false);
			mNotifications.transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
		}
	}

	public void HomeBack () {
		foreach(AnimatorControllerParameter param in cubeAnimator.parameters) {
			cubeAnimator.SetBool(param.name, false);
		}
		// Resets only SelectManager.ActiveSection, not SectionBase's.
		ActiveSection = "home";
		adaptNotifications ();
	}

	public void StartCubeAnim(string name) {
		setSection (name);
	}

	public void SetActiveToggle(Toggle toggle) {
		toggle.isOn = true;

		if (lastTogName == toggle.name) {
			setSection("controls");
		} else{
			lastTogName = toggle.name;
		}
	}

	/// <summary>
	/// Moves the marker directly, without the clamping or scrolling that SetIndex does.
	/// </summary>
	public void SetMarker(int indx) {
		transform.localPosition = new Vector3 (transform.localPosition.x, select_items [indx].y, transform.localPosition.z);
		select_index = indx;
	}

	public void ToggleCheckBox(Toggle tog) {
		tog.isOn = !tog.isOn;
	}

	bool isBinding;
	public void BindKey(ControlMapper mapper) {
		ShowPopup (true);
		// The positive type writes axis.positive, and every other type writes axis.negative.
		bool positive = mapper.type == ControlMapper.CMType.positive;
		string _action = mapper.actionName;

		TeamUtility.IO.InputManager.StartKeyboardButtonScan (delegate(KeyCode key, object[] arg) {
			// A KeyCode.None result closes the popup and leaves the binding unchanged.
			if(key == KeyCode.None){
				ShowPopup(false);
				return true;
			}

			// The axis is looked up by the captured action name when the key arrives.
			TeamUtility.IO.AxisConfiguration axis = TeamUtility.IO.InputManager.GetAxisConfiguration(TeamUtility.IO.PlayerID.One, _action);
			if(positive){
				axis.positive = key;
			}else {
				axis.negative = key;
			}

			StartCoroutine(HidePopup());
			return true;
		}, 10f, null, new object[0]);
	}
}
