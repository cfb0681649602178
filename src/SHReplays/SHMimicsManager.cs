/*
 * Keeps every replay mimic, grouped into one container per mimic type, and passes the manager's
 * calls on to them. During recording, GetMimic finds or creates the mimic for a source and appends
 * it to the container's linked list. PrepareMimics then turns each list into an array that the
 * update, hide and show calls loop over. IDs come from one shared counter, which Clear resets to 0
 * along with all containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SHReplays
{
    public class SHMimicsManager
    {
        public SHMimicsManager()
        {
            LastMimicID = 0;
            InitMimicsDictionary();
        }

        public int LastMimicID { get; private set; }

        /// <summary>
        /// Searches linearly for an existing mimic that IsEqual accepts, and makes a new one with
        /// the next ID only when none matches. So the first two distinct sources get IDs 0 and 1,
        /// and a repeat of the first source gets the mimic with ID 0 back.
        /// </summary>
        public T GetMimic<T>(LanridorThis lanridorThis) where T : SHMimic, new()
        {
            T mimic = null;
            MimicsContainerGeneric<T> container = GetMimicsContainer<T>();

            foreach (T item in container.List)
            {
                if (item.IsEqual(lanridorThis))
                {
                    mimic = item;
                    break;
                }
            }

            if (mimic == null)
            {
                mimic = new T();
                mimic.Init(LastMimicID++, lanridorThis);
                container.List.AddLast(mimic);
            }

            return mimic;
        }

        /// <summary>
        /// Destroys prepared mimics and empties every container. Because mimicsArray is dropped,
        /// PrepareMimics has to run again before any update.
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<Type, MimicsContainer> item in mimics)
            {
                item.Value.Clear();
            }
            mimicsArray = null;
            LastMimicID = 0;
        }

        /// <summary>
        /// Acts on the containers' lists, which PrepareMimics empties, so it only reaches mimics
        /// that have not been prepared yet.
        /// </summary>
        public void IgnoreRecordingLastFrame()
        {
            foreach (KeyValuePair<Type, MimicsContainer> item in mimics)
            {
                item.Value.IgnoreRecordingLastFrame();
            }
        }

        public void PrepareMimics()
        {
            // Takes a snapshot of the containers in dictionary order. UpdateMimics,
            // HideWeaponMimics and ShowWeaponMimics index this array, so PrepareMimics must have
            // run first.
            mimicsArray = mimics.Values.ToArray();
            for (int i = 0; i < mimicsArray.Length; i++)
            {
                mimicsArray[i].Prepare();
            }
        }

        public void UpdateMimics(float time)
        {
            for (int i = 0; i < mimicsArray.Length; i++)
            {
                mimicsArray[i].Update(time);
            }
        }

        public void HideWeaponMimics()
        {
            for (int i = 0; i < mimicsArray.Length; i++)
            {
                mimicsArray[i].HideWeaponMimics();
            }
        }

        public void ShowWeaponMimics()
        {
            for (int i = 0; i < mimicsArray.Length; i++)
            {
                mimicsArray[i].ShowWeaponMimics();
            }
        }

        /// <summary>
        /// Only these six types get containers; GetMimic with any other type fails on the
        /// dictionary lookup.
        /// </summary>
        private void InitMimicsDictionary()
        {
            AddMimicContainer<SHCameraMimic>();
            AddMimicContainer<SHMeshMimic>();
            AddMimicContainer<SHSkinnedMeshMimic>();
            AddMimicContainer<SHEnemyBodyMimic>();
            AddMimicContainer<SHLightMimic>();
            AddMimicContainer<SHParticleSystemMimic>();
        }

        private void AddMimicContainer<T>() where T : SHMimic
        {
            mimics.Add(typeof(T), new MimicsContainerGeneric<T>());
        }

        private MimicsContainerGeneric<T> GetMimicsContainer<T>() where T : SHMimic
        {
            return mimics[typeof(T)] as MimicsContainerGeneric<T>;
        }

        private Dictionary<Type, MimicsContainer> mimics = new Dictionary<Type, MimicsContainer>();
        private MimicsContainer[] mimicsArray;

        private abstract class MimicsContainer
        {
            public abstract void Clear();
            public abstract void Prepare();
            public abstract void Update(float time);
            public abstract void HideWeaponMimics();
            public abstract void ShowWeaponMimics();
            public abstract void IgnoreRecordingLastFrame();
        }

        private class MimicsContainerGeneric<T> : MimicsContainer where T : SHMimic
        {
            public T[] Array;
            public LinkedList<T> List = new LinkedList<T>();

            public MimicsContainerGeneric()
            {

            }

            /// <summary>
            /// Only mimics already moved into Array get DestroyMimics; ones still in List are just
            /// dropped.
            /// </summary>
            public override void Clear()
            {
                if (Array != null)
                {
                    for (int i = 0; i < Array.Length; i++)
                    {
                        Array[i].DestroyMimics();
                    }
                }
                List.Clear();
                Array = null;
            }

            public override void IgnoreRecordingLastFrame()
            {
                foreach (T item in List)
                {
                    item.IgnoreRecordingLastFrame();
                }
            }

            /// <summary>
            /// Moves the recorded mimics from List into Array and clears List before each mimic
            /// prepares its objects.
            /// </summary>
            public override void Prepare()
            {
                Array = List.ToArray();
                List.Clear();
                for (int i = 0; i < Array.Length; i++)
                {
                    Array[i].PrepareMimics();
                }
            }

            public override void Update(float time)
            {
                for (int i = 0; i < Array.Length; i++)
                {
                    Array[i].UpdateMimics(time);
                }
            }

            public override void HideWeaponMimics()
            {
                for (int i = 0; i < Array.Length; i++)
                {
                    Array[i].HideWeaponMimics();
                }
            }

            public override void ShowWeaponMimics()
            {
                for (int i = 0; i < Array.Length; i++)
                {
                    Array[i].ShowWeaponMimics();
                }
            }
        }
    }
}
