/*
 * Walks the player through the current level's stored solution one input at a time. Each run
 * resets the board from the level's loaded grid, then for each step restricts the play loop to the
 * expected input, shows its hint and waits until the play loop reports that input as performed.
 * PlayCurrentLevelSolutionHints extends the run by up to maximumNumberOfSolutionHints steps per
 * press, replaying from the first step each time, while PlayCurrentLevelEntireSolution asks for
 * 999 steps, which the loop caps at the solution length. The hint button is deactivated for the
 * run and reactivated at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSolutionPlayer : MonoBehaviour
{
    public LevelMenusRenderer menusRenderer;
    public LevelManager levelManager;
    public GridRenderer gridRenderer;

    [NotNull]
    public LevelSolutionHintRenderer levelSolutionHintRenderer;

    public PlayLoopController playLoopController;

    public int maximumNumberOfSolutionHints = 3;
    public void PlayCurrentLevelEntireSolution()
    {
        StartCoroutine(PlayCurrentLevelSolutionRoutine(999));
    }

    /// <summary>
    /// Running total across presses and never reset here, so each press replays the earlier steps
    /// plus new ones. Example: a cap of 3 and an 8-input solution give requests of 3, 6, then 8,
    /// and further presses keep asking for 8.
    /// </summary>
    private int hintsShownSoFar = 0; 
    
    public void PlayCurrentLevelSolutionHints()
    {
        var currentLevel = levelManager.currentLevel;
        var solution = currentLevel.solution;
        var solutionInputsCount = solution.inputs.Length;
        
        var requestedTotalNumberOfHints = hintsShownSoFar + maximumNumberOfSolutionHints;
        if (requestedTotalNumberOfHints > solutionInputsCount)
        {
            requestedTotalNumberOfHints = solutionInputsCount;
        }

        StartCoroutine(PlayCurrentLevelSolutionRoutine(requestedTotalNumberOfHints));
        
        // StartCoroutine runs the routine only up to its first yield, so this total is updated
        // before the player has performed any of the requested steps.
        hintsShownSoFar = requestedTotalNumberOfHints;
    }
    
    private IEnumerator PlayCurrentLevelSolutionRoutine(int numberOfHints)
    {
        menusRenderer.DeactivateHintButton();
        
        // Each run starts from a Grid built from the level's loaded grid, handed to both the play
        // loop and the renderer so they work on the same board.
        var newGrid = new Grid(levelManager.GetLevelGrid());
        playLoopController.ChangeGridTo(newGrid);
        gridRenderer.RenderGrid(newGrid);


        var level = levelManager.currentLevel;
        var solution = level.solution;
        var inputs = solution.inputs;
        
        for (var i = 0; i < inputs.Length && i < numberOfHints; i++)
        {
            // The total shown is the requested count, capped at the solution length.
            levelSolutionHintRenderer.ShowHintTip(i + 1, Mathf.Min(numberOfHints, inputs.Length));
            var input = inputs[i];
            
            // Waiting on the nested coroutine makes each step block until the player performs that
            // input, with no time limit.
            yield return StartCoroutine(ProcessSolutionInput(input));
        }

        levelSolutionHintRenderer.Hide();
        levelSolutionHintRenderer.HideHintTip();
        // Input restrictions are lifted and the hint button comes back only after the last
        // requested step, so no new hint request can start in the middle of a run.
        playLoopController.ClearInputRestrictions();
        menusRenderer.ActivateHintButton();
    }
    
    /// <summary>
    /// Exactly one of the five events gets the handler; removing it from all five afterwards is
    /// harmless, since removing a delegate that was never added does nothing.
    /// </summary>
    private IEnumerator ProcessSolutionInput(GameInput.Type inputType)
    {
        playLoopController.RestrictInputTo(inputType);
        var actionPerformed = false;
        // The handler is removed again once the step is done.
        UnityEngine.Events.UnityAction performed = () => { actionPerformed = true; };
        switch (inputType)
        {
            case GameInput.Type.SwipeDown:
                levelSolutionHintRenderer.ShowDown();
                playLoopController.OnSwipeDownPerformed += performed;
                break;
            case GameInput.Type.SwipeUp:
                levelSolutionHintRenderer.ShowUp();
                playLoopController.OnSwipeUpPerformed += performed;
                break;
            case GameInput.Type.SwipeLeft:
                levelSolutionHintRenderer.ShowLeft();
                playLoopController.OnSwipeLeftPerformed += performed;
                break;
            case GameInput.Type.SwipeRight:
                levelSolutionHintRenderer.ShowRight();
                playLoopController.OnSwipeRightPerformed += performed;
                break;
            case GameInput.Type.ToggleSplit:
                levelSolutionHintRenderer.ShowTap();
                playLoopController.OnToggleSplitModePerformed += performed;
                break;
        }

        // Polls once per frame until the subscribed handler sets the flag.
        while (!actionPerformed)
        {
            yield return null;
        }

        playLoopController.OnSwipeDownPerformed -= performed;
        playLoopController.OnSwipeUpPerformed -= performed;
        playLoopController.OnSwipeLeftPerformed -= performed;
        playLoopController.OnSwipeRightPerformed -= performed;
        playLoopController.OnToggleSplitModePerformed -= performed;
    }
}
