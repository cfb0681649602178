/*
 * Holds what all replay copies of one static mesh source share: the mesh, its material IDs, the
 * shadow mode and optional lightmap data. Init captures these from a LanridorThis. IsEqual lets
 * the mimic be reused for another source with the same mesh and materials, and CreateMimicObject
 * makes the per-use SHMeshMimicObject.
 */
using UnityEngine;
using UnityEngine.Rendering;

namespace SHReplays
{
    public class SHMeshMimic : SHMimic
    {
        public SHMeshMimic()
            : base()
        {

        }

        public override SHMimicObject CreateMimicObject()
        {
            return new SHMeshMimicObject();
        }

        /// <summary>
        /// Matches only on the same mesh reference and the same material IDs in the same order, so
        /// a source with materials [3, 7] does not match a mimic holding [7, 3]. Lightmap and
        /// shadow settings are not compared, so the values captured by the first Init are kept.
        /// </summary>
        public override bool IsEqual(LanridorThis lanridorThis)
        {
            if (Mesh == lanridorThis.Mesh && Materials.Length == lanridorThis.RendererWrapper.materials.Length)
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

            this.Mesh = lanridorThis.Mesh;

            this.Materials = new int[lanridorThis.RendererWrapper.materials.Length];

            for (int i = 0; i < Materials.Length; i++)
            {
                Materials[i] = lanridorThis.RendererWrapper.materials[i].MaterialDefinition.ID;
            }

            if (lanridorThis.Lightmapped)
            {
                this.Lightmapped = true;
                this.LightmapIndex = lanridorThis.RendererWrapper.Renderer.lightmapIndex;
                this.LightmapScaleOffset = lanridorThis.RendererWrapper.Renderer.lightmapScaleOffset;
            }

            this.ShadowCastingMode = lanridorThis.RendererWrapper.shadowCastingMode;
        }

        public Mesh Mesh { get; private set; }

        public int[] Materials { get; private set; }

        public ShadowCastingMode ShadowCastingMode { get; private set; }

        public bool Lightmapped { get; private set; }

        public int LightmapIndex { get; private set; }

        public Vector4 LightmapScaleOffset { get; private set; }
    }
}
