// The namespaces that some of the game's files import from libraries that no registry serves, and that
// hold nothing they use: Lite (FootIKController, HandIKController, Firework) and GameResource
// (RentalDancerManager).
namespace Lite
{
	internal static class NamespaceMarker { }
}

namespace GameResource
{
	internal static class NamespaceMarker { }
}
