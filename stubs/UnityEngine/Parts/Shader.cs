// Stand-in for Unity's Shader: a named handle; Find gives one shader a name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> known = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            if (!known.TryGetValue(name, out var shader) || !shader)
                known[name] = shader = new Shader { name = name };
            return shader;
        }
    }
}
