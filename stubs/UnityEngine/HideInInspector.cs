// Stand-in for the Unity engine's HideInInspector attribute (not the engine): editor only, no effect here.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }
}
