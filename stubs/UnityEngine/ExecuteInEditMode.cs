// Stand-in for the Unity engine's ExecuteInEditMode attribute (not the engine): editor only, no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }
}
