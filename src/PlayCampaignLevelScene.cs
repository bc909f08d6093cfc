/*
 * Plays one campaign level as a single Start coroutine. It hides the level and handles the intro
 * and end-of-game cases. Otherwise it waits on any external gate, shows level UI, tips and
 * tutorials, and runs the play loop on a fresh Grid. Afterwards it records and logs the solution,
 * hides everything, and advances to the next level. Other components can delay the start by
 * replacing WaitForRoutineBeforeStartingTheLevel.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Class that represents a Scene Controller for the Play Campaign Level Scene
/// </summary>
public class PlayCampaignLevelScene : MonoBehaviour
{
    [NotNull]
    public LevelManager levelManager;


    [NotNull]
    public GridRenderer gridRenderer;


    [NotNull]
    public PlayLoopController loopController;

    [NotNull]
    public CameraAnimator cameraAnimator;

    [NotNull]
    public LevelSolutionTracker levelSolutionTracker;

    [NotNull]
    public LevelSolutionSerializer levelSolutionSerializer;

    [NotNull]
    public UIRenderer uiRenderer;

    /// <summary>
    /// Returning null means no wait. A component can supply a function that starts its own
    /// coroutine, and Start yields on it before any level UI appears. It must be replaced before
    /// Start reaches that point.
    /// </summary>
    public System.Func<Coroutine> WaitForRoutineBeforeStartingTheLevel = () => null;

    private IEnumerator Start()
    {
        cameraAnimator.EnsureLevelWillBeHidden();
        
        // After the introduction this run exits without playing a level, once the index has been
        // advanced.
        if (levelManager.CurrentLevelIndex == -1) //Hack to indicate intro should be shown.
        {
            yield return StartCoroutine(uiRenderer.ShowIntroduction());
            levelManager.GoToNextLevel(); //Advances -1 to 0, 0 being the actual current level
            yield break;
        }

        // At the end of the campaign only the end screen is shown. No gate, grid or play loop
        // runs.
        if (levelManager.reachedTheEnd())
        {
            uiRenderer.ShowTheEnd();
            yield break;
        }

        // The gate is invoked only after the intro and end checks, so it never delays those
        // screens.
        Coroutine waitBeforeStart = WaitForRoutineBeforeStartingTheLevel();
        if (waitBeforeStart != null)
        {
            yield return waitBeforeStart;
        }

        uiRenderer.SetCurrentLevelIndex(levelManager.CurrentLevelIndex);

        if (uiRenderer.HasLevelIntroductionToShow())
        {
            yield return StartCoroutine(uiRenderer.ShowLevelIntroductionAndWait());
        }

        // Levels without a stored solution get no hint button.
        if (!levelManager.currentLevel.HasSolution())
        {
            uiRenderer.DeactivateHintButton();
        }
        
        cameraAnimator.ShowGrid(levelManager.currentLevel.grid);
        uiRenderer.ShowInLevelButtons();

        // At most one tutorial starts, chosen by the level metadata. Any other tutorial type
        // starts none.
        if (levelManager.CurrentLevelMetadata.tutorial == LevelMetadata.TutorialType.BasicMovement)
        {
            uiRenderer.StartBasicMovementTutorial();
        }
        else if (levelManager.CurrentLevelMetadata.tutorial == LevelMetadata.TutorialType.BasicMerge)
        {
            uiRenderer.StartBasicMergeTutorial();
        }
        else if (levelManager.CurrentLevelMetadata.tutorial == LevelMetadata.TutorialType.BasicDivision)
        {
            uiRenderer.StartBasicDivisionTutorial();
        }

        uiRenderer.ShowTipForCurrentLevel();

        // Tracking starts before the grid is rendered and the loop begins, so every move made in
        // the loop can be recorded.
        levelSolutionTracker.StartTracking();

        Player.Current.StartedLevel(levelManager.currentLevel);

        // Render initial grid 
        Grid grid = new Grid(levelManager.GetLevelGrid());
        // The same Grid instance that is rendered here is handed to the play loop.
        gridRenderer.RenderGrid(grid);

        //At this point the player starts playing.
        yield return StartCoroutine(loopController.StartLoopAndWaitToEnd(grid));

        //PlayLoopController has returned. The player has finished playing
        levelSolutionTracker.StopTracking();

        // The solution is read only after tracking has stopped. It is then reported to the player
        // profile and logged in serialized form.
        LevelSolution solution = levelSolutionTracker.solution;
        Player.Current.FinishedLevel(levelManager.currentLevel, solution);
        string levelSolutionSerialized = levelSolutionSerializer.SerializeSolutionToString(solution);
        Debug.Log("Level solution " + levelSolutionSerialized );
        
        // Waits 1 second before hiding and 0.5 seconds after, so the hide animations play before
        // the level changes.
        yield return new WaitForSeconds(1f);

        //Hide everything
        uiRenderer.HideEverything();
        cameraAnimator.HideGridToTop();
        
        yield return new WaitForSeconds(.5f);

        levelManager.GoToNextLevel();
    }

   
}
