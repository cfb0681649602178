/*
 * Pools SHMimicObject instances for one kind of recorded source. During recording,
 * AcquireMimicInternal reuses the first pooled object that is not acquired or creates and appends
 * a new one with the next sequential ID. PrepareMimics moves the pool into MimicObjectsArray,
 * empties the list and prepares each object for playback; UpdateMimics and the hide and show calls
 * work on that array, so PrepareMimics must come first. Subclasses supply the object type and the
 * equality test.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SHReplays
{
	public abstract class SHMimic
	{
		public SHMimicObject[] MimicObjectsArray = null;

		/// <summary>
		/// Next object ID: objects get 0, 1, 2 in creation order and IDs are never reused.
		/// </summary>
		protected int lastMimicObjectId = 0;

		public LinkedList<SHMimicObject> MimicObjects = new LinkedList<SHMimicObject>();

		public SHMimic()
		{
			ID = -1;
		}

		public virtual void Init(int id, LanridorThis lanridorThis)
		{
			ID = id;
		}

		public int ID
		{
			get;
			private set;
		}

		public virtual SHMimicObject AcquireMimic(LanridorThis lanridorThis)
		{
			return AcquireMimicInternal(lanridorThis);
		}

		public abstract bool IsEqual(LanridorThis lanridorThis);

		public SHMimicObject AcquireMimicInternal(LanridorThis lanridorThis)
		{
			SHMimicObject acquiredMimicObject = null;
			// Linear scan in insertion order: with objects 0 and 2 free, object 0 is reused.
			foreach (SHMimicObject SHMimicObject in MimicObjects)
			{
				if (!SHMimicObject.IsAcquired)
				{
					acquiredMimicObject = SHMimicObject;
					break;
				}
			}

			// si ninguna imagen está libre, crear una
			if (acquiredMimicObject == null)
			{
				acquiredMimicObject = CreateMimicObject();
				// Post-increment, so the first created object gets ID 0 and the counter becomes 1.
				acquiredMimicObject.Init(ID, lastMimicObjectId++, lanridorThis);

				MimicObjects.AddLast(acquiredMimicObject);
			}

			// Runs for reused objects too, so each acquisition records a fresh first frame.
			acquiredMimicObject.Acquire(lanridorThis);

			return acquiredMimicObject;
		}

		public virtual void IgnoreRecordingLastFrame()
		{
			foreach (SHMimicObject mimicObject in MimicObjects)
			{
				mimicObject.IgnoreRecordingLastFrame = true;
			}
		}

		public virtual void PrepareMimics()
		{
			// copiar el array
			MimicObjectsArray = MimicObjects.ToArray();

			// inicializar la lista para el uso que se le dará en el seguimiento
			MimicObjects.Clear();

			// iterar y preparar cada mimicObject
			for (int i = 0; i < MimicObjectsArray.Length; i++)
			{
				// Each object builds its own GameObject here.
				MimicObjectsArray[i].PrepareMimicObject(this);
			}
		}

		public abstract SHMimicObject CreateMimicObject();

		public virtual void UpdateMimics(float time)
		{
			// Fails with a null array if PrepareMimics has not run or DestroyMimics has already
			// run.
			for (int i = 0; i < MimicObjectsArray.Length; i++)
			{
				MimicObjectsArray[i].UpdateMimicObject(time);
			}
		}

		public virtual void DestroyMimics()
		{
			if (MimicObjectsArray != null)
			{
				for (int i = 0; i < MimicObjectsArray.Length; i++)
				{
					// Objects without a GameObject are skipped.
					if (MimicObjectsArray[i].MimicObject != null)
					{
						MimicObjectsArray[i].OnDestroy();
					}
				}

				// Clearing the array makes a second call do nothing.
				MimicObjectsArray = null;
			}
		}

		public void HideWeaponMimics()
		{
			if (MimicObjectsArray != null)
			{
				for (int i = 0; i < MimicObjectsArray.Length; i++)
				{
					SHMimicObject mimicObject = MimicObjectsArray[i];
					// Only weapon objects not yet hidden are hidden; ShowWeaponMimics below is the
					// reverse.
					if (mimicObject.IsWeapon && !mimicObject.IsHidden)
					{
						mimicObject.Hide();
					}
				}
			}
		}

		public void ShowWeaponMimics()
		{
			if (MimicObjectsArray != null)
			{
				for (int i = 0; i < MimicObjectsArray.Length; i++)
				{
					SHMimicObject mimicObject = MimicObjectsArray[i];
					if (mimicObject.IsWeapon && mimicObject.IsHidden)
					{
						mimicObject.Show();
					}
				}
			}
		}
	}
}
