/*
 * A component whose Start and Update bodies are empty, so it does nothing at runtime.
 */
using UnityEngine;
using UnityEngine.Events;

public class SolutionRenderer : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }
}
