/*
 * Lists five quality levels, from Undefined with directional lights off to XboxOne with the full
 * shadow distance, and keeps the one in use, which starts at the last entry.
 */
using System.Linq;

namespace Assets.Scripts
{
    /// <summary>
    /// The game's quality levels (how far directional lights cast shadows) and the one in use.
    /// </summary>
    public class SHQualitySettings
    {
        public enum QualityLevelID
        {
            Undefined,
            Low,
            Medium,
            High,
            XboxOne
        }

        public class DirectionalLightsQuality
        {
            public bool Enabled;
            public float ShadowDistanceFactor;
        }

        public class QualityLevel
        {
            public QualityLevelID ID;
            public int Index;
            public DirectionalLightsQuality DirectionalLights;

            public string Name
            {
                // The enum member's name, such as "XboxOne".
                get { return ID.ToString(); }
            }
        }

        /// <summary>
        /// Each Index equals the level's position here, so GetQualityLevel(2) returns Medium; the
        /// shadow factor climbs by 0.25 from Low to XboxOne.
        /// </summary>
        public QualityLevel[] AvailableQualityLevels = new QualityLevel[]
        {
            NewLevel(QualityLevelID.Undefined, 0, false, 0f),
            NewLevel(QualityLevelID.Low, 1, true, 0.25f),
            NewLevel(QualityLevelID.Medium, 2, true, 0.5f),
            NewLevel(QualityLevelID.High, 3, true, 0.75f),
            NewLevel(QualityLevelID.XboxOne, 4, true, 1f)
        };

        public QualityLevel Current;

        public SHQualitySettings()
        {
            Current = AvailableQualityLevels.Last();
        }

        public QualityLevel GetQualityLevel(int index)
        {
            // An index outside 0 to 4 throws IndexOutOfRangeException.
            return AvailableQualityLevels[index];
        }

        public void SetQualityLevel(QualityLevelID id)
        {
            // Every defined ID has an entry; a value cast from outside the enum makes First throw
            // InvalidOperationException.
            Current = AvailableQualityLevels.First(level => level.ID == id);
        }

        private static QualityLevel NewLevel(QualityLevelID id, int index, bool lights, float shadowDistanceFactor)
        {
            return new QualityLevel
            {
                ID = id,
                Index = index,
                DirectionalLights = new DirectionalLightsQuality { Enabled = lights, ShadowDistanceFactor = shadowDistanceFactor }
            };
        }
    }
}
