/*
 * Empty component listed under UnityToolbag in the add-component menu.
 */
using UnityEngine;

namespace UnityToolbag {
	[AddComponentMenu("UnityToolbag/Sorting Layer Exposed")]
	public class SortingLayerExposed : MonoBehaviour
	{
	}
}
