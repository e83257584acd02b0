// Replacement for Boomlagoon.JSON: src only imports the namespace (ViralFacebookLoginScript_NGUI.cs), so it only has to exist.
namespace Boomlagoon.JSON
{
	static class NamespaceMarker
	{
	}
}
