/// <summary>
/// A melee weapon whose GetWeaponAlertness always returns zero.
/// </summary>
public class MeleeBriraroAiWeapon : BriraroAiWeapon
{
	public override float GetWeaponAlertness()
	{
		return 0f;
	}
}
