/*
 * Adds DOTween fade and color tweens for TextMesh. Each captures the mesh color at call time and
 * always starts from it, writing every step back to mesh.color. DOFade keeps red, green and blue
 * and tweens only alpha.
 */
using DG.Tweening;
using DG.Tweening.Plugins;
using DG.Tweening.Core;
using UnityEngine;

public static class DOTweenExtensions {
	public static Tween DOFade(this TextMesh mesh, float endValue, float duration) {
		var normalColor = mesh.color;
		return DOTween.To(()=> normalColor, (Color newColor) => mesh.color = newColor, new Color(normalColor.r, normalColor.g, normalColor.b, endValue), duration);
	}
		
	public static Tween DOColor(this TextMesh mesh, Color endColor, float duration) {
		var normalColor = mesh.color;
		return DOTween.To(()=> normalColor, (Color newColor) => mesh.color = newColor, endColor, duration);
	}
}
