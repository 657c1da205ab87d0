/*
 * Extends section navigation to show the current key bindings. UpdateUI walks the section's items
 * and writes each ControlMapper's bound key, read from the InputManager axis configuration, into
 * the mapper's third child Text. Joystick bindings are looked up in
 * ControlMapper.JoystickMappings, and the column shown is picked by the joystick_type pref. The
 * refresh runs 2 seconds after Start, after the rebind popup closes, when the joystick type
 * changes and when ChangeLayout swaps panels.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using TeamUtility.IO;

public class SectionControl : SectionBase {
	protected override void Start(){
		base.Start ();
		StartCoroutine(UpdateUICaroutine());
	}

	public void ShowPopup(bool show = true){
		// Locks navigation while the rebind popup is open; closing it here or in HidePopup unlocks it.
		locked = show;
		cubeAnimator.SetBool ("popup", show);
	}

	public IEnumerator HidePopup(){
		// Yields once before unlocking, so the unlock happens on a later frame than the caller's.
		yield return new WaitForSeconds (0f);
		cubeAnimator.SetBool ("popup", false);
		locked = false;

		UpdateUI ();
	}

    public IEnumerator UpdateUICaroutine(){
        yield return new WaitForSeconds(2f);
        UpdateUI();
    }

	public void UpdateUI() {
		Debug.Log ("updating control ui...");
		 for (int i = 0; i < items.Length; i++) {
            if (items[i] is ControlMapper) {
                ControlMapper cMapper = (ControlMapper) items[i];
				Text txt2 = cMapper.transform.GetChild (2).GetComponent<Text> ();
				// Cleared first so that a mapper whose action has no axis configuration shows an
				// empty label.
				txt2.text = string.Empty;

				AxisConfiguration axis = InputManager.GetAxisConfiguration (PlayerID.One, cMapper.GetActionName ());
				if (axis == null)
					continue;

				
				string text = "";
				switch (cMapper.type) {
				case ControlMapper.CMType.positive:
					text = axis.positive.ToString ();
					break;
				case ControlMapper.CMType.negative:
					text = axis.negative.ToString ();
					break;
				case ControlMapper.CMType.alt_positive:
					text = axis.altPositive.ToString ();
					break;
				case ControlMapper.CMType.alt_negative:
					text = axis.altNegative.ToString ();
					break;
				}

				txt2.text = "- " + text;

				// set joystick text
				if (cMapper.bindType == ControlMapper.BindType.JoystickButton || cMapper.bindType == ControlMapper.BindType.JoystickAxis) {
					// An axis binding uses the axis number as its key, so axis 3 becomes "Axis3".
					// A button binding uses the key name already in text.
					string key = (cMapper.bindType == ControlMapper.BindType.JoystickAxis ? "Axis" + axis.axis : text);
					string[] outp;
					if (ControlMapper.JoystickMappings.TryGetValue (key, out outp))
						txt2.text = outp [PlayerPrefs.GetInt ("joystick_type")];
					else
						txt2.text = "Not Found";
				}
			}
		}

	}

	public static void StaticUpdateUI() {
		SectionControl menu = GameObject.FindObjectOfType<SectionControl> ();
		if (menu == null)
			return;

		menu.UpdateUI ();
	}

	public void onChangeJoystickType(int val) {
		PlayerPrefs.SetInt ("joystick_type", val);
		UpdateUI (); 
	}

	public static void ChangeLayout(string layoutName) {
		// The first SectionControl's parent is expected to hold the keyboard panel at child 5 and
		// the controller panel at child 6. Any other layout name changes neither panel but still
		// refreshes the labels.
		Transform bt_top = GameObject.FindObjectOfType<SectionControl> ().transform.parent;
		Transform keyb = bt_top.GetChild (5);
		Transform joyst = bt_top.GetChild (6);

		if (layoutName == "Keyboard") {
			keyb.gameObject.SetActive (true);
			joyst.gameObject.SetActive (false);
		} else if (layoutName == "Controller") {
			keyb.gameObject.SetActive (false);
			joyst.gameObject.SetActive (true);
		}

		StaticUpdateUI ();
	}
}
