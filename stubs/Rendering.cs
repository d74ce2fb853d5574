// Stand-in for Unity's rendering types the scripts touch (LensFlare, RenderSettings, Material, MeshRenderer): values only, nothing is drawn.
namespace UnityEngine
{
    public class LensFlare : Behaviour
    {
        public Color color;
        public float brightness;
    }

    public static class RenderSettings
    {
        public static Color fogColor;
    }

    public class Material : Object
    {
        public Color color;
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
    }
}
