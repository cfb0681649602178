using UnityEngine;

// The biped rig component that BodyMeshCutter looks up on an enemy's body.
public class Biped : MonoBehaviour
{
}
