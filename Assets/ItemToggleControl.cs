/*
 * A toggle that selects an input layout. The first click turns it on and applies inputLayout to
 * player one. A click while its inner selector is showing opens the controls section instead.
 */
using UnityEngine;
using TeamUtility.IO;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemToggleControl : ItemToggle {
	
	protected Transform innerSelector;
	public string sectionName = "controls";
    public string inputLayout = "Keyboard";
    private bool _firstLoad = true;

	// Use this for initialization
	protected override void Awake () {
		base.Awake ();
		// Relies on ItemBase.Awake having set selector, which is why base.Awake runs first.
		innerSelector = selector.GetChild (0);

        tog.onValueChanged.AddListener((bool val)=>{
            if(val){
                ShowSelector();
            }else{
                HideSelector();
            }
        });
	}

    public override void ShowSelector()
    {
        base.ShowSelector();
        if (tog.isOn)
        {
            SectionControl.ChangeLayout(inputLayout);
            innerSelector.gameObject.SetActive(true);
        }
        else
        {
            innerSelector.gameObject.SetActive(false);
        }

        // The layout is applied once, on the first show with the toggle on, for example when a
        // saved true value turns the toggle on.
        if (_firstLoad && tog.isOn)
        {
            InputManager.SetInputConfiguration(inputLayout, PlayerID.One);
            _firstLoad = false;
        }

    }

    protected override void OnClickMethod()
    {
        if (innerSelector.gameObject.activeInHierarchy)
        {

            manager.SetSection(sectionName);
            SectionControl.StaticUpdateUI();
        }
        else
        {
            base.OnClickMethod();
            InputManager.SetInputConfiguration(inputLayout, PlayerID.One);
            SectionControl.ChangeLayout(inputLayout);
        }

    }
}
