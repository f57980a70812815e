// Stand-in for UnityEngine.UI.Selectable, Button, Toggle, Dropdown and InputField (the engine is not
// here): their state and events. A pointer click (sent through ExecuteEvents) presses a Button or
// flips a Toggle when they are active and interactable; the host sets Dropdown.value and
// InputField.text as a player would pick or type.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool m_Interactable = true;

		public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }

		public virtual bool IsInteractable() { return m_Interactable; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value) return;
				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (eventData.button != PointerEventData.InputButton.Left) return;
			if (!IsActive() || !IsInteractable()) return;
			isOn = !isOn;
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			[SerializeField] string m_Text;

			public OptionData() { }
			public OptionData(string text) { m_Text = text; }

			public string text { get { return m_Text; } set { m_Text = value; } }
		}

		[Serializable]
		public class DropdownEvent : UnityEvent<int> { }

		[SerializeField] List<OptionData> m_Options = new List<OptionData>();
		[SerializeField] int m_Value;
		[SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();

		public List<OptionData> options { get { return m_Options; } set { m_Options = value; } }

		public DropdownEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		// As in the engine: ignored while there are no options, clamped to them, and raises
		// onValueChanged only when it changes.
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0) return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				m_OnValueChanged.Invoke(m_Value);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		[SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }

		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

		public string text
		{
			get { return m_Text; }
			set
			{
				if (m_Text == value) return;
				m_Text = value ?? "";
				m_OnValueChanged.Invoke(m_Text);
			}
		}
	}
}
