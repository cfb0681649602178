using System.Reflection;

/// <summary>
/// A modifier from GameData: its id and the bool field of GameplayModifiers that it switches.
/// </summary>
public class ModInfo
{
    public int ID;
    public FieldInfo Mod;
}
