// Stand-in for the Unity engine's PropertyAttribute (not the engine): the base of editor field
// attributes; no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute
    {
    }
}
