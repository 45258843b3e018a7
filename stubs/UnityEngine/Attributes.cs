// Stand-in for Unity's script attributes SerializeField, ExecuteInEditMode and HideInInspector (UnityEngine),
// written for this project: markers; SerializeField also makes Object.Instantiate copy a private field.
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
}
