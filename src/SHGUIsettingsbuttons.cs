/*
 * Settings menu rows, each editing one public field of the Settings class. The base button finds
 * that field by reflection from a name and a type, and passes each activate, deactivate,
 * increment, decrement and change event to an optional callback. Each subclass keeps a local copy
 * of the value, changes it, writes it back to Settings.Instance and refreshes its suffix label
 * through Value. Only then does it call the base method, so callbacks already see the new setting.
 */
using System;
using System.Reflection;
using System.Text;
using UnityEngine;

public class SHGUISettingsButton : SHGUIcommanderbutton
{
	public string dateName;

	public string displayName;

	public string offset;

	public FieldInfo fieldInfo;

	public Action onActivate;

	public Action onDeactivate;

	public Action onIncrement;

	public Action onDecrement;

	public Action onChange;

	private Type buttonType;

	public SHGUISettingsButton(string fieldName, Type bType, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, Action change = null)
		: base(displayName)
	{
		if (displayName == null)
		{
			displayName = fieldName;
		}
		this.displayName = displayName;
		dateName = fieldName;
		onActivate = activate;
		onDeactivate = deactivate;
		onIncrement = increment;
		onDecrement = decrement;
		onChange = change;
		buttonType = bType;
		GetField();
	}

	/// <summary>
	/// Takes the first public field of Settings whose name and type both match; fieldInfo stays
	/// null when none does.
	/// </summary>
	public void GetField()
	{
		FieldInfo[] fields = typeof(Settings).GetFields();
		for (int i = 0; i < fields.Length; i++)
		{
			if (fields[i].FieldType == buttonType && fields[i].Name == dateName)
			{
				fieldInfo = fields[i];
				break;
			}
		}
	}

	public virtual string Value()
	{
		return "1.0";
	}

	public override void Activate()
	{
		if (onActivate != null)
		{
			onActivate();
		}
	}

	public override void Deactiavate()
	{
		if (onDeactivate != null)
		{
			onDeactivate();
		}
	}

	public override void Increment()
	{
		if (onIncrement != null)
		{
			onIncrement();
		}
	}

	public override void Decrement()
	{
		if (onDecrement != null)
		{
			onDecrement();
		}
	}

	public override void OnChange()
	{
		if (onChange != null)
		{
			onChange();
		}
	}
}
public class SHGUIFloatButton : SHGUISettingsButton
{
	private float dataObject;

	private float stepValue;

	private float minValuie;

	private float maxValue;

	public SHGUIFloatButton(string fieldName, float savedValue, float step, float min, float max, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null)
		: base(fieldName, typeof(float), displayName, activate, deactivate, increment, decrement, null)
	{
		// savedValue only seeds the local copy and the label; Settings is not written until the
		// first step.
		dataObject = savedValue;
		stepValue = step;
		minValuie = min;
		maxValue = max;
		Value();
	}

	public override void Increment()
	{
		dataObject += stepValue;
		// Clamping makes the ends land exactly on min or max, which the equality tests in Value
		// rely on to drop an arrow.
		dataObject = Mathf.Clamp(dataObject, minValuie, maxValue);
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
		base.Increment();
	}

	public override void Decrement()
	{
		dataObject -= stepValue;
		dataObject = Mathf.Clamp(dataObject, minValuie, maxValue);
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
		base.Decrement();
	}

	/// <summary>
	/// Arrows show which directions remain. With min 0 and max 1, 0.0 gives "  0.0  &gt;", 1.0
	/// gives "&lt; 1.0   " and 0.5 gives "&lt; 0.5  &gt;", each eight characters wide. Resetting
	/// fade and setting fadingIn replays the label's fade-in on every change.
	/// </summary>
	public override string Value()
	{
		string label = string.Empty;
		label = ((!(dataObject == maxValue)) ? ((!(dataObject == minValuie)) ? ("< " + dataObject.ToString("0.0") + "  >") : ("  " + dataObject.ToString("0.0") + "  >")) : ("< " + dataObject.ToString("0.0") + "   "));
		suffixView.text = label;
		suffixView.fade = 0f;
		suffixView.fadingIn = true;
		return label;
	}
}
public class SHGUIBoolButton : SHGUISettingsButton
{
	private bool dataObject;

