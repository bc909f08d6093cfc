/*
 * Shows the hint for the current solution step: an arrow or tap sprite with a localized label,
 * plus a separate progress text built from a localized template. Every Show* call goes through
 * Show, which fades the old sprite and label out over 0.3 s, swaps them in the fade's completion
 * callback, then fades them back in. Hide and HideHintTip only fade to zero and leave the objects
 * active.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public class LevelSolutionHintRenderer : MonoBehaviour
{
    public Image image;
    public Text text;
    
    public Text hintTipText;
    
    public Sprite rightSprite;
    public Sprite leftSprite;
    public Sprite downSprite;
    public Sprite upSprite;
    public Sprite tapSprite;

    void Start()
    {
        // Zero-length fades make both invisible from the start, so the first Show fades in from
        // nothing.
        text.DOFade(0,0);
        image.DOFade(0,0);
    }

    public void ShowRight()
    {
        Show(rightSprite, SmartLocalization.LanguageManager.Instance.GetTextValue("right"));
    }

    private void Show(Sprite sprite, string str)
    {
        image.gameObject.SetActive(true);
        text.gameObject.SetActive(true);
        // Swapping the text and sprite inside OnComplete keeps the new content hidden until the
        // old content has faded out.
        text.DOFade(0,.3f).OnComplete(() =>
        {
            text.text = str;
            text.DOFade(1, .3f);
        });
        image.DOFade(0, .3f).OnComplete(() =>
        {
            image.sprite = sprite;
            image.DOFade(1, .3f);
        });
    }

    public void ShowLeft()
    {
        Show(leftSprite, SmartLocalization.LanguageManager.Instance.GetTextValue("left"));
    }

    public void ShowUp()
    {
        Show(upSprite, SmartLocalization.LanguageManager.Instance.GetTextValue("up"));
    }

    public void ShowDown()
    {
        Show(downSprite, SmartLocalization.LanguageManager.Instance.GetTextValue("down"));
    }

    public void ShowTap()
    {
        Show(tapSprite, SmartLocalization.LanguageManager.Instance.GetTextValue("click"));
    }

    public void Hide()
    {
        text.DOFade(0, .3f);
        image.DOFade(0, .3f);
    }

    public void ShowHintTip(int currentMove, int numberOfMoves)
    {
        string hintTipTextTemplate = SmartLocalization.LanguageManager.Instance.GetTextValue("hint_tip_x_moves");
        // The template's placeholders receive currentMove as argument 0 and numberOfMoves as
        // argument 1, e.g. 2 and 3.
        var hintTipTextStr = string.Format(hintTipTextTemplate, currentMove, numberOfMoves);

        hintTipText.gameObject.SetActive(true);
        hintTipText.text = hintTipTextStr;
        hintTipText.DOFade(1, .3f);
    }

    public void HideHintTip()
    {
        hintTipText.DOFade(0, .3f);
    }
}
