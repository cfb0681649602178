/// <summary>
/// A civilian weapon type that adds nothing to BriraroAiWeapon.
/// </summary>
public class CivilianBriraroAiWeapon : BriraroAiWeapon
{
}
