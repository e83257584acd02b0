// Replacement for Holoville.HOTween: src only imports the namespace (AdventureScript_NGUI.cs), so it only has to exist.
namespace Holoville.HOTween
{
	static class NamespaceMarker
	{
	}
}
