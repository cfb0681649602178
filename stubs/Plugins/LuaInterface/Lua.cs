// Stand-in for the LuaInterface plug-in: a Lua state, handed on to NLua; a Lua function given to C# arrives as a LuaFunction.
namespace LuaInterface
{
	public class Lua : NLua.Lua
	{
		public Lua()
		{
			RegisterLuaDelegateType(typeof(LuaFunction), typeof(LuaFunctionCaller));
		}
	}
}
