// Stand-in for the Unity UI Extensions package: the game only names its namespace.
namespace UnityEngine.UI.Extensions
{
	class Namespace { }
}
