// Stand-in for the Unity engine's ScriptableObject (not the engine): a data object; Resources.Load
// fills one from a JSON file of its serialized fields in a Resources/ folder.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal static ScriptableObject CreateInstance(Type type)
        {
            return (ScriptableObject)Activator.CreateInstance(type, true);
        }
    }
}
