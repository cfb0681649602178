/*
 * Hands out powerups through the child terminals. Each frame it checks whether any terminal has a
 * prefab assigned. While none does, it counts noPowerupTime down and then gives one random
 * terminal a random prefab. Terminals without a prefab are flagged Used.
 */
using UnityEngine;
using System.Collections.Generic;

public class PowerupTerminals : MonoBehaviour {

	private InstantiatorInteractiveObject[] terminals;
	public List<GameObject> PowerupPrefabs;
	public float defaultNoPowerupTime = 10f;
	public float noPowerupTime = 10f;

	// Use this for initialization
	void Start () {
		// Terminals are collected once here, so ones added under this object later are never seen.
		terminals = this.gameObject.GetComponentsInChildren<InstantiatorInteractiveObject> ();
	}
	
	// Update is called once per frame
	void Update () {
		// If no terminal holds a powerup, generate one
		bool freeSlot = false;
		for (int i = 0; i < terminals.Length; i++) {
			if(terminals[i].ObjectToInstantiate != null){
				// Despite its name, the flag means at least one terminal already holds a powerup.
				freeSlot = true;
			}else{
				terminals[i].Used = true;
			}
		}
		if (!freeSlot) {
			noPowerupTime -= Time.deltaTime;
			if(noPowerupTime < 0){
				AddRandomPowerupToRandomTerminal();
				// Resets to the literal 10 rather than to defaultNoPowerupTime.
				noPowerupTime = 10f;
			}
		}
	}

	void AddRandomPowerupToRandomTerminal(){
		InstantiatorInteractiveObject terminal = terminals[Random.Range(0,terminals.Length)];
		if (PowerupPrefabs != null && PowerupPrefabs.Count > 0) {
			terminal.Used = false;
			terminal.ObjectToInstantiate = PowerupPrefabs[Random.Range(0, PowerupPrefabs.Count)];
		} else {
			Debug.Log("No powerups in Terminals");
		}
	}
}