	public SHGUIBoolButton(string fieldName, bool savedValue, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, Action change = null)
		: base(fieldName, typeof(bool), displayName, activate, deactivate, increment, decrement, change)
	{
		dataObject = savedValue;
		Value();
	}

	/// <summary>
	/// Sets the value and the label without firing any callback.
	/// </summary>
	public override void SetValue(bool on)
	{
		dataObject = on;
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
	}

	/// <summary>
	/// Increment, Decrement and OnChange all toggle, so either direction flips the setting.
	/// </summary>
	public override void Increment()
	{
		dataObject = !dataObject;
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
		base.Increment();
	}

	public override void Decrement()
	{
		dataObject = !dataObject;
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
		base.Decrement();
	}

	public override void OnChange()
	{
		dataObject = !dataObject;
		fieldInfo.SetValue(Settings.Instance, dataObject);
		Value();
		base.OnChange();
	}

	public override string Value()
	{
		suffixView.text = (dataObject ? "SHGUISettingsButton.01.ACTIVE".T() : ">------<");
		suffixView.fade = 0f;
		suffixView.fadingIn = true;
		return dataObject ? "SHGUISettingsButton.01.ACTIVE".T() : ">------<";
	}
}
public class SHGUIEnumButton<T> : SHGUISettingsButton where T : struct, IComparable, IConvertible, IFormattable
{
	private T enumeration;

	private T first;

	private T last;

	/// <summary>
	/// By default the only hidden name is the empty string, which no enum member has, so every
	/// value is shown; dontShow replaces this list.
	/// </summary>
	private string[] hiddenValue = new string[1] { string.Empty };

	public SHGUIEnumButton(string fieldName, T savedValue, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, string[] dontShow = null)
		: base(fieldName, typeof(T), displayName, activate, deactivate, increment, decrement, null)
	{
		enumeration = savedValue;
		hiddenValue = dontShow ?? hiddenValue;
		GetEnum();
		Value();
	}

