/*
 * Makes a weapon that pushes nearby rigidbodies for a short window after each ready attack: Attack
 * stamps lastAttackTime, and Update calls ForceHit every frame until 0.2 s have passed.
 */
using UnityEngine;

public class ForceShieldWeapon : Weapon
{
	private float ForceAddingDuration = 0.2f;

	protected override void Awake()
	{
		base.Awake();
	}

	public override void Attack(Ray ray, LayerMask mask)
	{
		if (isWeaponReady())
		{
			lastAttackTime = Time.time;
			SpeedupWeaponDraw();
			TimeControl.GetNewSimplifiedTimeShifter(attackTimeShiftDurationAmount.x, attackTimeShiftDurationAmount.y);

			AudioManager.Instance.PlayClip (SFXAttack, GameObject.FindWithTag ("Player").transform.position, channel: AudioManager.Instance.mixerSfxEnvironment);
		}
	}

	protected override void Update()
	{
		if (Time.time - lastAttackTime < ForceAddingDuration)
			ForceHit();

		base.Update();
	}

	private void ForceHit()
	{
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5);
		for (int i = 0; i < hitColliders.Length; i++)
		{
			if (hitColliders[i].GetComponent<Rigidbody>() != null)
				hitColliders[i].GetComponent<Rigidbody>().AddExplosionForce(0.05f, transform.position, 15, 0, ForceMode.Impulse);
		}
	}
}
