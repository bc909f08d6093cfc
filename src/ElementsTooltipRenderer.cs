/*
 * Shows the intro tooltip that matches the current level's metadata. Each of four tooltip types
 * maps to one canvas group, which is activated and faded from transparent to opaque over one
 * second. Any other tooltip type shows nothing.
 */
using UnityEngine;
using DG.Tweening;
using AdvancedInspector;

public class ElementsTooltipRenderer : MonoBehaviour {

	[NotNull]
	public CanvasGroup showOnFirstLevel;

	[NotNull]
	public CanvasGroup showOnSecondLevel;

	[NotNull]
	public CanvasGroup showOnPathBlockerIntro;

	[NotNull]
	public CanvasGroup showPillowIntro;
		
	public LevelManager levelManager;

	[Inspect]
	public void ShowTooltipForCurrentLevel() {
		if(levelManager.CurrentLevelMetadata.tooltip == LevelMetadata.TooltipType.MoveGuyAndObjective) {
			ShowCanvasGroup(showOnFirstLevel);	
		} else if(levelManager.CurrentLevelMetadata.tooltip == LevelMetadata.TooltipType.MultipleObjectives) {
			ShowCanvasGroup(showOnSecondLevel);	
		} else if(levelManager.CurrentLevelMetadata.tooltip == LevelMetadata.TooltipType.Door) {
			ShowCanvasGroup(showOnPathBlockerIntro);
		} else if(levelManager.CurrentLevelMetadata.tooltip == LevelMetadata.TooltipType.PillowIntro) {
			ShowCanvasGroup(showPillowIntro);
		}
	}

	private void ShowCanvasGroup(CanvasGroup canvasGroup) {
		canvasGroup.gameObject.SetActive(true);
		// Alpha is reset before the fade, so a group that was shown before starts again from
		// invisible.
		canvasGroup.alpha = 0;
		Sequence sequence = DOTween.Sequence();
		sequence.Append(canvasGroup.DOFade(1, 1.0f));
	}
}
