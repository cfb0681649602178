// The start: prefabs (assets) that the game's code loads by path, built where a job needs them.
using UnityEngine;

public static class Prefabs
{
    // AudioManager's sound prefabs: an object whose AudioSource holds a blank clip.
    static readonly string[] sounds =
    {
        "bullet_hit_wall", "crystal_crush", "enemy_breaks_like_glass", "enemy_glass_hit_stun", "glass_bziu",
        "glass_piece", "gun_bounce_off_wall", "katana_bounce_1", "katana_bounce_2", "katana_bounce_3",
        "katana_bounce_last", "katana_wall_hit", "particle_disappear", "shatterable_shatter", "swordsliceAudio",
        "tir_braking",
    };

    // Particles that the code loads by path and places (Shatterable's impact and trail): a plain object.
    static readonly string[] particles =
    {
        "Particle Emitters/shatterableImpactParticles", "Particle Emitters/shatterableTrailingParticles",
    };

    public static void Register()
    {
        // AppRaycast (raycast.exe) splits this model into triangles: its art is not here, so the mesh is blank.
        Resources.PrefabBuilders["mad"] = () =>
        {
            GameObject prefab = new GameObject("mad");
            prefab.AddComponent<MeshFilter>().mesh = new Mesh();
            return prefab;
        };
        foreach (string path in particles)
        {
            string name = path.Substring(path.LastIndexOf('/') + 1);
            Resources.PrefabBuilders[path] = () => new GameObject(name);
        }
        foreach (string sound in sounds)
        {
            string path = "Sounds/" + sound;
            Resources.PrefabBuilders[path] = () =>
            {
                GameObject prefab = new GameObject(sound);
                prefab.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>(path);
                return prefab;
            };
        }
    }
}
