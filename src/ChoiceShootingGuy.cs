/*
 * Holds an AI gunman still, with zero turn and look speeds, and keeps its weapon at minimum
 * alertness until Execute is called. Execute snaps its aim onto target, raises alertness to
 * maximum and attacks the target's position.
 */
using UnityEngine;

[RequireComponent(typeof(BriraroAiController))]
public class ChoiceShootingGuy : MonoBehaviour 
{
    public GameObject target;
    private BriraroAiWeapon weapon;

    private void Awake() 
    {
    
    }

	private void Start () 
	{
        GetComponent<BriraroAiController>().PickupWeapon(GetComponent<BriraroAiController>().PistolWeaponPrefab, null, true);
        GetComponent<BriraroAiController>().BodyRotationSpeed = 0f;
        GetComponent<BriraroAiController>().LookSpeed = 0f;
        weapon = GetComponent<BriraroAiController>().weapon;
	}

	private void Update () 
	{
	
	}

    /// <summary>
    /// Runs after every Update, holding alertness at minimum between executions.
    /// </summary>
    private void LateUpdate()
    {
        weapon.ForceMinWeaponAlertness();
    }

    public void Execute()
    {
        GetComponent<BriraroAiController>().InstantAimAtTarget(target);
        weapon.ForceMaxWeaponAlertness();
        weapon.Attack(target.transform.position);
    }
}
