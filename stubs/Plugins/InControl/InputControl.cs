// Stand-in for the InControl plug-in: one control of a device, read from the engine's keys and mouse.
using System;
using UnityEngine;

namespace InControl
{
	public class InputControl
	{
		public readonly string Handle;
		readonly KeyCode[] positiveKeys;
		readonly KeyCode[] negativeKeys;
		readonly string mouseAxis;

		internal InputControl(string handle, KeyCode[] positiveKeys, KeyCode[] negativeKeys, string mouseAxis)
		{
			Handle = handle;
			this.positiveKeys = positiveKeys;
			this.negativeKeys = negativeKeys;
			this.mouseAxis = mouseAxis;
		}

		public float Value
		{
			get
			{
				float value = (Any(positiveKeys, Input.GetKey) ? 1f : 0f) - (Any(negativeKeys, Input.GetKey) ? 1f : 0f);
				if (mouseAxis != null)
				{
					value += Input.GetAxis(mouseAxis);
				}
				return value;
			}
		}

		public bool IsPressed
		{
			get { return Value != 0f; }
		}

		/// <summary>
		/// Needs a key going down this frame, so mouse motion never counts; InControl counts any
		/// change of the control to pressed.
		/// </summary>
		public bool WasPressed
		{
			get { return IsPressed && (Any(positiveKeys, Input.GetKeyDown) || Any(negativeKeys, Input.GetKeyDown)); }
		}

		public bool WasReleased
		{
			get { return !IsPressed && (Any(positiveKeys, Input.GetKeyUp) || Any(negativeKeys, Input.GetKeyUp)); }
		}

		public static implicit operator bool(InputControl control)
		{
			return control.IsPressed;
		}

		public static implicit operator float(InputControl control)
		{
			return control.Value;
		}

		static bool Any(KeyCode[] keys, Func<KeyCode, bool> test)
		{
			foreach (var key in keys)
			{
				if (test(key))
				{
					return true;
				}
			}
			return false;
		}
	}
}
