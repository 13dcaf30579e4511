// Stand-in for the Unity engine's LayerMask (not the engine): layer numbers by name. The engine's
// built-in layers keep their numbers; the project's own layers (set in the editor, not here) get the
// free numbers from 8 up, in the order they are first asked for.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        public static int NameToLayer(string layerName)
        {
            lock (s_Layers)
            {
                int layer;
                if (s_Layers.TryGetValue(layerName, out layer)) return layer;
                layer = s_Layers.Count - 5 + 8;
                if (layer > 31) return -1;
                s_Layers[layerName] = layer;
                return layer;
            }
        }
    }
}
