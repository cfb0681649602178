// Stand-in for the LuaInterface plug-in: a Lua function held by C#, called with Call, handed on to NLua.
namespace LuaInterface
{
	public delegate object[] LuaFunction(params object[] args);

	public static class LuaFunctionExtensions
	{
		public static object[] Call(this LuaFunction function, params object[] args)
		{
			return function(args);
		}
	}

	// NLua makes one of these for each Lua function passed where C# takes a LuaFunction.
	class LuaFunctionCaller : NLua.Method.LuaDelegate
	{
		public object[] CallFunction(object[] args)
		{
			return Function.Call(args);
		}
	}
}
