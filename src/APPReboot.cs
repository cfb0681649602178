/*
 * An empty view: its constructor adds nothing and it overrides nothing.
 */
using InControl;
using UnityEngine;

public class APPReboot : SHGUIview
{
	public APPReboot()
	{
	}
}
