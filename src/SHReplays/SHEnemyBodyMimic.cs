/*
 * Mimic for an enemy body: Init builds one SHSkinnedMeshMimic per body part that LanridorThis
 * reports, each initialised from that part's own LanridorThis.
 */
namespace SHReplays
{
	public class SHEnemyBodyMimic : SHMimic
	{
		public SHSkinnedMeshMimic[] BodyPartMimics;

		public SHEnemyBodyMimic()
		{
		}

		public override SHMimicObject CreateMimicObject()
		{
			return new SHEnemyBodyMimicObject();
		}

		public override bool IsEqual(LanridorThis lanridorThis)
		{
			// Always true, so no property of the source separates one enemy body mimic from
			// another.
			return true;
		}

		public override void Init(int id, LanridorThis lanridorThis)
		{
			base.Init(id, lanridorThis);

			BodyPartMimics = new SHSkinnedMeshMimic[lanridorThis.CountBodyParts()];
			for (int i = 0; i < BodyPartMimics.Length; i++)
			{
				BodyPartMimics[i] = new SHSkinnedMeshMimic();
				// Part IDs are i * 1000000000: part 0 gets 0, part 2 gets 2000000000, and from
				// part 3 the product no longer fits in an int.
				BodyPartMimics[i].Init(i * 1000000000, lanridorThis.GetBodyLanridor(i));
			}
		}
	}
}
