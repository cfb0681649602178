/*
 * Describes one skinned mesh source for replays: the shared mesh, its material IDs in slot order,
 * the number of bones and the shadow casting mode. Sources with the same mesh and materials share
 * one mimic, and CreateMimicObject makes the SHSkinnedMeshMimicObject that replays each use.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SHReplays
{
    public class SHSkinnedMeshMimic : SHMimic
    {
        public SHSkinnedMeshMimic()
            : base()
        {

        }

        public override SHMimicObject CreateMimicObject()
        {
            return new SHSkinnedMeshMimicObject();
        }

        /// <summary>
        /// The bone count and shadow mode are not compared, so a later source with the same mesh
        /// and materials reuses the values captured by the first Init.
        /// </summary>
        public override bool IsEqual(LanridorThis lanridorThis)
        {
            if (this.Mesh == lanridorThis.SkinnedMeshRenderer.sharedMesh && Materials.Length == lanridorThis.RendererWrapper.materials.Length)
            {
                for (int i = 0; i < Materials.Length; i++)
                {
                    if (Materials[i] != lanridorThis.RendererWrapper.materials[i].MaterialDefinition.ID)
                    {
                        return false;
                    }
                }
                return true;
            }
            return false;
        }

        public override void Init(int id, LanridorThis lanridorThis)
        {
            base.Init(id, lanridorThis);

            this.Mesh = lanridorThis.SkinnedMeshRenderer.sharedMesh;
            // Only the count is stored here; the bone objects themselves are created by each
            // SHSkinnedMeshMimicObject from this count.
            this.Bones = lanridorThis.SkinnedMeshRenderer.bones.Length;

            this.Materials = new int[lanridorThis.RendererWrapper.materials.Length];

            for (int i = 0; i < Materials.Length; i++)
            {
                Materials[i] = lanridorThis.RendererWrapper.materials[i].MaterialDefinition.ID;
            }

            this.ShadowCastingMode = lanridorThis.RendererWrapper.shadowCastingMode;
        }

        public Mesh Mesh { get; private set; }

        public int[] Materials { get; private set; }

        public int Bones { get; private set; }

        public ShadowCastingMode ShadowCastingMode { get; private set; }
    }
}
