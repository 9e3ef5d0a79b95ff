/*
 * Draws a uGUI graphic from an externally supplied mesh rather than from generated vertices. It
 * hands sharedMesh to its CanvasRenderer every frame and again on pre-render rebuilds. It also
 * exposes an optional texture that overrides the material's texture.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DragonBones
{
	[DisallowMultipleComponent, ExecuteInEditMode]
	[RequireComponent(typeof(CanvasRenderer), typeof(RectTransform))]
	public class UnityUGUIDisplay : MaskableGraphic
    {
        [HideInInspector]
        public Mesh sharedMesh;
        private Texture _Texture;

		public override Texture mainTexture
		{
			get
			{
                // With no texture assigned, the graphic falls back to the material's own texture.
                return _Texture == null ? material.mainTexture : _Texture;
			}
		}

		public Texture texture
		{
			get
			{
                return _Texture;
			}
			set
			{
                if (_Texture == value)
				{
					return;
				}

                _Texture = value;
				// Marking the material dirty makes the canvas read the new mainTexture on its next
				// rebuild.
				SetMaterialDirty();
			}
		}

        protected override void OnPopulateMesh(VertexHelper vh)
        {
            // The vertex buffer is left empty so the base Graphic adds no quad of its own, and
            // only sharedMesh is drawn.
            vh.Clear();
        }

        public override void Rebuild(UnityEngine.UI.CanvasUpdate update)
		{
			base.Rebuild(update);
			// A culled renderer receives no mesh update.
			if(canvasRenderer.cull)
			{
				return;
			}
			if (update == UnityEngine.UI.CanvasUpdate.PreRender)
			{
				canvasRenderer.SetMesh(sharedMesh);
			}
		}
        private void Update()
        {
            canvasRenderer.SetMesh(sharedMesh);
        }
    }

}
