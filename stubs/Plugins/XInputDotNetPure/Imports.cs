// Stand-in for the XInputDotNetPure plug-in's native XInput calls: no pad is connected.
using System;

namespace XInputDotNetPure
{
	public static class Imports
	{
		// The result code XInput gives for a pad slot with nothing in it.
		public const uint ErrorDeviceNotConnected = 1167;

		public static uint XInputGamePadGetState(uint playerIndex, IntPtr state)
		{
			return ErrorDeviceNotConnected;
		}

		public static void XInputGamePadSetState(uint playerIndex, float leftMotor, float rightMotor)
		{
		}
	}
}
