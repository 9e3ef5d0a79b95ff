// Stand-in for the Unity engine: the UI graphic base classes, canvas and canvas renderer; they hold values and draw nothing.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public enum CanvasUpdate { Prelayout = 0, Layout = 1, PostLayout = 2, PreRender = 3, LatePreRender = 4, MaxUpdateValue = 5 }

    public class VertexHelper
    {
        public void Clear() { }
    }

    public abstract class Graphic : MonoBehaviour
    {
        Material assignedMaterial;
        static Material defaultMaterial;

        public virtual Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get
            {
                if (assignedMaterial != null) return assignedMaterial;
                if (defaultMaterial == null) defaultMaterial = new Material { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { assignedMaterial = value; }
        }

        /// <summary>
        /// Here the material's texture, null unless one is set; Unity's Graphic gives a white
        /// texture.
        /// </summary>
        public virtual Texture mainTexture { get { return material.mainTexture; } }

        public CanvasRenderer canvasRenderer
        {
            get
            {
                CanvasRenderer r = GetComponent<CanvasRenderer>();
                return r != null ? r : gameObject.AddComponent<CanvasRenderer>();
            }
        }

        /// <summary>
        /// Empty here; in Unity it queues the graphic's material for rebuilding.
        /// </summary>
        public virtual void SetMaterialDirty() { }
        public virtual void Rebuild(CanvasUpdate update) { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic { }
}

namespace UnityEngine
{
    public sealed class CanvasRenderer : Component
    {
        public bool cull { get; set; }
        internal Mesh mesh { get; private set; }
        public void SetMesh(Mesh mesh) { this.mesh = mesh; }
    }

    public sealed class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }
}
