/*
 * Drives one saved dropdown setting whose flags pick what a chosen index applies: language, screen
 * resolution, quality level or joystick layout. Awake fills the resolution options and relabels
 * quality dropdowns. Start wires the dropdown's open, close and change events, and each change
 * runs SetValue and then SectionBase.SaveItems. manager.locked is set while the list is open and
 * cleared when it closes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ItemDropdown : ItemSaved {
	public bool isLanguage = false;
    public bool isResolution = false;
    public bool isQuality = false;
    public bool isJoystickType = false;

	protected mDropdown dd;

	protected override void Awake ()
	{
		dd = transform.GetComponentInChildren<mDropdown>();
        InitOptions();
		base.Awake ();
	}

	void Start ()
	{		
		OnClick.AddListener(()=>{

				dd.Show();
                manager.locked = true;
			});
		
		if (dd == null) return;
		
		dd.onOpen.AddListener(()=>{
				manager.locked = true;
			});
			
		dd.onClose.AddListener(()=>{
				manager.locked = false;
			});
		

		dd.onValueChanged.AddListener(delegate(int val) {
			SetValue(val);
			SectionBase.SaveItems();
		});
	}

    public void InitOptions()
    {
        // PlayerPrefs.GetInt returns 0 when lang was never saved, giving the Language whose value
        // is 0.
        int defaultLanguage = PlayerPrefs.GetInt("lang");
        MenuTranslator.ActiveLanguage = (Language)defaultLanguage;

        if (isResolution)
        {
            dd.options.Clear();
            Resolution[] ares = mScreen.GetAvailableResolutions();
            foreach (Resolution res in ares)
            {
                Dropdown.OptionData op = new Dropdown.OptionData();
                // A 1920 by 1080 mode is listed as 1920x1080. The order matches
                // GetAvailableResolutions, which SetValue indexes with the chosen option.
                op.text = res.width + "x" + res.height;
                dd.options.Add(op);

            }

        }

        UpdateQualityUI();

    }
    private static void UpdateQualityUI()
    {
        // Every ItemDropdown found in the scene is visited, so one call relabels all quality
        // dropdowns, not just this one.
        ItemDropdown[] items = FindObjectsOfType<ItemDropdown>();
        foreach (ItemDropdown dd in items)
        {
            if (dd.isQuality && dd.GetDropDown() != null)
            {
                dd.GetDropDown().options.Clear();
                string[] names = QualitySettings.names;
                foreach (string name in names)
                {
                    Dropdown.OptionData op = new Dropdown.OptionData();
                    // A quality level named Fastest is looked up as menu_fastest, so the labels
                    // follow the active language.
                    op.text = MenuTranslator.GetTranslation("menu_" + name.ToLower());
                    dd.GetDropDown().options.Add(op);
                }
                dd.GetDropDown().RefreshShownValue();
            }

        }

    }

    public void ChangeLanguage(int val)
    {
        MenuTranslator.ActiveLanguage = (Language)val;
        MenuTranslator.UpdateUI();
        UpdateQualityUI();


    }

    public int GetValue()
    {
        return dd.value;
    }
    public void SetValue(int val)
    {
        Debug.Log("Setting "+saveName + ": "+val);
        // Clamps to the option range: with 3 options, 5 becomes 2 and -1 becomes 0. An empty list
        // gives -1, which the next line raises to 0.
        if (val >= dd.options.Count) val = dd.options.Count - 1;
        if (val < 0) val = 0;

        dd.value = val;
        if (isLanguage)
        {
            ChangeLanguage(val);
        }
        if (isResolution)
        {
            Resolution res = mScreen.GetAvailableResolutions()[val];
            Screen.SetResolution(res.width, res.height, true);
        }
        if (isQuality)
        {
            QualitySettings.SetQualityLevel(val,true);
        }
        if (isJoystickType)
        {
            SectionControl.StaticUpdateUI();
        }

    }

    public mDropdown GetDropDown()
    {
        return dd;
    }
}
