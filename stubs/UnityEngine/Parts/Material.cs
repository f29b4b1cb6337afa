// Stand-in for Unity's Material: colour, shader and named textures are kept; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

        internal Material() { }

        /// <summary>A copy of the source, named as Unity names a renderer's own copy.</summary>
        internal Material(Material source)
        {
            name = source.name + " (Instance)";
            color = source.color;
            shader = source.shader;
            textures = new Dictionary<string, Texture>(source.textures);
            offsets = new Dictionary<string, Vector2>(source.offsets);
        }

        public Color color { get; set; } = Color.white;
        public Shader shader { get; set; }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
        public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }

        Texture GetTexture(string propertyName) { return textures.TryGetValue(propertyName, out var t) ? t : null; }
    }
}
