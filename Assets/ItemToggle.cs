/*
 * Turns the item click into a flip of a non-interactive Toggle followed by SectionBase.SaveItems.
 * SetValue sets the state without saving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemToggle : ItemSaved {


    protected Toggle tog;
	// Use this for initialization



    protected override void Awake()
    {
		base.Awake();
        tog = GetComponent<Toggle>();
        tog.interactable = false;
    }

	void Start () {
        // A fresh event replaces OnClick and drops any listeners it held before Start.
        OnClick = new UnityEvent();
		OnClick.AddListener(OnClickMethod);
	}


    protected virtual void OnClickMethod()
    {
        tog.isOn = !tog.isOn;
        SectionBase.SaveItems();
    }

    public bool GetValue()
    {
        return tog.isOn;
    }
    public void SetValue(bool val)
    {
        tog.isOn = val;
    }

}
