// Stand-in for UnityEngine.Tilemaps: the game imports the namespace and uses none of its members.
namespace UnityEngine.Tilemaps
{
	public sealed class Tilemap : Component
	{
	}
}
