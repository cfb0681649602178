/*
 * Records and replays one use of a skinned mesh. The mesh object itself keeps only visibility and
 * material-property timelines. Each bone is an SHMBoneMimicObject created on the first Acquire.
 * Every Acquire, RecordFrame and Release is repeated for all bones, with CurrentBoneIndex on the
 * source naming each bone in turn. When prepared, it builds a SkinnedMeshRenderer whose bones are
 * the bone mimics' transforms, and it updates the bones only while the mesh is shown.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHSkinnedMeshMimicObject : SHMimicObject
    {
        public SHMBoneMimicObject[] Bones;

        public SHSkinnedMeshMimicObject()
        {

        }

        protected override void InitTimelines(LanridorThis lanridorThis)
        {
            Timelines.Add(new SHTimeline(SHRendererVisibilityKeyFrame.CreateKeyFrame));
            InitTimelinesForMaterialProperties(lanridorThis);
        }

        /// <summary>
        /// Setting the flag passes it on to every bone, so the bones always hold the same value as
        /// the mesh.
        /// </summary>
        public override bool IgnoreRecordingLastFrame
        {
            get
            {
                return base.IgnoreRecordingLastFrame;
            }
            set
            {
                base.IgnoreRecordingLastFrame = value;

                if (Bones != null)
                {
                    for (int i = 0; i < Bones.Length; i++)
                    {
                        Bones[i].IgnoreRecordingLastFrame = value;
                    }
                }
            }
        }

        public override void Acquire(LanridorThis lanridorThis)
        {
            base.Acquire(lanridorThis);

            // Bones are built only once and later Acquires reuse them. Release and RecordFrame
            // index Bones, so this step must have happened first.
            if (Bones == null)
            {
                SHSkinnedMeshMimic skinnedMesh = lanridorThis.Mimic as SHSkinnedMeshMimic;

                Bones = new SHMBoneMimicObject[skinnedMesh.Bones];

                for (int i = 0; i < Bones.Length; i++)
                {
                    Bones[i] = new SHMBoneMimicObject();
                    // Bone IDs step by 10000 above the mesh's own ID: object 3 gives bones 10003,
                    // 20003, 30003 and so on.
                    Bones[i].Init(MimicID, MimicObjectID + (i + 1) * 10000, null);
                }
            }

            for (int i = 0; i < Bones.Length; i++)
            {
                lanridorThis.CurrentBoneIndex = i;
                Bones[i].Acquire(lanridorThis);
            }
            // Reset to -1 after the loop, so that later calls on the source see no current bone.
            lanridorThis.CurrentBoneIndex = -1;
        }

        public override void Release(LanridorThis lanridorThis)
        {
            base.Release(lanridorThis);

            for (int i = 0; i < Bones.Length; i++)
            {
                lanridorThis.CurrentBoneIndex = i;
                Bones[i].Release(lanridorThis);
            }

            lanridorThis.CurrentBoneIndex = -1;
        }

        public override void RecordFrame(LanridorThis lanridorThis)
        {
            base.RecordFrame(lanridorThis);

            for (int i = 0; i < Bones.Length; i++)
            {
                lanridorThis.CurrentBoneIndex = i;
                Bones[i].RecordFrame(lanridorThis);
            }

            lanridorThis.CurrentBoneIndex = -1;
        }

        public override void UpdateMimicObject(float time)
        {
            base.UpdateMimicObject(time);

            // While the mesh is hidden, its bones are not updated.
            if (!IsHidden)
            {
                for (int i = 0; i < Bones.Length; i++)
                {
                    Bones[i].UpdateMimicObject(time);
                }
            }
        }

        protected override void PrepareMimicObjectInternal(SHMimic parent)
        {
            SHSkinnedMeshMimic skinnedMesh = parent as SHSkinnedMeshMimic;

            MimicComponent.SkinnedMeshRenderer = MimicObject.AddComponent<SkinnedMeshRenderer>();
            MimicComponent.SkinnedMeshRenderer.sharedMesh = skinnedMesh.Mesh;
            MimicComponent.SkinnedMeshRenderer.updateWhenOffscreen = true;

            Material[] materials = new Material[skinnedMesh.Materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = MaterialDefinitions.Instance.Definitions[skinnedMesh.Materials[i]].Material;
            }
            MimicComponent.SkinnedMeshRenderer.sharedMaterials = materials;

            MimicComponent.RendererWrapper = MimicObject.AddComponent<RendererWrapper>();
            MimicComponent.RendererWrapper.Renderer = MimicComponent.SkinnedMeshRenderer;
            MimicComponent.RendererWrapper.Init();

            // The renderer's bone array is filled with the bone mimics' transforms in recorded
            // order, and the first of them becomes rootBone, so at least one bone is required.
            Transform[] bones = new Transform[skinnedMesh.Bones];
            for (int i = 0; i < Bones.Length; i++)
            {
                // Bone mimic objects are prepared with no parent; SHMBoneMimicObject adds no
                // components, so only its object's transform is used.
                Bones[i].PrepareMimicObject(null);
                bones[i] = Bones[i].MimicObject.transform;
            }

            MimicComponent.SkinnedMeshRenderer.bones = bones;
            MimicComponent.SkinnedMeshRenderer.rootBone = bones[0];
            MimicComponent.RendererWrapper.shadowCastingMode = skinnedMesh.ShadowCastingMode;
        }

        public override void OnDestroy()
        {
            // Bones are torn down before the mesh's own objects.
            for (int i = 0; i < Bones.Length; i++)
            {
                Bones[i].OnDestroy();
            }

            base.OnDestroy();
        }

        public override void Hide()
        {
            base.Hide();
            MimicComponent.RendererWrapper.enabled = false;
        }

        public override void Show()
        {
            base.Show();
            MimicComponent.RendererWrapper.enabled = true;
        }
    }
}
