/*
 * Perform saves the graphic's current color and tweens to desiredColor over 0.3 s; Redo tweens
 * back to the saved color. Calling Perform again saves whatever color the graphic has at that
 * moment.
 */
using System;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class GraphicColorTransition {
	public Graphic graphic;
	public Color desiredColor;
	public float time;
	private Color normalColor;

	public void Perform() {
		normalColor = graphic.color;
		graphic.DOColor(desiredColor, 0.3f);
	}

	public void Redo() {
		graphic.DOColor(normalColor, 0.3f);
	}
}
