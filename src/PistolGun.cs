/*
 * Logs a "2" to the action list builder and then fires the base gun as itself, sending kill
 * reports to the pistol achievement when that manager exists.
 */
using UnityEngine;

public class PistolGun : Gun {
	protected override void Fire(Ray ray, LayerMask mask, Gun weapon = null) {
		AnalProbe.ActionListBuilder.Append("2");
		base.Fire(ray, mask, this);
	}

	public override void ReportKill(int shotId = -1) {
		if (AchievementManager.Instance != null) {
			AchievementManager.Instance.PistolAchievement.PrimaryKill();
		}
	}

}
