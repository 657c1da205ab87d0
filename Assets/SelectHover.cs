/*
 * Forwards EventSystem pointer-enter and pointer-click callbacks on this object to two UnityEvents
 * assigned in the inspector.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectHover: MonoBehaviour, IPointerEnterHandler, IPointerClickHandler{
	public UnityEngine.Events.UnityEvent OnMouseOver;
	public UnityEngine.Events.UnityEvent OnMouseClick;

	public void OnPointerClick (PointerEventData eventData) {
		if (OnMouseClick != null)
			OnMouseClick.Invoke ();
	}

	public void OnPointerEnter (PointerEventData eventData) {
		if (OnMouseOver != null)
			OnMouseOver.Invoke ();
	}
}
