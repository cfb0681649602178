/*
 * Bridge object exposed to Lua. Lua calls MessageFromLua to write a log line, and C# calls
 * MessageToLua to run the Lua function bound through BindMessageFunction with "Hello".
 */
using System;
using LuaInterface;

public class LuaBinding
{
	public LuaFunction boundMessageFunction;

	public LuaBinding()
	{
	}

	public void BindMessageFunction( LuaFunction func )
	{
		boundMessageFunction = func;
	}

	/*
	 *	Called from Lua code
	 */
	public void MessageFromLua( String message )
	{
		UnityEngine.Debug.Log( message );
	}

	/*
	 *	Called from C#
	 */
	public void MessageToLua()
	{
		// A function must be bound first; otherwise boundMessageFunction is null.
		boundMessageFunction.Call( new Object[]{ "Hello" } );
	}
}
