// Stand-in for the Unity engine: rendering components and assets (renderers, camera, sprites, textures, materials, particles); they hold values and draw nothing.

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Texture mainTexture { get; set; }
    }

    public class Sprite : Object { }

    public class Mesh : Object { }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];
        public bool useWorldSpace { get; set; } = true;
        Color startColor = Color.white, endColor = Color.white;

        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public void SetPositions(Vector3[] positions) { for (int i = 0; i < positions.Length && i < this.positions.Length; i++) this.positions[i] = positions[i]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    public class Camera : Behaviour
    {
        // The first enabled camera on an active object tagged "MainCamera", as in the engine.
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera") return c;
                return null;
            }
        }

        public float orthographicSize { get; set; } = 5f;

        // An orthographic view centred on the camera, orthographicSize world units from centre to top.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Camera rotation, projection and viewport are ignored, unlike Unity; with
            // orthographicSize 5, screen point (1920, 540) lands 960 / 540 * 5, about 8.89 units,
            // right of the camera.
            float half = Screen.height * 0.5f;
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x - Screen.width * 0.5f) / half * orthographicSize,
                               c.y + (position.y - half) / half * orthographicSize,
                               c.z + position.z);
        }
    }

    public class ParticleSystem : Component
    {
        bool emissionEnabled = true;

        public EmissionModule emission { get { return new EmissionModule(this); } }

        public struct EmissionModule
        {
            readonly ParticleSystem system;
            internal EmissionModule(ParticleSystem system) { this.system = system; }
            public bool enabled { get { return system.emissionEnabled; } set { system.emissionEnabled = value; } }
        }
    }
}
