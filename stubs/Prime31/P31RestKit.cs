// Stand-in for Prime31's P31RestKit namespace: the game only names it in a using directive and
// calls nothing in it, so it holds no public type.
namespace P31RestKit
{
	static class NamespaceMarker { }
}
