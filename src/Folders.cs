/*
 * On Awake, finds eight scene objects by name and stores their transforms in static fields that
 * any code can read afterwards.
 */
using UnityEngine;

public class Folders : MonoBehaviour
{
    private void Awake()
    {
        // GameObject.Find sees only active objects and returns null when nothing matches, which
        // makes .transform throw. Each named object must therefore exist and be active.
        Folders.Particles = GameObject.Find("Particles").transform;
        Folders.Bullets = GameObject.Find("Bullets").transform;
        Folders.Trails = GameObject.Find("Trails").transform;
        Folders.Decals = GameObject.Find("Decals").transform;
        Folders.Pickups = GameObject.Find("Pickups").transform;
        Folders.Audio = GameObject.Find("Audio").transform;
        Folders.Debris = GameObject.Find("Debris").transform;
        Folders.AI = GameObject.Find("AI").transform;
    }

    public static Transform Particles;

    public static Transform Bullets;

    public static Transform Trails;

    public static Transform Decals;

    public static Transform Pickups;

    public static Transform Audio;

    public static Transform Debris;

    public static Transform AI;
}
