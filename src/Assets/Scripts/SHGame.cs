using Assets.Scripts.SHConsoleCommands;

namespace Assets.Scripts
{
    /// <summary>
    /// Game-wide state that outlives scenes: the quality settings with the level in use, and the
    /// debug console's commands.
    /// </summary>
    public class SHGame
    {
        private static SHGame instance;

        public SHQualitySettings QualitySettings = new SHQualitySettings();
        public ConsoleCommands ConsoleCommands = new ConsoleCommands();

        public static SHGame Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SHGame();
                }
                return instance;
            }
        }

        public SHQualitySettings.QualityLevel QualityLevel
        {
            get { return QualitySettings.Current; }
        }
    }
}
