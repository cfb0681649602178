/*
 * Records an enemy body by handing each body part to its own SHSkinnedMeshMimicObject, while its
 * own timeline list stays empty. The part objects are created on the first Acquire and reused on
 * later ones; every Acquire points each part's LanridorThis at the matching part mimic and part
 * object. Release, RecordFrame, UpdateMimicObject, PrepareMimicObjectInternal and OnDestroy run
 * the base behaviour and then walk BodyParts (OnDestroy does the parts first), so Acquire must
 * have run before any of them. The part count comes from the LanridorThis given to the first
 * Acquire.
 */
namespace SHReplays
{
	public class SHEnemyBodyMimicObject : SHMimicObject
	{
		public SHSkinnedMeshMimicObject[] BodyParts;

		public SHEnemyBodyMimicObject()
		{
		}

		protected override void InitTimelines(LanridorThis lanridorThis)
		{
			// body parts se inicializan en el momento de la adquisición
		}

		public override bool IgnoreRecordingLastFrame
		{
			get
			{
				return base.IgnoreRecordingLastFrame;
			}
			// Forwards the flag to every part that exists, so their Release skips or records the
			// last frame the same way.
			set
			{
				base.IgnoreRecordingLastFrame = value;

				if (BodyParts != null)
				{
					for (int i = 0; i < BodyParts.Length; i++)
					{
						BodyParts[i].IgnoreRecordingLastFrame = value;
					}
				}
			}
		}

		public override void Acquire(LanridorThis lanridorThis)
		{
			base.Acquire(lanridorThis);

			// Built once; later acquisitions reuse these objects and index them with the same part
			// count.
			if (BodyParts == null)
			{
				BodyParts = new SHSkinnedMeshMimicObject[lanridorThis.CountBodyParts()];
				for (int i = 0; i < BodyParts.Length; i++)
				{
					LanridorThis bodyLanridor = lanridorThis.GetBodyLanridor(i);
					// Collected before Init, because Init passes this LanridorThis to
					// InitTimelines.
					bodyLanridor.CollectRecordableProperties();

					BodyParts[i] = new SHSkinnedMeshMimicObject();
					// Part object IDs offset the body's ID by (i + 1) * 10000: body object 3 gives
					// parts 10003, 20003 and so on.
					BodyParts[i].Init(this.MimicID, this.MimicObjectID + (i + 1) * 10000, bodyLanridor);
				}
			}

			SHEnemyBodyMimic enemyBodyMimic = lanridorThis.Mimic as SHEnemyBodyMimic;

			for (int i = 0; i < BodyParts.Length; i++)
			{
				LanridorThis bodyLanridor = lanridorThis.GetBodyLanridor(i);
				bodyLanridor.Mimic = enemyBodyMimic.BodyPartMimics[i];
				// Collected again on every acquisition, since a reused part object may now be
				// recording a different enemy.
				bodyLanridor.CollectRecordableProperties();

				BodyParts[i].Acquire(bodyLanridor);

				// para evitar problemas de sincro con enemigos se liga el evento de desactivar el renderer con la liberación del mimicObject de cada body part
				bodyLanridor.MimicObject = BodyParts[i];
				// Disabling this part's renderer now calls ReleaseMimic on the part's
				// LanridorThis.
				bodyLanridor.RendererWrapper.OnDisableRenderer = bodyLanridor.ReleaseMimic;
			}
		}

		public override void Release(LanridorThis lanridorThis)
		{
			base.Release(lanridorThis);

			for (int i = 0; i < BodyParts.Length; i++)
			{
				LanridorThis bodyLanridor = lanridorThis.GetBodyLanridor(i);
				if (bodyLanridor != null)
				{
					// Missing part LanridorThis and parts that are no longer acquired are skipped,
					// so a part is not released twice here.
					if (BodyParts[i].IsAcquired)
					{
						BodyParts[i].Release(bodyLanridor);
					}
				}
			}
		}

		public override void RecordFrame(LanridorThis lanridorThis)
		{
			base.RecordFrame(lanridorThis);

			for (int i = 0; i < BodyParts.Length; i++)
			{
				LanridorThis bodyLanridor = lanridorThis.GetBodyLanridor(i);
				if (bodyLanridor != null)
				{
					// Only parts still acquired record a frame.
					if (BodyParts[i].IsAcquired)
					{
						BodyParts[i].RecordFrame(bodyLanridor);
					}
				}
			}
		}

		public override void UpdateMimicObject(float time)
		{
			base.UpdateMimicObject(time);

			for (int i = 0; i < BodyParts.Length; i++)
			{
				// Every part is updated whether acquired or not; each part's own IsHidden decides
				// whether anything changes.
				BodyParts[i].UpdateMimicObject(time);
			}
		}

		protected override void PrepareMimicObjectInternal(SHMimic parent)
		{
			SHEnemyBodyMimic enemyBodyMimic = parent as SHEnemyBodyMimic;

			for (int i = 0; i < BodyParts.Length; i++)
			{
				// Part i gets part mimic i, so BodyParts and BodyPartMimics must have the same
				// length.
				BodyParts[i].PrepareMimicObject(enemyBodyMimic.BodyPartMimics[i]);
			}
		}

		public override void OnDestroy()
		{
			// Part GameObjects are destroyed before the body's own GameObject.
			for (int i = 0; i < BodyParts.Length; i++)
			{
				BodyParts[i].OnDestroy();
			}

			base.OnDestroy();
		}
	}
}
