// Stand-in for the Unity engine's Shader (not the engine): a named shader; nothing is drawn here.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public int maximumLOD { get; set; }

        public static Shader Find(string name)
        {
            Shader s;
            if (!s_Shaders.TryGetValue(name, out s))
            {
                s = new Shader { name = name };
                s_Shaders[name] = s;
            }
            return s;
        }
    }
}
