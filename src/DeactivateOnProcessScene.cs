/*
 * Both lifecycle methods are empty, so this component adds no behavior at runtime.
 */
using UnityEngine;

public class DeactivateOnProcessScene : MonoBehaviour {

	void Start () {
	}
	
	void Update () {
	
	}
}
