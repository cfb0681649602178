using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Probe points saved for a level, so AIEnvironment need not sample the navmesh again. They are
/// read from Resources/NavMesh/&lt;level name&gt;, one "x y z" point per line.
/// </summary>
public static class SHNavMesh
{
    public class SavedData
    {
        public List<EnvironmentProbe> EnvironmentProbes = new List<EnvironmentProbe>();
    }

    /// <summary>
    /// Null when nothing is saved for the loaded level.
    /// </summary>
    public static SavedData LoadData()
    {
        TextAsset asset = Resources.Load<TextAsset>("NavMesh/" + Application.loadedLevelName);
        if (asset == null)
        {
            return null;
        }
        SavedData data = new SavedData();
        foreach (string line in asset.text.Split('\n'))
        {
            string[] parts = line.Trim().Split(' ');
            if (parts.Length != 3)
            {
                continue;
            }
            Vector3 position = new Vector3(
                float.Parse(parts[0], CultureInfo.InvariantCulture),
                float.Parse(parts[1], CultureInfo.InvariantCulture),
                float.Parse(parts[2], CultureInfo.InvariantCulture));
            data.EnvironmentProbes.Add(new EnvironmentProbe(position));
        }
        return data;
    }
}
