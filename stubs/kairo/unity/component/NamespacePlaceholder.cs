// Stand-in for the engine's kairo.unity.component namespace: src only imports it, so it holds nothing used.
namespace kairo.unity.component
{
	// Lets `using kairo.unity.component;` compile.
	internal static class NamespacePlaceholder
	{
	}
}
