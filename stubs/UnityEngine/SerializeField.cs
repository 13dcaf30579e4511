// Stand-in for the Unity engine's SerializeField attribute (not the engine): a private field that is
// saved with its object, and so copied by Instantiate.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }
}
