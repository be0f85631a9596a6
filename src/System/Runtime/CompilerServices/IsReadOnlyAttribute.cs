using System;

// ReSharper disable once CheckNamespace
namespace System.Runtime.CompilerServices
{
	/// <summary>
	/// Declared locally so the compiler can mark readonly references on this target framework.
	/// </summary>
	internal sealed class IsReadOnlyAttribute : Attribute { }
}
