/*
 * Puff shrinks the pillow and moon sprites to scale zero over 0.3 s and plays the puff particle
 * effect at the same time.
 */
using AdvancedInspector;
using DG.Tweening;
using UnityEngine;

public class SleepingPillowRenderer : MonoBehaviour
{
    public SpriteRenderer pillowSpriteRenderer;

    public SpriteRenderer sleepyMoonSpriteRenderer;

    public ParticleSystem puffParticleSystem;

    [Inspect]
    public void Puff()
    {
        this.pillowSpriteRenderer.transform.DOScale(0, 0.3f);
        this.sleepyMoonSpriteRenderer.transform.DOScale(0, 0.3f);
        this.puffParticleSystem.Play();
    }
}
