// Stand-in for the XInputDotNetPure plug-in: the state GamePad.GetState builds from a native read.
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public enum PlayerIndex
	{
		One,
		Two,
		Three,
		Four
	}

	public enum GamePadDeadZone
	{
		IndependentAxes
	}

	/// <summary>
	/// Unlike XInputDotNetPure's, this keeps the read but exposes none of it: no IsConnected,
	/// buttons, sticks or triggers.
	/// </summary>
	public struct GamePadState
	{
		[StructLayout(LayoutKind.Sequential)]
		public struct RawState
		{
			public uint dwPacketNumber;
			public ushort wButtons;
			public byte bLeftTrigger;
			public byte bRightTrigger;
			public short sThumbLX;
			public short sThumbLY;
			public short sThumbRX;
			public short sThumbRY;
		}

		private bool isConnected;
		private RawState raw;
		private GamePadDeadZone deadZone;

		public GamePadState(bool isConnected, RawState rawState, GamePadDeadZone deadZone)
		{
			this.isConnected = isConnected;
			raw = rawState;
			this.deadZone = deadZone;
		}
	}
}
