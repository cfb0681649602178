/*
 * Thin static wrapper over native XInput calls that reads pad state and sets vibration. GetState
 * allocates an unmanaged buffer sized for RawState, lets the native call fill it, copies it into a
 * managed struct and frees the buffer before building the state.
 */
using System;
using System.Runtime.InteropServices;

namespace XInputDotNetPure
{
	public class GamePad
	{
		public static GamePadState GetState( PlayerIndex playerIndex )
		{
			return GetState( playerIndex, GamePadDeadZone.IndependentAxes );
		}


		public static GamePadState GetState( PlayerIndex playerIndex, GamePadDeadZone deadZone )
		{
			IntPtr ptrState = Marshal.AllocHGlobal( Marshal.SizeOf( typeof( GamePadState.RawState ) ) );
			uint tempResult = Imports.XInputGamePadGetState( (uint)playerIndex, ptrState );
			GamePadState.RawState rawState = (GamePadState.RawState)Marshal.PtrToStructure( ptrState, typeof( GamePadState.RawState ) );
			Marshal.FreeHGlobal( ptrState );

			// A zero result is treated as a connected pad.
			return new GamePadState( tempResult == 0u, rawState, deadZone );
		}


		public static void SetVibration( PlayerIndex playerIndex, float leftMotor, float rightMotor )
		{
			Imports.XInputGamePadSetState( (uint)playerIndex, leftMotor, rightMotor );
		}
	}
}