	private bool Display(string name)
	{
		for (int i = 0; i < hiddenValue.Length; i++)
		{
			if (hiddenValue[i] == name)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Records the first and last shown values in the order Enum.GetValues returns them; these
	/// decide which arrows the label drops.
	/// </summary>
	private void GetEnum()
	{
		bool flag = false;
		T[] array = (T[])Enum.GetValues(typeof(T));
		foreach (T val in array)
		{
			if (!flag && Display(val.ToString()))
			{
				first = val;
				flag = true;
			}
			if (Display(val.ToString()))
			{
				last = val;
			}
		}
	}

	public override void Increment()
	{
		// Moves to the next shown value after the current one. At the last shown value nothing
		// follows, so the value stays the same and is written back unchanged.
		bool flag = false;
		T[] array = (T[])Enum.GetValues(typeof(T));
		foreach (T val2 in array)
		{
			if (flag && Display(val2.ToString()))
			{
				enumeration = val2;
				break;
			}
			if (val2.ToString() == enumeration.ToString())
			{
				flag = true;
			}
		}
		fieldInfo.SetValue(Settings.Instance, enumeration);
		Value();
		base.Increment();
	}

	public override void Decrement()
	{
		// Keeps the last shown value that comes before the current one, so at the first shown
		// value it stays put. Values are matched by name.
		T val = enumeration;
		T[] array = (T[])Enum.GetValues(typeof(T));
		foreach (T val2 in array)
		{
			if (val2.ToString() == enumeration.ToString())
			{
				break;
			}
			if (Display(val2.ToString()))
			{
				val = val2;
			}
		}
		enumeration = val;
		fieldInfo.SetValue(Settings.Instance, enumeration);
		Value();
		base.Decrement();
	}

	public override string Value()
	{
		// The label is read back from Settings, so it follows the stored field rather than only
		// this button's local copy.
		enumeration = (T)fieldInfo.GetValue(Settings.Instance);
		StringBuilder stringBuilder = new StringBuilder("        ");
		// The field is eight columns wide: the last value gets only '<' ("<       "), the first
		// gets only '>' ("       >"), and any other value gets both ("<      >"). If only one
		// value is shown, the last branch wins.
		if (last.ToString() == enumeration.ToString())
		{
			stringBuilder.Remove(0, 1);
			stringBuilder.Insert(0, "<");
		}
		else if (first.ToString() == enumeration.ToString())
		{
			stringBuilder.Remove(6, 1);
			stringBuilder.Insert(7, ">");
		}
		else
		{
			stringBuilder.Remove(0, 1);
			stringBuilder.Remove(6, 1);
			stringBuilder.Insert(0, "<");
			stringBuilder.Insert(7, ">");
		}
		// A name longer than the six letters between the marks is cut to them.
		string name = enumeration.ToString().Substring(0, Math.Min(6, enumeration.ToString().Length));
		int num = 0;
		if (name.Length % 2 == 0)
		{
			num = 1;
		}
		// Inserting the name and then removing as many spaces after it keeps the width at 8 and
		// centers the name: "High" goes in at 3 - 2 + 1 = 2, giving "< High >".
		stringBuilder.Insert((stringBuilder.Length - 2) / 2 - name.Length / 2 + num, name);
		stringBuilder.Remove((stringBuilder.Length - 2) / 2 - name.Length / 2 + name.Length - num, name.Length);
		suffixView.text = stringBuilder.ToString();
		suffixView.fade = 0f;
		suffixView.fadingIn = true;
		return ">------<";
	}
}
public class SHGUIResolutionButton : SHGUISettingsButton
{
	private Resolution dataObject;

	private int index;

	private int supportedResolutionCount;

	public SHGUIResolutionButton(string fieldName, Resolution savedValue, string displayName = null, Action activate = null, Action deactivate = null, Action increment = null, Action decrement = null, Action change = null)
		: base(fieldName, typeof(Resolution), displayName, activate, deactivate, increment, decrement, change)
	{
		dataObject = savedValue;
		// The count is taken once here and bounds every later step.
		supportedResolutionCount = Screen.resolutions.Length;
		GetCurrentIndex();
		Value();
	}

	private void GetCurrentIndex()
	{
		// Finds the first supported resolution with the same width and height; if none matches,
		// index stays 0.
		for (int i = 0; i < supportedResolutionCount; i++)
		{
			if (dataObject.height == Screen.resolutions[i].height && dataObject.width == Screen.resolutions[i].width)
			{
				index = i;
				break;
			}
		}
	}

	public override void Increment()
	{
		// Steps stop at either end of the list without wrapping, and no callback fires when a step
		// is refused.
		if (supportedResolutionCount - 1 != index)
		{
			dataObject = Screen.resolutions[++index];
			fieldInfo.SetValue(Settings.Instance, dataObject);
			Value();
			base.Increment();
		}
	}

	public override void Decrement()
	{
		if (index != 0)
		{
			dataObject = Screen.resolutions[--index];
			fieldInfo.SetValue(Settings.Instance, dataObject);
			Value();
			base.Decrement();
		}
	}

	public override string Value()
	{
		// The label reads width x height, for example "1920x1080".
		StringBuilder stringBuilder = new StringBuilder(dataObject.width.ToString() + "x" + dataObject.height.ToString());
		suffixView.text = stringBuilder.ToString();
		suffixView.fade = 0f;
		suffixView.fadingIn = true;
		return string.Empty;
	}
}
