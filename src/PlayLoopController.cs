/*
 * Runs a level's turn loop as a coroutine, reading one input at a time from the keyboard generator
 * if assigned, otherwise from the touch generator. A split toggle flips split mode. Any other
 * input goes to the input processor, and its result is voiced, animated and counted toward cleared
 * objectives. The loop ends once the cleared count equals the number of grid cells holding an
 * objective. Events report play start, each accepted input, each swipe direction, split toggles,
 * turn ends and game end. Callers may restrict accepted input to a single type.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class PlayLoopController : MonoBehaviour
{

    /// <summary>
    /// Each event defaults to an empty delegate, so it can be invoked without a null check.
    /// </summary>
    public UnityEngine.Events.UnityAction<GameInput> OnInputReceived = (input) => { };
    public UnityEngine.Events.UnityAction OnGameEndedEvent = () => { };
    public UnityEngine.Events.UnityAction OnSwipeRightPerformed = () => { };
    public UnityEngine.Events.UnityAction OnSwipeLeftPerformed = () => { };
    public UnityEngine.Events.UnityAction OnSwipeUpPerformed = () => { };
    public UnityEngine.Events.UnityAction OnSwipeDownPerformed = () => { };
    public UnityEngine.Events.UnityAction OnToggleSplitModePerformed = () => { };
    public UnityEngine.Events.UnityAction OnTurnEnded = () => { };
    public UnityEngine.Events.UnityAction OnPlayStarted = () => { };

    public KeyboardInputGenerator keyboardInputGenerator;
    public TouchInputGenerator touchInputGenerator;

    [NotNull]
    public GameInputProcessor inputProcessor;
    [NotNull]
    public GridRenderer gridRenderer;

    public SoundEffectsAudioPlayer audioPlayer;

    public Grid grid { get; private set; }
    public bool GameEnded { get; private set; }

    private int numberObjectivesToClear;
    private int numberObjectivesCleared;
    private bool splitMode;
    private IGameInputGenerator currentInputGenerator;
    /// <summary>
    /// When set, inputs of any other type are dropped before events fire or state changes. Null
    /// accepts every type.
    /// </summary>
    private GameInput.Type? onlyAllowedInputType;
    
    public void RestrictInputTo(GameInput.Type inputType)
    {
        this.onlyAllowedInputType = inputType;
    }

    public void ClearInputRestrictions()
    {
        this.onlyAllowedInputType = null;
    }

    /// <summary>
    /// Resets the cleared count and split mode but does not recount objectives. The end check still
    /// compares against the count taken when the loop started.
    /// </summary>
    public void ChangeGridTo(Grid gridP)
    {
        this.grid = gridP;
        this.numberObjectivesCleared = 0;
        this.splitMode = false;
    }

    /// <summary>
    /// Coroutine that handles the game play.
    /// Wait for this coroutine to see when the play loop has ended.
    /// </summary>
    /// <param name="gridP">The grid.</param>
    /// <returns></returns>
    public IEnumerator StartLoopAndWaitToEnd(Grid gridP)
    {
        this.grid = gridP;
        this.GameEnded = false;

        // Send play started event
        OnPlayStarted();

        // Pick the input generator
        if(keyboardInputGenerator != null)
        {
            this.currentInputGenerator = keyboardInputGenerator;
        }
        else
        {
            this.currentInputGenerator = touchInputGenerator;
        }

        this.numberObjectivesCleared = 0;
        // Objectives are counted once, one per cell with a non-null objective. With zero
        // objectives the loop ends before any input is read.
        this.numberObjectivesToClear = numberObjectivesToClearInGrid(grid);

        while (!gameEnded())
        {
            //At this point the grid represents the state of the game, 

            //Wait for input.
            IEnumerator actionProcessorRoutine = this.currentInputGenerator.WaitForInput();
            GameInput resultingAction = null;

            // The generator is stepped by hand, one frame per step, and anything it yields along
            // the way is replaced by a one-frame wait. Its final Current is taken as the input.
            while (actionProcessorRoutine.MoveNext())
            {
                yield return null;
            }
            resultingAction = (GameInput)actionProcessorRoutine.Current;

            if(onlyAllowedInputType.HasValue && resultingAction.type != onlyAllowedInputType.Value)
            {
                // Skip this input
                continue;
            }

            //At this point we have some input.
            //Check if the input is Split toggles or is one of the movements
            this.SendGameInputEvents(resultingAction);

            if(resultingAction == GameInput.ToggleSplit)
            {
                //Alternate between split and non-split mode
                splitMode = !splitMode;
                audioPlayer.ToggleSplitAudio();

                // If no square was affected, the flag is cleared at once. The renderer stays in
                // split view for 0.3 seconds, then switches back.
                int numberOfAffectedSquares = gridRenderer.ToggleSplitMode(splitMode);
                if(numberOfAffectedSquares == 0)
                {
                    //There were no affected squares
                    splitMode = false;
                    yield return new WaitForSeconds(.3f);
                    gridRenderer.ToggleSplitMode(false);
                }

                //Loop again
            }
            else
            {
                //a move was performed. 
                InputProcessingResult inputProcessResult = inputProcessor.ProcessInputAndReturnResult(resultingAction, splitMode, grid);

                audioPlayer.PlaySoundForInputProcessingResult(inputProcessResult);

                Sequence actionsAnimationSequence = gridRenderer.AnimateInputProcessResult(inputProcessResult);
                // The next input is read only after this move's animation sequence has completed.
                yield return actionsAnimationSequence.WaitForCompletion(); //Wait until animation ends

                // A move that changed nothing still plays its sound and animation. It does not
                // count objectives, leave split mode, or raise OnTurnEnded.
                if (!inputProcessResult.WasAnyActionPerformed())
                {
                    //No action. Loop again
                    continue;
                }

                numberObjectivesCleared += inputProcessResult.NumberOfClearedObjectives();

                // Split mode lasts for a single performed move, after which the renderer returns
                // to normal view.
                if (splitMode)
                {
                    splitMode = !splitMode;
                    gridRenderer.ToggleSplitMode(splitMode);
                }

                OnTurnEnded();
            }
        }

        // GameEnded turns true only after the loop exits, before the completion audio and the end
        // event.
        this.GameEnded = true;

        //Play audio for level Completition
        audioPlayer.PlayLevelCompletedAudio();

        //Send Game Ended Event
        OnGameEndedEvent();
    }

    /// <summary>
    /// OnInputReceived fires for every accepted input before the type-specific event. A type
    /// missing from the switch raises only OnInputReceived.
    /// </summary>
    private void SendGameInputEvents(GameInput input)
    {
        OnInputReceived(input);
        switch (input.type)
        {
            case GameInput.Type.SwipeDown: OnSwipeDownPerformed(); break;
            case GameInput.Type.SwipeRight: OnSwipeRightPerformed(); break;
            case GameInput.Type.SwipeLeft: OnSwipeLeftPerformed(); break;
            case GameInput.Type.SwipeUp: OnSwipeUpPerformed(); break;
            case GameInput.Type.ToggleSplit: OnToggleSplitModePerformed(); break;
        }
    }

   

    private bool gameEnded()
    {
        // Example: with 3 objectives, clearing 1 and then 2 makes the count 3, and the loop ends
        // after that turn.
        return numberObjectivesCleared == numberObjectivesToClear;
    }


    private int numberObjectivesToClearInGrid(Grid grid)
    {
        int numberOfObjectives = 0;
        // Walks every grid cell through the grid's enumerator, casting each Current to GridCell.
        IEnumerator enumerator = grid.CellBLTREnumerator();
        while (enumerator.MoveNext())
        {
            GridCell cell = (GridCell)enumerator.Current;
            if (cell.objective != null)
            {
                numberOfObjectives += 1;
            }
        }
        return numberOfObjectives;
    }

}
