/*
 * In Awake, before any Start runs, arms the attached AI controller with its melee weapon prefab.
 */
using UnityEngine;

[RequireComponent(typeof(BriraroAiController))]
public class ChoiceKneelingGuy : MonoBehaviour 
{
    private void Awake() 
    {
        GetComponent<BriraroAiController>().PickupWeapon(GetComponent<BriraroAiController>().MeleeWeaponPrefab, null, true);
    }

	private void Start () 
	{
	}

	private void Update () 
	{
	
	}
}
