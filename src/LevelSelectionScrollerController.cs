/*
 * Feeds the level list to an EnhancedScroller. It exposes the completed levels plus the next
 * unlocked one, and passes cell clicks on to OnLevelSelected.
 */
using UnityEngine;
using EnhancedUI.EnhancedScroller;

public class LevelSelectionScrollerController : MonoBehaviour, IEnhancedScrollerDelegate
{
    public EnhancedUI.EnhancedScroller.EnhancedScroller scroller;
    public Canvas canvas;
    public LevelCellView levelCellViewPrefab;
    public LevelManager levelManager;
    public UnityEngine.Events.UnityAction<LevelCellView> OnLevelSelected = (a) => { };
    
    private void Start()
    {
        // The delegate must be set before ReloadData, which asks it for the cell count and the
        // cell views.
        scroller.Delegate = this;
        scroller.ReloadData();
        // Jumps to the level after the last one played, unless that was the last cell listed.
        if (Player.Current.LastLevelPlayedIndex + 1 < GetNumberOfCells(scroller))
        {
            scroller.JumpToDataIndex(Player.Current.LastLevelPlayedIndex + 1);
        }
        else
        {
            scroller.JumpToDataIndex(Player.Current.LastLevelPlayedIndex);
        }
    }


    public int GetNumberOfCells(EnhancedScroller scroller)
    {
        // Lists one cell per completed level plus the next one: LastLevelCompletedIndex 4 with
        // LastLevelIndex 10 gives 6 cells. Once every level is completed, the count caps at
        // LastLevelIndex + 1.
        if (Player.Current.LastLevelCompletedIndex < levelManager.LastLevelIndex)
        {
            return Player.Current.LastLevelCompletedIndex + 2;
        }
        else
        {
            return levelManager.LastLevelIndex + 1;
        }
    }

    public float GetCellViewSize(EnhancedScroller scroller, int dataIndex)
    {
        return 768;
    }

    public EnhancedScrollerCellView GetCellView(EnhancedScroller scroller, int dataIndex, int cellIndex)
    {
        LevelCellView cellView = scroller.GetCellView(levelCellViewPrefab) as LevelCellView;
        
        cellView.name = "Level " + dataIndex;
        
        cellView.SetLevelMetaData(levelManager.levelsMetaData[dataIndex]);

        // Copies the delegate's current value, so a later reassignment of OnLevelSelected does not
        // reach cells already handed out.
        cellView.OnClick = OnLevelSelected;

        return cellView;
    }
}
