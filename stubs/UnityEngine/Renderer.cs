// Stand-in for the Unity engine (UnityEngine): Renderer and SpriteRenderer (nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        private Material m_material;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public Material material { get { return m_material ?? (m_material = new Material()); } set { m_material = value; } }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }
}
