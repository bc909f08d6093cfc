/*
 * Front for the in-level UI: most methods forward to one of the child renderers so game code talks
 * to a single component. GoHome runs the one composed transition, hiding the grid, buttons, tip,
 * level index and tutorial hand on a shared DOTween timeline before sliding the level selection
 * panel in. The NotNull attributes mark each renderer reference as required in the inspector.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using AdvancedInspector;

public class UIRenderer : MonoBehaviour {

    [AdvancedInspector.NotNull]
    public StoryScreenRenderer storyScreenRenderer;
    [AdvancedInspector.NotNull]
    public LevelMenusRenderer levelMenusRenderer;
    [AdvancedInspector.NotNull] 
    public TutorialHandRenderer tutorialHandRenderer;
    [AdvancedInspector.NotNull]
    public TipRenderer tipRenderer;
    [AdvancedInspector.NotNull]
    public LevelIndexRenderer levelIndexRenderer;
    [AdvancedInspector.NotNull]
    public CameraAnimator cameraAnimator;
    [AdvancedInspector.NotNull]
    public LevelSelectionRenderer levelSelectionRenderer; 
    [AdvancedInspector.NotNull]
    public Canvas canvas;
    [AdvancedInspector.NotNull]
    public ElementsTooltipRenderer elementsTooltipRenderer;
    [AdvancedInspector.NotNull]
    public EndGameRenderer endGameRenderer;

    void Start() {
        // Level selection stays hidden until GoHome brings it in.
        levelSelectionRenderer.gameObject.SetActive(false);
    }

    public IEnumerator ShowIntroduction() {
        return storyScreenRenderer.ShowIntroduction();
    }

    public bool HasLevelIntroductionToShow() {
        return storyScreenRenderer.HasAnyTextToShow();
    }

    public IEnumerator ShowLevelIntroductionAndWait() { 
        return storyScreenRenderer.ShowAndWait();
    }

    public void DeactivateHintButton() {
        levelMenusRenderer.DeactivateHintButton();
    }

    public void ShowInLevelButtons() {
        levelMenusRenderer.ShowButtons();
    }

    public void StartBasicMovementTutorial() {
        tutorialHandRenderer.StartBasicMovementTutorial();
    }

    public void StartBasicMergeTutorial() {
        tutorialHandRenderer.StartBasicMergeTutorial();
    }

    public void StartBasicDivisionTutorial() {
        tutorialHandRenderer.StartBasicDivisionTutorial();
    }

    public bool HasAnyTipToShow() {
        return tipRenderer.HasAnyTipToShow();
    }

    public void ShowTipForCurrentLevel() {
        tipRenderer.ShowTipForCurrentLevel();
        // The tip and the elements tooltip are shown together.
        elementsTooltipRenderer.ShowTooltipForCurrentLevel();
    }

    public void SetCurrentLevelIndex(int levelIndex) {
        levelIndexRenderer.SetCurrentLevelIndex(levelIndex);
    }

    public void HideEverything() {
        // Starts each hide and returns at once; the tweens run on their own and nothing waits for
        // them.
        levelIndexRenderer.Hide();
        levelMenusRenderer.HideButtons();
        tipRenderer.Hide();
    }

    [Inspect]
    public void GoHome() {
        ShowLevelSelection();
    }

    private void ShowLevelSelection() {
        levelSelectionRenderer.gameObject.SetActive(true);
        // Parks the panel one canvas width to the left, off screen, so the slide below brings it
        // into view.
        levelSelectionRenderer.GetComponent<RectTransform>().anchoredPosition = new Vector2( -canvas.GetComponent<RectTransform>().sizeDelta.x, 0 );
        var sequence = DOTween.Sequence();
        var grid = cameraAnimator.HideGridToRight();
        sequence.Append(grid);
        // Inserts start at fixed offsets from the sequence start, overlapping the grid tween:
        // buttons at 0.1 s, tip at 0.15 s, level index at 0.17 s, and the hand is hidden at 0.1 s.
        sequence.Insert(0.1f, levelMenusRenderer.HideButtons());
        sequence.Insert(0.15f, tipRenderer.Hide());
        sequence.Insert(0.17f, levelIndexRenderer.Hide());
        
        sequence.InsertCallback(0.1f, tutorialHandRenderer.Hide);

        // Append starts after everything placed so far has finished; the panel then slides to the
        // origin over 0.3 s, and only after that does ShowLevels run.
        sequence.Append( levelSelectionRenderer.GetComponent<RectTransform>().DOAnchorPos(Vector2.zero, 0.3f));

        sequence.AppendCallback(levelSelectionRenderer.ShowLevels);
    }

    public void ShowTheEnd() {
        endGameRenderer.gameObject.SetActive(true);
        endGameRenderer.Show();
    }
}
