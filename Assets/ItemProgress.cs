/*
 * Wraps a child Scrollbar as a saved slider value. Every scrollbar change saves all items, and
 * selecting the item gives the scrollbar focus while showing two notification children.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ItemProgress: ItemSaved {
    public Transform notifications;
    protected Scrollbar sb;


    void Start () {
        sb = transform.GetComponentInChildren<Scrollbar>();
        sb.onValueChanged.AddListener((float val)=>{
            SectionBase.SaveItems();
        });

	}
    static UnityAction<float> bz;
	// Update is called once per frame
	void Update () {
	}

    public override void ShowSelector()
    {
        base.ShowSelector();
        // Makes the scrollbar the EventSystem's selected object; HideSelector clears that
        // selection again.
        sb.Select();
        if (notifications != null)
        {
            // Expects the first child of notifications to have at least two children, each with a
            // TextTranslator below it. The text is refreshed before each child is shown.
            notifications.GetChild(0).GetChild(0).gameObject.GetComponentInChildren<TextTranslator>().UpdateUI();
            notifications.GetChild(0).GetChild(0).gameObject.SetActive(true);
            notifications.GetChild(0).GetChild(1).gameObject.GetComponentInChildren<TextTranslator>().UpdateUI();
            notifications.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }

    }
    public override void HideSelector()
    {
        base.HideSelector();
        EventSystem.current.SetSelectedGameObject(null);
        if (notifications != null)
        {
            notifications.GetChild(0).GetChild(0).gameObject.SetActive(false);
            notifications.GetChild(0).GetChild(1).gameObject.SetActive(false);
        }
    }

    public float GetValue()
    {
        return sb.value;
    }
    public void SetValue(float val)
    {
        sb.value = val;
    }
}
