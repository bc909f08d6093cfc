/*
 * Opens the level list and, when a cell is picked, fades every LevelCellView out together before
 * asking LevelManager to load the chosen level.
 */
using System.Linq;
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class LevelSelectionRenderer : MonoBehaviour
{
    [NotNull]
    public LevelSelectionScrollerController scrollerController;
    [NotNull] 
    public LevelManager levelManager;

    [NotNull]
    public UIRenderer uiRenderer;

    
    [Inspect]
    public void ShowLevels()
    {
        scrollerController.OnLevelSelected = OnLevelSelected;
        scrollerController.gameObject.SetActive(true);
    }

    /// <summary>
    /// Every cell's Hide tween is joined at the start of one sequence, so the GoToLevel call in
    /// OnComplete runs only after the longest of them ends.
    /// </summary>
    private void OnLevelSelected(LevelCellView cellView)
    {
        var sequence = DOTween.Sequence();
        var cellViews = FindObjectsOfType<LevelCellView>();
        for (int i = 0; i < cellViews.Length; i++)
        {
            sequence.Join(cellViews[i].Hide());
        }

        sequence.OnComplete(() => levelManager.GoToLevel(cellView.LevelMetadata.index));
    }
}
