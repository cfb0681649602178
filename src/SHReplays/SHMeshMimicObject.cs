/*
 * Builds and drives the replay copy of one static mesh. Recording uses transform, visibility and
 * material-property timelines. When prepared, it adds a MeshFilter, a MeshRenderer and a
 * RendererWrapper, filled from the parent SHMeshMimic. Hide and Show switch the wrapper off and on
 * after the base class has acted.
 */
using UnityEngine;

namespace SHReplays
{
    public class SHMeshMimicObject : SHMimicObject
    {
        public SHMeshMimicObject()
        {

        }

        protected override void InitTimelines(LanridorThis lanridorThis)
        {
            Timelines.Add(new SHTimeline(SHTransformKeyFrame.CreateKeyFrame));
            Timelines.Add(new SHTimeline(SHRendererVisibilityKeyFrame.CreateKeyFrame));
            InitTimelinesForMaterialProperties(lanridorThis);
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

        protected override void PrepareMimicObjectInternal(SHMimic parent)
        {
            SHMeshMimic mesh = parent as SHMeshMimic;

            MimicComponent.MeshFilter = MimicObject.AddComponent<MeshFilter>();
            MimicComponent.MeshFilter.sharedMesh = mesh.Mesh;

            MimicComponent.Renderer = MimicObject.AddComponent<MeshRenderer>();
            // Material IDs are turned back into Material assets through MaterialDefinitions,
            // indexed by the stored ID, and keep the recorded slot order.
            Material[] materials = new Material[mesh.Materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                materials[i] = MaterialDefinitions.Instance.Definitions[mesh.Materials[i]].Material;
            }
            MimicComponent.Renderer.sharedMaterials = materials;

            // The wrapper gets its Renderer before Init is called, and the shadow mode is set on
            // the wrapper only after Init.
            MimicComponent.RendererWrapper = MimicObject.AddComponent<RendererWrapper>();
            MimicComponent.RendererWrapper.Renderer = MimicComponent.Renderer;
            MimicComponent.RendererWrapper.Init();

            if (mesh.Lightmapped)
            {
                MimicComponent.Renderer.lightmapIndex = mesh.LightmapIndex;
                MimicComponent.Renderer.lightmapScaleOffset = mesh.LightmapScaleOffset;
            }
            MimicComponent.RendererWrapper.shadowCastingMode = mesh.ShadowCastingMode;
        }
    }
}
