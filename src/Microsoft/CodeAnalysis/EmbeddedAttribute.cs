using System;

// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
	/// <summary>
	/// Compiler-recognized marker type declared locally, as the target framework does not provide
	/// it.
	/// </summary>
	internal sealed class EmbeddedAttribute : Attribute { }
}
