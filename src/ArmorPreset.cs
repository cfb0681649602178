/*
 * Named list of the body parts an armor setup covers; CheckBodyPart searches it linearly and
 * returns false for an empty list.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class ArmorPreset
{
    public string Name;
    public List<BodyMeshCutter.BodyPart> BodyParts = new List<BodyMeshCutter.BodyPart>();    

    public bool CheckBodyPart (BodyMeshCutter.BodyPart bodyPart)
    {
        for (int i = 0; i < BodyParts.Count; i++)
        {
            BodyMeshCutter.BodyPart bodyPartToCheck = BodyParts[i];
            if (bodyPartToCheck == bodyPart)
            {
                return true;
            }
        }

        return false;
    }
}
