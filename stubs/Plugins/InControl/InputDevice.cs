// Stand-in for the InControl plug-in: the keyboard and mouse as a device with a pad's named controls.
// Keys, from how the game uses each control: Action1 F (attack, confirm; the game reads the left
// mouse button beside it), Action2 right mouse button or Q (throw, back), Action3 E (hotswitch,
// replay editor), Action4 R (restart), Button1 Space (jump), Start Escape (pause), Select Backspace
// (restart), RightBumper left mouse button (attack, locks the cursor), DPad arrow keys (menus),
// LeftStick W/A/S/D (walk), Direction W/A/S/D or arrows, RightStick mouse movement or J/L and I/K
// (look), AnyButton any of these buttons. LeftBumper, LeftTrigger and RightTrigger are pad-only
// (slow stick turn, second jump and attack buttons) and stay released.
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		static readonly KeyCode[] None = new KeyCode[0];

		public readonly string Name = "Keyboard/Mouse";
		public readonly InputControl Action1 = Button("F", KeyCode.F);
		public readonly InputControl Action2 = Button("Right Mouse Button", KeyCode.Mouse1, KeyCode.Q);
		public readonly InputControl Action3 = Button("E", KeyCode.E);
		public readonly InputControl Action4 = Button("R", KeyCode.R);
		public readonly InputControl Button1 = Button("Space", KeyCode.Space);
		public readonly InputControl LeftBumper = Button("");
		public readonly InputControl RightBumper = Button("Left Mouse Button", KeyCode.Mouse0);
		public readonly InputControl LeftTrigger = Button("");
		public readonly InputControl RightTrigger = Button("");
		public readonly InputControl DPadUp = Button("Up Arrow", KeyCode.UpArrow);
		public readonly InputControl DPadDown = Button("Down Arrow", KeyCode.DownArrow);
		public readonly InputControl DPadLeft = Button("Left Arrow", KeyCode.LeftArrow);
		public readonly InputControl DPadRight = Button("Right Arrow", KeyCode.RightArrow);
		public readonly InputControl LeftStickX = Axis(new[] { KeyCode.A }, new[] { KeyCode.D }, null);
		public readonly InputControl LeftStickY = Axis(new[] { KeyCode.S }, new[] { KeyCode.W }, null);
		public readonly InputControl RightStickX = Axis(new[] { KeyCode.J }, new[] { KeyCode.L }, "Mouse X");
		public readonly InputControl RightStickY = Axis(new[] { KeyCode.K }, new[] { KeyCode.I }, "Mouse Y");
		public readonly TwoAxisInputControl LeftStick;
		public readonly TwoAxisInputControl RightStick;
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl(
			Axis(new[] { KeyCode.A, KeyCode.LeftArrow }, new[] { KeyCode.D, KeyCode.RightArrow }, null),
			Axis(new[] { KeyCode.S, KeyCode.DownArrow }, new[] { KeyCode.W, KeyCode.UpArrow }, null));
		public readonly InputControl AnyButton = Button("", KeyCode.Mouse0, KeyCode.Mouse1, KeyCode.F, KeyCode.Q, KeyCode.E, KeyCode.R,
			KeyCode.Space, KeyCode.Escape, KeyCode.Backspace);
		readonly InputControl start = Button("Escape", KeyCode.Escape);
		readonly InputControl select = Button("Backspace", KeyCode.Backspace);

		internal InputDevice()
		{
			LeftStick = new TwoAxisInputControl(LeftStickX, LeftStickY);
			RightStick = new TwoAxisInputControl(RightStickX, RightStickY);
		}

		public InputControl GetControl(InputControlType type)
		{
			switch (type)
			{
				case InputControlType.Start: return start;
				case InputControlType.Select: return select;
				default: return Action2;
			}
		}

		// A keyboard has no motors.
		public void Vibrate(float leftMotor, float rightMotor)
		{
		}

		static InputControl Button(string handle, params KeyCode[] keys)
		{
			return new InputControl(handle, keys, None, null);
		}

		static InputControl Axis(KeyCode[] negative, KeyCode[] positive, string mouseAxis)
		{
			return new InputControl("", positive, negative, mouseAxis);
		}
	}
}
