/*
 * Marker property attribute with no members, in the UnityToolbag namespace.
 */
using UnityEngine;

namespace UnityToolbag {
	public class SortingLayerAttribute : PropertyAttribute {}
}
