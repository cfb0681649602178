/*
 * Removes a material name's last 11 characters; names shorter than 11 throw.
 */
using UnityEngine;

public class StringTools : MonoBehaviour {
	public static string PrepareMaterialName(string materialName)
	{
		return materialName.Remove(materialName.Length-11, 11);
	}
}
