// Stand-in for Full Inspector: the game only names its namespace.
namespace FullInspector
{
	class Namespace { }
}
