// The namespace is imported by form/GameForm.2.cs; nothing in it is used yet.
namespace enums
{
	internal static class NamespacePlaceholder
	{
	}
}
