// Stand-in for UnityEngine.SerializeField: marks a private field that the engine fills from the scene.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute {}
}
