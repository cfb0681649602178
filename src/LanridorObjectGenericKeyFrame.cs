/*
 * Serializable base record holding a mimic's type and id, with virtual save, reload and material
 * hooks that do nothing here; IsWeaponKeyFrame always returns false.
 */
using System;
using UnityEngine;

using InControl;
using SHReplays;

[Serializable]
public class LanridorObjectGenericKeyFrame
{
    public LanridorMimicType type;
    public int id;
    
	public bool isDouble; //additional parameter

	public LanridorObjectGenericKeyFrame()
	{
	
	}

    public virtual void SaveAdditionalInfo()
    {

    }

    public virtual void Reload()
    {

    }

    public virtual void AddMaterialValue(string name, float value)
    {

    }

    public bool IsWeaponKeyFrame()
    {
        //deprecated, weapon keyframes are no longer used
        return false;
    }
}
