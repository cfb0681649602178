/*
 * Creates a Lua VM, exposes a LuaBinding as the global "luabinding", runs LuaFileToLoad from
 * StreamingAssets, then calls MessageToLua. This works only if the script bound a function while
 * running.
 */
using UnityEngine;
using LuaInterface;

public class LuaManager : MonoBehaviour {

	private Lua luaVirtualMachine;
	public string LuaFileToLoad = "";

	public void Start()
	{
		LuaBinding binder = new LuaBinding();
		
		luaVirtualMachine = new Lua();
		luaVirtualMachine["luabinding"] = binder;

		luaVirtualMachine.DoFile(Application.streamingAssetsPath+ "/" + LuaFileToLoad);
		binder.MessageToLua();	
	}
}
