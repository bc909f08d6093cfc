/*
 * Plays the current level's solution hints on click, and shows a "need a hint" prompt after 30 s
 * without a click. The timer and level index are static, so they survive reloads of the same
 * level; the timer resets only when the level changes or the button is pressed.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SolutionButton : MonoBehaviour
{
    public Button button;

    public LevelSolutionPlayer levelSolutionPlayer;
    
    public LevelManager levelManager;

    public CanvasGroup needAnHintCanvasGroup;

    private static int lastLevelIndex = -1;

    private static float playTime = 0.0f;
    
    void Start()
    {
        if (lastLevelIndex != this.levelManager.CurrentLevelIndex)
        {
            lastLevelIndex = this.levelManager.CurrentLevelIndex;
            playTime = 0.0f;
        }

        this.button.onClick.AddListener(this.HandleOnClick);
    }

    private void HandleOnClick()
    {
        playTime = 0.0f;
        levelSolutionPlayer.PlayCurrentLevelSolutionHints();
    }
    
    void Update()
    {
        playTime += Time.deltaTime;

        // Every 30 s the prompt fades in over 0.3 s, stays for 5 s and fades out, and then the
        // timer starts over.
        if (playTime > 30.0f)
        {
            needAnHintCanvasGroup.gameObject.SetActive(true);
            needAnHintCanvasGroup.alpha = 0;
            DOTween.Sequence()
                .Append(needAnHintCanvasGroup.DOFade(1, 0.300f))
                .AppendInterval(5.0f)
                .AppendCallback(()=> {
                    needAnHintCanvasGroup.DOFade(0, 0.300f);
                });

            playTime = 0.0f;
        }
    }
}
