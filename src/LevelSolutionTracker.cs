/*
 * Records the inputs the play loop reports between StartTracking and StopTracking. StopTracking
 * unsubscribes, turns the list into solution, clears it for the next run and raises
 * OnLevelSolutionTracked, whose empty default lets it be invoked with no listener attached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LevelSolutionTracker : MonoBehaviour
{
    public PlayLoopController playLoopController;

    public UnityAction<LevelSolution> OnLevelSolutionTracked = solution =>
    {
    };
    
    public LevelSolution solution { get; private set; }
    List<GameInput.Type> inputs = new List<GameInput.Type>();
    
    public void StartTracking()
    {
        playLoopController.OnInputReceived += HandlePlayLoopControllerOnInputReceived;
    }

    public void StopTracking()
    {
        playLoopController.OnInputReceived -= HandlePlayLoopControllerOnInputReceived;
        this.solution = new LevelSolution(inputs.ToArray());
        inputs.Clear();
        OnLevelSolutionTracked.Invoke(solution);
    }

    private void HandlePlayLoopControllerOnInputReceived(GameInput input)
    {
        inputs.Add(input.type);
    }
}
