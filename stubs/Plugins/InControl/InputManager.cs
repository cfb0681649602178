// Stand-in for the InControl plug-in: the devices; no pad is connected, so the one device is the keyboard and mouse.
using System.Collections.ObjectModel;

namespace InControl
{
	public static class InputManager
	{
		public static readonly InputDevice ActiveDevice = new InputDevice();

		public static readonly ReadOnlyCollection<InputDevice> Devices = new ReadOnlyCollection<InputDevice>(new[] { ActiveDevice });
	}
}
