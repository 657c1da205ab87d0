/*
 * Rebinds one named input action when its menu item is clicked. The click opens the control
 * section's popup and starts an InputManager scan chosen by bindType. The scan callback writes the
 * captured key or axis into player one's axis configuration. A successful capture starts the
 * popup's hide coroutine and saves the bindings through InputSave. A None key closes the popup
 * with ShowPopup(false) and leaves the binding as it was. The manager is cast to SectionControl
 * throughout, so any other manager type throws InvalidCastException.
 */
using UnityEngine;
using TeamUtility.IO;

public class ControlMapper : ItemBase {
    public enum JoystickButtons
    {
        None,TopBtn,BottomBtn,LeftBtn,RightBtn,LT,LB,RT,RB,LAnalog_VERTICAL,LAnalog_HORIZONTAL,RAnalog_VERTICAL,RAnalog_HORIZONTAL
    }
    public enum BindType
    {
        KayboardButton,MouseAxis,JoystickButton,JoystickAxis
    }

    /// <summary>
    /// Each key maps to a two-element string array; the four axis entries repeat one value in both
    /// slots.
    /// </summary>
    public static System.Collections.Generic.Dictionary<string, string[]> JoystickMappings = new System.Collections.Generic.Dictionary<string, string[]>(){
        {"Joystick1Button0",new string[]{"\u0181","\u0198"}},  //Ɓ,Ƙ
        {"Joystick1Button2",new string[]{"\u0183","\u019A"}},  //ƃ,ƚ
        {"Joystick1Button1",new string[]{"Ƃ","ƙ"}},  //Ƃ,ƙ
        {"Joystick1Button5",new string[]{"Ə","Ɠ"}},  //Ə,Ɠ
        {"Joystick1Button4",new string[]{"ƍ","Ƒ"}},  //ƍ,Ƒ
        {"Joystick1Button3",new string[]{"ƀ", "ƛ"}},  //ƀ,ƛ
        {"Joystick1Button7",new string[]{"Ǝ","ƒ"}},  //Ǝ,ƒ
        {"Joystick1Button6",new string[]{"ƌ","Ɛ"}},  //ƌ,Ɛ
        {"Axis0",new string[]{"ƕ","ƕ"}},  //ƕ,ƕ
        {"Axis1",new string[]{"Ɣ","Ɣ"}},  //Ɣ,Ɣ
        {"Axis4",new string[]{"Ɨ","Ɨ"}},  //Ɨ,Ɨ
        {"Axis2",new string[]{"Ɩ","Ɩ"}}   //Ɩ,Ɩ
    };

    /// <summary>
    /// Keys and values pair up both ways: 0 and 1 map to each other, as do 3 and 5.
    /// </summary>
    public static System.Collections.Generic.Dictionary<int, int> JoystickAxisMappings = new System.Collections.Generic.Dictionary<int, int>(){
        {0,1},{1,0},{3,5},{5,3}
    };

	public string actionName;
	public CMType type;
    public BindType bindType;
    public float BindTimeout = 10;

    public enum CMType{
		positive,
		negative,
		alt_positive,
		alt_negative
	};


    /// <summary>
    /// OnClick cannot be null here because ItemBase.Awake creates it before Start runs.
    /// </summary>
    void Start()
    {
        OnClick.AddListener(BindKey);
    }

    public void BindKey()
    {
        ((SectionControl)manager).ShowPopup(true);
        // The popup is shown before the scan starts and stays up until a scan callback closes it.
        switch (bindType)
        {
            case BindType.KayboardButton:
                KeyBoardScan();
                break;
            case BindType.MouseAxis:
                MouseScan();
                break;
            case BindType.JoystickButton:
                JoystickButtonScan();
                break;
            case BindType.JoystickAxis:
                JoystickAxisScan();
                break;
        }
    }


    void MouseScan()
    {
        InputManager.StartMouseAxisScan((int axis, object[] arg) =>
            {
                // Returning false for a negative axis value lets the scan keep running instead of
                // ending it.
                if (axis >= 0)
                {
                    AxisConfiguration i = InputManager.GetAxisConfiguration(PlayerID.One, actionName);
                    // Joystick 0 and the captured axis are written, and type is not consulted, so
                    // axis binds ignore CMType.
                    i.SetAnalogAxis(0, axis);
                    StartCoroutine(((SectionControl)manager).HidePopup());
                    InputSave();
                    return true;
                }
                return false;
            }, BindTimeout);
    }
    void JoystickAxisScan()
    {
        InputManager.StartJoystickAxisScan((int axis, object[] arg) =>
        {
             if (axis >= 0){
                AxisConfiguration i = InputManager.GetAxisConfiguration(PlayerID.One, actionName);
                i.SetAnalogAxis(0, axis);
                StartCoroutine(((SectionControl)manager).HidePopup());
                InputSave();
                return true;
             }
             return false;
        }, 0, BindTimeout);
    }

    void JoystickButtonScan()
    {
        InputManager.StartJoystickButtonScan((KeyCode key, object[] arg) =>
            {
                // A None key closes the popup and returns true, which ends the scan with both keys
                // left unchanged.
                if (key == KeyCode.None)
                {
                    ((SectionControl)manager).ShowPopup(false);
                    return true;
                }

                AxisConfiguration i = InputManager.GetAxisConfiguration(PlayerID.One, actionName);
                // Only positive writes the positive key; negative, alt_positive and alt_negative
                // all write the negative key.
                if (type == CMType.positive) i.positive = key; else i.negative = key;
                StartCoroutine(((SectionControl)manager).HidePopup());
                InputSave();
                return true;
            }, 0, BindTimeout);
    }

    void KeyBoardScan()
    {
        InputManager.StartKeyboardButtonScan((KeyCode key, object[] arg) =>
            {
                if (key == KeyCode.None)
                {
                    ((SectionControl)manager).ShowPopup(false);
                    return true;
                }

                AxisConfiguration i = InputManager.GetAxisConfiguration(PlayerID.One, actionName);
                if (type == CMType.positive) i.positive = key; else i.negative = key;
                StartCoroutine(((SectionControl)manager).HidePopup());
                InputSave();
                return true;
            }, BindTimeout);
    }


    void InputSave()
    {
        // Sets the input_changed flag to 1 and flushes PlayerPrefs before InputManager writes its
        // own configuration.
        PlayerPrefs.SetInt("input_changed", 1);
        PlayerPrefs.Save();
        InputManager.Save();
    }

    public string GetActionName()
    {
        // Returns the text before the first colon, so 'Jump:alt' gives 'Jump', and a name without
        // a colon comes back whole.
        if (!actionName.Contains(":")) {
            return actionName;
        }
        string[] arr = actionName.Split(':');
        return arr[0];
    }

}
