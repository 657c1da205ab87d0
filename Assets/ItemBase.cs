using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using DG.Tweening;
#if ((UNITY_4_3 || UNITY_4_5 ||  UNITY_4_6 || UNITY_4_7))
#else
using UnityEngine.SceneManagement;
#endif

public class ItemBase : MonoBehaviour, IPointerEnterHandler, IPointerClickHandler {
	public int index = 0;
	protected Transform selector;
	public UnityEvent OnClick;
	protected SectionBase manager;

    protected virtual void Awake()
    {
		if (OnClick == null) OnClick = new UnityEvent();
        selector = transform.GetChild(0);
        HideSelector();
    }

    public virtual void ShowSelector()
    {
        manager.HideAll();
        selector.gameObject.SetActive(true);
    }
    public virtual void HideSelector()
    {
        selector.gameObject.SetActive(false);
    }
    public void OnClickInvoke() //can't pass UI event to this class, so use this method to invoke manually
    {
        if(OnClick != null) OnClick.Invoke();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        OnClickInvoke();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (manager == null) return;
        manager.Show(index);
    }

    public void SetManager(SectionBase sb)
    {
        manager = sb;
    }

    public SectionBase GetManager()
    {
        return manager;
    }
}
