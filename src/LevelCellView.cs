/*
 * Displays one level entry in a recycling scroller list, with a localized episode label, connector
 * lines to neighbouring entries and a completed mark. Button clicks are forwarded with the cell
 * itself as the argument.
 */
using System;
using DG.Tweening;
using EnhancedUI.EnhancedScroller;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class LevelCellView : EnhancedScrollerCellView
{
    public Text text;
    public Image leftLine;
    public Image rightLine;
    public Button button;
    public Image completedImage;
    /// <summary>
    /// Defaults to an empty lambda, so a click before a handler is assigned does nothing.
    /// </summary>
    public UnityEngine.Events.UnityAction<LevelCellView> OnClick = (a) => { };
    public LevelMetadata LevelMetadata;
    
    private void Start()
    {
        button.onClick.AddListener(HandleOnClick);
    }

    private void HandleOnClick()
    {
        OnClick(this);
    }

    public void SetLevelMetaData(LevelMetadata levelMetaData)
    {
        this.LevelMetadata = levelMetaData;
        text.text = String.Format(LanguageManager.Instance.GetTextValue("episode"), levelMetaData.index + 1);
        leftLine.gameObject.SetActive(levelMetaData.index > 0);
        // Shown up to the last completed level: with LastLevelCompletedIndex 2, cells 0 to 2 show
        // it and cell 3 does not.
        rightLine.gameObject.SetActive(levelMetaData.index <= Player.Current.LastLevelCompletedIndex);
        completedImage.gameObject.SetActive(levelMetaData.progress.Finished);
    }

    public Tween Hide()
    {
        var hide = DOTween.Sequence();
        hide.Append(leftLine.DOFade(0, 0.4f));
        hide.Join(rightLine.DOFade(0, 0.4f));
        // Runs after both 0.4 s fades, so the whole hide takes 0.8 s.
        hide.Append(transform.DOLocalMoveY(1000, 0.4f));
        return hide;
    }
}
