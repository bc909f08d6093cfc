/*
 * Animates a sick pool: the pool sprite gets a random rotation and pulses toward a set color
 * forever, while two bubbles drift along slightly randomized curves, fading in and then out.
 * ShowHit plays the hit particle effect on demand.
 */
using DG.Tweening;
using UnityEngine;

public class SickPoolRenderer : MonoBehaviour
{
    [NotNull]
    public SpriteRenderer pool;

    [NotNull]
    public Color transitionYoyoToColor;

    [NotNull]
    public SpriteRenderer littleSickBubble;

    [NotNull]
    public SpriteRenderer bigSickBubble;

    public ParticleSystem hitParticleSystem;
    
    void Start()
    {
        var rot = this.pool.transform.localEulerAngles;
        rot.z = Random.Range(0.0f, 360.0f);
        this.pool.transform.localEulerAngles = rot;
        // Loops set to -1 with Yoyo swing the color there and back forever, taking 3 s each way.
        this.pool.DOColor(this.transitionYoyoToColor, 3.0f)
            .SetEase(Ease.InOutSine)
            .SetLoops(-1, LoopType.Yoyo);

        this.sicknessBubbleAnimation(this.littleSickBubble);
        this.sicknessBubbleAnimation(this.bigSickBubble);
    }

    public void ShowHit()
    {
        this.hitParticleSystem.Play();
    }

    private DG.Tweening.Tween sicknessBubbleAnimation(SpriteRenderer sicknessBubble)
    {
        // Each offset falls in [-0.25, 0.25); the second point swaps the offsets between axes.
        var offsetX = Random.value * 0.5f - 0.25f;
        var offsetY = Random.value * 0.5f - 0.25f;
        var path = new Vector3[] {
            new Vector3(0.4f + offsetX, 0.5f + offsetY, 0),
            new Vector3(0.2f + offsetY, 0.7f + offsetX, 0),
            new Vector3(0.6f + offsetX, 0.9f + offsetY, 0),
        };

        sicknessBubble.transform.localPosition = new Vector3(0.26f, 0.44f, 0);
        var tempColor = sicknessBubble.color;
        tempColor.a = 0.0f;
        sicknessBubble.color = tempColor;
        // Alpha goes from 1 to 0 over 0.7 s, written through tempColor so the other color channels
        // keep their values.
        var colorFadeOperation = DOTween.To(
                () => 1.0f,
                x=> 
                { 
                    tempColor.a = x; 
                    sicknessBubble.color = tempColor; 
                },
                0.0f,
                0.7f);

        // The period is 1.9 to 2.1 s; at 2.0 s the bubble fades in until 1.0 s, fades out from 1.0
        // to 1.7 s, then stays invisible until the loop restarts.
        var period = 2.0f + Random.value * 0.2f - 0.1f;
        var seq = DOTween.Sequence()
            .Append(sicknessBubble.transform.DOLocalPath(path, period, PathType.CatmullRom, PathMode.Ignore))
            .Join(sicknessBubble.DOFade(1, period / 2.0f))            
            .Insert(period/2.0f, colorFadeOperation) // Start the fade out when half em done                        
            .SetLoops(-1, LoopType.Restart)
            .SetDelay(Random.value);

        return seq;
    }
}
