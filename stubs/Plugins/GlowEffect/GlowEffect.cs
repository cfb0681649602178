// Stand-in for the glow image effect plug-in: keeps its tint; draws nothing.
using UnityEngine;

public class GlowEffect : MonoBehaviour
{
	public Color glowTint;
}
