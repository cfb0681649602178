// The legacy menu's level list (scene MenuNC, right of the IntroScreen): a MenuScreen that lists GameData's story levels.
public class LevelsScreen : MenuScreen
{
}
