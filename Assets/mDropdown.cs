/*
 * Dropdown subclass that raises onOpen before the option list is built and onClose before it is
 * destroyed.
 */
using UnityEngine.UI;
using UnityEngine;

public class mDropdown : Dropdown {
	public UnityEngine.Events.UnityEvent onOpen;
	public UnityEngine.Events.UnityEvent onClose;

	protected override GameObject CreateDropdownList(GameObject template) {
		if (onOpen != null)
			onOpen.Invoke ();

		return base.CreateDropdownList(template);
	}

	protected override void DestroyDropdownList(GameObject dropdownList) {
		if (onClose != null)
			onClose.Invoke ();

		base.DestroyDropdownList (dropdownList);
	}
}
