// Stand-in for the engine's kairo.unity.io namespace: src only imports it, so it holds nothing used.
namespace kairo.unity.io
{
	// Lets `using kairo.unity.io;` compile.
	internal static class NamespacePlaceholder
	{
	}
}
