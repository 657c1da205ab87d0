// Stand-in for UnityEngine.Events, UnityEngine.EventSystems and UnityEngine.UI: events with
// persistent and runtime listeners, and the controls' values and value-changed events. Nothing is
// drawn. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	internal class PersistentCall { public Object target; public string method; public object argument; }

	public abstract class UnityEventBase
	{
		internal List<PersistentCall> persistent = new List<PersistentCall>();
		internal UnityEventBase Copy(Func<Object, Object> remap)
		{
			var c = (UnityEventBase)MemberwiseClone();
			c.persistent = persistent.Select(p => new PersistentCall { target = remap(p.target), method = p.method, argument = p.argument is Object o ? remap(o) : p.argument }).ToList();
			c.CopyListeners();
			return c;
		}
		internal abstract void CopyListeners();
		protected void InvokePersistent(object dynamicArg, bool dynamic)
		{
			foreach (var p in persistent.ToArray())
			{
				if (!p.target) continue;
				object arg = dynamic ? dynamicArg : p.argument;
				var m = p.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
					.FirstOrDefault(x => x.Name == p.method && x.GetParameters().Length == (arg == null ? 0 : 1));
				if (m == null) throw new MissingMethodException(p.target.GetType().Name, p.method);
				m.Invoke(p.target, arg == null ? null : new[] { Convert(arg, m.GetParameters()[0].ParameterType) });
			}
		}
		static object Convert(object a, Type t) => t.IsInstanceOfType(a) ? a : a is IConvertible ? System.Convert.ChangeType(a, t) : a;
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) => calls.Add(call);
		public void Invoke() { InvokePersistent(null, false); foreach (var c in calls.ToArray()) c(); }
		internal override void CopyListeners() { calls = new List<UnityAction>(calls); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) => calls.Add(call);
		public void Invoke(T0 arg) { InvokePersistent(arg, true); foreach (var c in calls.ToArray()) c(arg); }
		internal override void CopyListeners() { calls = new List<UnityAction<T0>>(calls); }
	}
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { public PointerEventData(EventSystem eventSystem) { } }
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }

	public class EventSystem : MonoBehaviour
	{
		static EventSystem _current;
		public static EventSystem current { get => _current ? _current : null; set => _current = value; }
		public GameObject currentSelectedGameObject { get; private set; }
		void Awake() { if (!current) current = this; }
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
	}
}

namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 anchoredPosition { get => new Vector2(localPosition.x, localPosition.y); set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
		/// <summary>
		/// Centred on sizeDelta as if the pivot were in the middle and the anchors joined. Unity's
		/// rect follows the real pivot and anchors.
		/// </summary>
		public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public class UIBehaviour : MonoBehaviour { }

	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}
	public class Image : Graphic { }
	public class Text : Graphic { public string text = ""; }

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public virtual void Select() { if (EventSystem.current) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] bool m_IsOn;
		public bool isOn { get => m_IsOn; set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
	}

	public class Slider : Selectable
	{
		[SerializeField] float m_Value;
		/// <summary>
		/// Always clamps to 0 to 1 and raises no event. Unity's Slider clamps to its minValue and
		/// maxValue and invokes onValueChanged.
		/// </summary>
		public float value { get => m_Value; set => m_Value = Mathf.Clamp01(value); }
	}

	public class Scrollbar : Selectable
	{
		[Serializable] public class ScrollEvent : UnityEvent<float> { }
		public ScrollEvent onValueChanged = new ScrollEvent();
		[SerializeField] float m_Value;
		public float value { get => m_Value; set { float v = Mathf.Clamp01(value); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); } }
	}

	public class Dropdown : Selectable
	{
		[Serializable] public class OptionData { public string text; }
		[Serializable] public class DropdownEvent : UnityEvent<int> { }
		public DropdownEvent onValueChanged = new DropdownEvent();
		public List<OptionData> options = new List<OptionData>();
		[SerializeField] int m_Value;
		GameObject list;
		public int value
		{
			get => m_Value;
			set { int v = Math.Max(0, Math.Min(value, options.Count - 1)); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
		/// <summary>
		/// Does nothing here, whereas Unity's Dropdown refreshes its caption from the selected
		/// option.
		/// </summary>
		public void RefreshShownValue() { }
		/// <summary>Opens the option list.</summary>
		public void Show() { if (list == null) list = CreateDropdownList(null); }
		/// <summary>Closes the option list.</summary>
		public void Hide() { if (list != null) { DestroyDropdownList(list); list = null; } }
		/// <summary>
		/// Makes a bare object, whereas Unity builds the list from the dropdown's template.
		/// </summary>
		protected virtual GameObject CreateDropdownList(GameObject template) => new GameObject("Dropdown List");
		protected virtual void DestroyDropdownList(GameObject dropdownList) => Destroy(dropdownList);
	}

	public class ScrollRect : UIBehaviour { }
	public class VerticalLayoutGroup : UIBehaviour { }
}
