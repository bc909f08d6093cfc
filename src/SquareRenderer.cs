/*
 * Animates one grid square in Unity with DOTween: its number text, its colours, looping sleep and
 * sickness effects, and the effects for moving, jumping, merging and dividing. RenderSquare syncs
 * the view from a Square by calling Sleep or WakeUp and then GetSick or CureSickness, and each of
 * these starts or kills looping tweens kept in fields. The isDead, isSleeping and isSick flags let
 * HideSplitIndicator choose which colours to restore. Jump and ShowMerge raise the sorting order
 * and later restore it from values cached on first use. Movement methods return their tweens so
 * callers can sequence them.
 */
using UnityEngine;
using DG.Tweening;
using AdvancedInspector;

public class SquareRenderer: MonoBehaviour {

	public TextMesh textMesh;
	public SpriteRenderer backgroundSpriteRenderer;
	public Transform bottomAnchorPoint;

	public Color normalColor;
	public Color splitIndicatorColor;

	public Color backgroundSickColor;
	public Color textSickColor;
	public SpriteRenderer sickBigBubbleSprite;
	public SpriteRenderer sickSmallBubbleSprite;
	public Color backgroundDeadColor;
	public Color textDeadColor;
	public Color backgroundNormalColor;
	public Color textNormalColor;
	public Color backgroundSleepingColor;
	public Color textSleepingColor;
	public TextMesh sicknessHelperLetter;
	public ParticleSystem divisionParticleSystem;
	public ParticleSystem mergeParticleSystem;
	public Color cantSplitSquareColor;
	public Color cantSplitTextColor;

	[NotNull]
	public TextMesh sleepingLetter;

	/// <summary>
	/// Original sorting orders, cached on the first BringSquareToFront call; null until then.
	/// </summary>
	int? textMeshOriginalSortingOrder = null;
	int? backgroundSpriteRendererOriginalSortingOrder = null;

	Tween currentSplitIndicatorTween;
	/// <summary>
	/// Only Jump sets this; MoveTo and FailToMoveTo complete it so a move never overlaps a running
	/// jump.
	/// </summary>
	Tween currentJumpTween;
	/// <summary>
	/// True for the 0.3s of the post-merge punch, during which FailToMoveTo plays nothing.
	/// </summary>
	bool isPerformingMergeAnimation = false;

	/// <summary>
	/// Hides the sleeping letter and both bubbles first, so only the state methods called below can
	/// show them again.
	/// </summary>
	public void RenderSquare (Square square) {
		sleepingLetter.gameObject.SetActive(false);
		sickBigBubbleSprite.gameObject.SetActive(false);
		sickSmallBubbleSprite.gameObject.SetActive(false);
		textMesh.text = square.number.ToString();
		if (square.sleeping) {
			Sleep();
		} else {
			WakeUp();
		}

		if (square.sick) {
			GetSick();
		} else {
			CureSickness();
		}
	}

	Tween sleepingLetterTween;
	Tween sleepBreathingTween;

	Tween sickPunchTween;
	Tween sickSwayTween;

	bool showingSplitIndicator = false;

	Tween currentSicknessHitTween;


	/// <summary>
	/// Does nothing while the sleeping letter loop exists. It fades to the can't-split colours
	/// without a wobble, but it sets the flag so HideSplitIndicator will restore the colours.
	/// </summary>
	public void ShowCantSplitIndicator () {
		if (sleepingLetterTween != null) {return;}
		showingSplitIndicator = true;
		backgroundSpriteRenderer.DOColor(cantSplitSquareColor, 0.3f);
		textMesh.DOColor(cantSplitTextColor, 0.3f);
	}

	/// <summary>
	/// Kills any earlier wobble so loops don't stack, then swings forever between +strength and
	/// -strength degrees. With the default of 6, it goes from 6° to -6° and back, each leg taking
	/// 0.1s.
	/// </summary>
	public void ShowSplitIndicator (float strength = 6) {
		showingSplitIndicator = true;
		if (currentSplitIndicatorTween != null) {
			currentSplitIndicatorTween.Kill();
		}
		Sequence s = DOTween.Sequence();
		s.Append(transform.DOLocalRotate (new Vector3(0, 0, strength), 0.1f));
		s.Append(transform.DOLocalRotate (new Vector3(0, 0, -strength), 0.1f));
		s.SetLoops(-1);
		currentSplitIndicatorTween = s;
		backgroundSpriteRenderer.DOColor(splitIndicatorColor, 0.3f);
	}
	/// <summary>
	/// Returns at once unless an indicator is showing. The restored colours follow priority: dead
	/// beats sleeping, sleeping beats sick, and otherwise the normal colours are used.
	/// </summary>
	public void HideSplitIndicator () {
		if (showingSplitIndicator) {
			showingSplitIndicator = false;
		} else {
			return;
		}
		if (currentSplitIndicatorTween != null) {
			currentSplitIndicatorTween.Kill();
			transform.DOLocalRotate (Vector3.zero, 0.2f);
			currentSplitIndicatorTween = null;
		}

		Color backColorToSet = backgroundNormalColor;
		Color textColorToSet = textNormalColor;

		if (isDead) {
			backColorToSet = backgroundDeadColor;
			textColorToSet = textDeadColor;
		} else if (isSleeping) {
			backColorToSet = backgroundSleepingColor;
			textColorToSet = textSleepingColor;
		} else if (isSick) {
			backColorToSet = backgroundSickColor;
			textColorToSet = textSickColor;
		}

		backgroundSpriteRenderer.DOColor(backColorToSet, 0.3f);
		textMesh.DOColor(textColorToSet, 0.3f);
	}

	public void HideNumber () {
		Color textMeshColor = textMesh.color;
		// Fades only the alpha to 0 over 0.2s and keeps the current RGB.
		DOTween.To(()=>textMeshColor, (Color newColor) => {textMesh.color = newColor;}, new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0), 0.2f);
	}

	/// <summary>
	/// The jump targets the current local position, so the square hops one unit up and lands where
	/// it started. Shake and punch run alongside the 0.8s jump, between the raise and the restore
	/// of the sorting order.
	/// </summary>
	public Tween Jump () {
		float jumpHeight = 1f;
		float jumpDuration = 0.8f;
		float shakeRotationStrength = 3f;
		float punchScaleStrength = 0.2f;
		Sequence s = DOTween.Sequence();
		s.AppendCallback(BringSquareToFront);
		s.Append(gameObject.transform.DOLocalJump(gameObject.transform.localPosition, jumpHeight, 1, jumpDuration, false));
		s.Join(gameObject.transform.DOShakeRotation(jumpDuration, shakeRotationStrength, 10, 90));
		s.Join(gameObject.transform.DOPunchScale(new Vector3(punchScaleStrength, punchScaleStrength, 1), jumpDuration, 10, 1));
		s.AppendCallback(SendSquareToBack);
		currentJumpTween = s;
		return currentJumpTween;
	}

	/// <summary>
	/// Puts the merge particles at 80% of the offset from the destination cell back toward the
	/// origin cell. For a destination of (2,3) and an origin of (3,3), the offset is (1,0)*0.8 =
	/// (0.8,0). It also marks the merge animation as running until the 0.3s punch ends.
	/// </summary>
	[Inspect]
	public Tween AnimatePostMerge (SquareMergeAction merge) {
		GridCellPosition fromPos = merge.DestinationCell.position;
		GridCellPosition toPos = merge.OriginCell.position;
		Vector2 deltaPos = new Vector2(toPos.x - fromPos.x, toPos.y - fromPos.y);
		deltaPos *= 0.8f;

		Vector3 particleSystemLocalPosition = mergeParticleSystem.transform.localPosition;
		particleSystemLocalPosition.x = deltaPos.x;
		particleSystemLocalPosition.y = deltaPos.y;
		mergeParticleSystem.transform.localPosition = particleSystemLocalPosition;
		mergeParticleSystem.Play();

		isPerformingMergeAnimation = true;
		float punchScaleStrength = 0.2f;
		return gameObject.transform.DOPunchScale(new Vector3(punchScaleStrength, punchScaleStrength, punchScaleStrength), 0.3f, 10, 1).OnComplete(()=> {
			isPerformingMergeAnimation = false;
		});
	}

	/// <summary>
	/// Kill(true) drives the jump to its end before the move starts, and the sorting order is then
	/// restored. A horizontal change takes priority: the square squashes to 1.2 wide by 0.8 tall
	/// for 0.15s and returns to 1 by 0.3s. A vertical move gets the opposite squash. If neither
	/// coordinate differs, the square only moves.
	/// </summary>
	public Tween MoveTo (Vector3 finalPosition) {
		if (currentJumpTween != null) {
			currentJumpTween.Kill(true);
			SendSquareToBack();
		}
		Sequence s = DOTween.Sequence();
		s.Append(gameObject.transform.DOLocalMove(finalPosition, 0.3f, false));
		if (finalPosition.x != gameObject.transform.position.x) {
			s.Join(gameObject.transform.DOScaleY(0.8f, 0.15f).SetEase(Ease.InOutBounce));
			s.Join(gameObject.transform.DOScaleX(1.2f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleY(1f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleX(1f, 0.15f).SetEase(Ease.InOutBounce));
		} else if (finalPosition.y != gameObject.transform.position.y) {
			s.Join(gameObject.transform.DOScaleX(0.8f, 0.15f).SetEase(Ease.InOutBounce));
			s.Join(gameObject.transform.DOScaleY(1.2f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleX(1f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleY(1f, 0.15f).SetEase(Ease.InOutBounce));
		}
		return s;
	}
	/// <summary>
	/// Returns null during a merge animation or for any reason other than the two listed, so
	/// callers must handle null.
	/// </summary>
	public Tween FailToMoveTo (Vector3 finalPosition, MoveNotPossibleReason failReason) {
		if (isPerformingMergeAnimation) {return null;}
		if (failReason != MoveNotPossibleReason.PathBlocked && failReason != MoveNotPossibleReason.UnlockableConditionLock) {return null;}
		if (currentJumpTween != null) {
			currentJumpTween.Kill(true);
		}
		Sequence s = DOTween.Sequence();
		// A blocked path nudges the square 12% of the way toward the target, and an unlockable
		// lock nudges it 25%. For a target one unit to the right, the punch is 0.12 versus 0.25
		// units.
		Vector3 punchDelta = (finalPosition - transform.position) * 0.12f;
		if (failReason == MoveNotPossibleReason.UnlockableConditionLock) {
			punchDelta = (finalPosition - transform.position) * 0.25f;
		}
		s.Append(gameObject.transform.DOPunchPosition(punchDelta, 0.3f, 10, 1, false));
		if (finalPosition.x != gameObject.transform.position.x) {
			s.Join(gameObject.transform.DOScaleY(0.8f, 0.15f).SetEase(Ease.InOutBounce));
			s.Join(gameObject.transform.DOScaleX(1.2f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleY(1f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleX(1f, 0.15f).SetEase(Ease.InOutBounce));
		} else if (finalPosition.y != gameObject.transform.position.y) {
			s.Join(gameObject.transform.DOScaleX(0.8f, 0.15f).SetEase(Ease.InOutBounce));
			s.Join(gameObject.transform.DOScaleY(1.2f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleX(1f, 0.15f).SetEase(Ease.InOutBounce));
			s.Insert(0.15f, gameObject.transform.DOScaleY(1f, 0.15f).SetEase(Ease.InOutBounce));
		}

		return s;
	}

	/// <summary>
	/// Each call adds 2 more, while SendSquareToBack always restores the first cached values.
	/// </summary>
	void BringSquareToFront () {
		// Change sorting order to appear above all other squares
		if (textMeshOriginalSortingOrder == null) {
			textMeshOriginalSortingOrder = textMesh.GetComponent<Renderer>().sortingOrder;
		}
		if (backgroundSpriteRendererOriginalSortingOrder == null) {
			backgroundSpriteRendererOriginalSortingOrder = backgroundSpriteRenderer.GetComponent<Renderer>().sortingOrder;
		}

		textMesh.GetComponent<Renderer>().sortingOrder += 2;
		backgroundSpriteRenderer.GetComponent<Renderer>().sortingOrder += 2;
	}
	/// <summary>
	/// The nullable casts need BringSquareToFront to have run at least once.
	/// </summary>
	void SendSquareToBack () {
		// Sets sorting order back to its original value
		textMesh.GetComponent<Renderer>().sortingOrder = (int)textMeshOriginalSortingOrder;
		backgroundSpriteRenderer.GetComponent<Renderer>().sortingOrder = (int)backgroundSpriteRendererOriginalSortingOrder;
	}

	/// <summary>
	/// These mirror the visual state; HideSplitIndicator reads them to pick the colours to restore.
	/// </summary>
	bool isSick = false;
	bool isSleeping = false;
	bool isDead = false;

	/// <summary>
	/// Ignored if the square is already sleeping or has died. The breathing loop lasts between 0.8
	/// and 1.8s and starts after a random delay of up to 1s, so neighbouring squares don't breathe
	/// in step.
	/// </summary>
	[Inspect]
	public void Sleep () {
		if (sleepingLetterTween != null || sleepBreathingTween != null) {return;}
		if (deathTween != null) {return;}
		isSleeping = true;
		sleepingLetter.gameObject.SetActive(true);
		backgroundSpriteRenderer.DOColor(backgroundSleepingColor, 0.3f);
		textMesh.DOColor(textSleepingColor, 0.3f);
		sleepingLetterTween = GetSleepingLetterTween(sleepingLetter);
		sleepBreathingTween = bottomAnchorPoint.DOScaleY(0.85f, 1.3f + (UnityEngine.Random.value - 0.5f)).SetDelay(Random.value).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
	}

	[Inspect]
	public void WakeUp () {
		if (sleepingLetterTween == null && sleepBreathingTween == null) {return;}
		if (sleepingLetterTween != null) {
			sleepingLetterTween.Kill();
			sleepingLetterTween = null;
		}
		if (sleepBreathingTween != null) {
			sleepBreathingTween.Kill();
			sleepBreathingTween = null;
		}
		isSleeping = false;
		backgroundSpriteRenderer.DOColor(backgroundNormalColor, 0.3f);
		textMesh.DOColor(textNormalColor, 0.3f);
		bottomAnchorPoint.transform.DOScaleY(1f, 0.3f);
		sleepingLetter.DOFade(0, 0);
	}

	/// <summary>
	/// Non-null once ShowDeath has run, which makes Sleep refuse.
	/// </summary>
	Tween deathTween;

	/// <summary>
	/// Kill(true) finishes the sickness loops rather than freezing them mid-squash. DOKill(true)
	/// then finishes every tween on the anchor, such as breathing, and its scale is reset. The text
	/// becomes "0" and fades out over 1.2s while the background turns the dead colour.
	/// </summary>
	[Inspect]
	public void ShowDeath () {
		if (sickPunchTween != null) {
			sickPunchTween.Kill(true);
			sickPunchTween = null;
		}
		if (sickSwayTween != null) {
			sickSwayTween.Kill(true);
			sickSwayTween = null;
		}
		isDead = true;
		bottomAnchorPoint.DOKill(true);
		bottomAnchorPoint.localScale = Vector3.one;
		sickSmallBubbleSprite.DOFade(0, 0.3f).OnComplete(() => {
			sickSmallBubbleSprite.gameObject.SetActive(false);
		});
		sickBigBubbleSprite.DOFade(0, 0.3f).OnComplete(() => {
			sickBigBubbleSprite.gameObject.SetActive(false);
		});
		textMesh.text = "0";
		deathTween = backgroundSpriteRenderer.DOColor(backgroundDeadColor, 1.2f);
		textMesh.DOFade(0, 1.2f);
	}

	public void ShowDivision (int numberAfterDivision) {
		textMesh.text = numberAfterDivision.ToString();
	}
	/// <summary>
	/// Places the division particles past the destination, at 1.2 times the offset. Going from
	/// (1,1) to (1,2) puts them at (0,1.2) locally.
	/// </summary>
	public void ShowPostDivisionAnimation (Division division) {
		GridCellPosition toPos = division.DestinationCell.position;
		GridCellPosition fromPos = division.OriginCell.position;
		Vector2 deltaPos = new Vector2(toPos.x - fromPos.x, toPos.y - fromPos.y);
		deltaPos *= 1.2f;

		Vector3 particleSystemLocalPosition = divisionParticleSystem.transform.localPosition;
		particleSystemLocalPosition.x = deltaPos.x;
		particleSystemLocalPosition.y = deltaPos.y;
		divisionParticleSystem.transform.localPosition = particleSystemLocalPosition;
		divisionParticleSystem.Play();
	}

	/// <summary>
	/// Lifts the sorting order for 0.3s so the merged square draws above its neighbours.
	/// </summary>
	public void ShowMerge (int numberAfterMerge) {
		textMesh.text = numberAfterMerge.ToString();
		Sequence s = DOTween.Sequence();
		s.AppendCallback(BringSquareToFront);
		s.AppendInterval(0.3f);
		s.AppendCallback(SendSquareToBack);
	}

	/// <summary>
	/// A random offset of ±0.25 shifts the bubble path, with x and y swapped on the middle point.
	/// Each loop starts at alpha 0 and fades in over half the period. The 0.7s fade-out starts at
	/// the halfway point; with a period of 1.9 to 2.1s it ends by about 1.75s, before the loop
	/// restarts.
	/// </summary>
	Tween sicknessBubbleAnimation (SpriteRenderer sicknessBubble) {
		float offsetX = Random.value * 0.5f - 0.25f;
		float offsetY = Random.value * 0.5f - 0.25f;
		Vector3[] path = new Vector3[] {
            new Vector3(0.8f + offsetX, 0.9f + offsetY, 0),
            new Vector3(0.6f + offsetY, 1.1f + offsetX, 0),
            new Vector3(1 + offsetX, 1.3f + offsetY, 0)
		};
		sicknessBubble.transform.localPosition = new Vector3(0.46f,0.84f,0); 
		Color sicknessBubbleColor = sicknessBubble.color;
		sicknessBubbleColor.a = 0;
		sicknessBubble.color = sicknessBubbleColor;
		Tween fadeOutTween = DOTween.To(()=>1f, x=> {sicknessBubbleColor.a = x; sicknessBubble.color = sicknessBubbleColor;}, 0f, 0.7f);

		float period = 2 + Random.value * 0.2f - 0.1f;
		Sequence s = DOTween.Sequence();
		s.Append(sicknessBubble.transform.DOLocalPath(path, period, PathType.CatmullRom, PathMode.Ignore));
		s.Join(sicknessBubble.DOFade(1, period /2));
		s.Insert(period / 2, fadeOutTween);
		s.SetLoops(-1,LoopType.Restart);
		s.SetDelay(Random.value);
		return s;
	}

	/// <summary>
	/// The sway squeezes the anchor's width to 0.93 and back forever. The punch sequence waits 5 to
	/// 10s (chosen once, so every loop uses the same wait), pauses the sway, punches, then resumes
	/// it.
	/// </summary>
	[Inspect]
	public void GetSick () {
		// A square that is sick already drops its old sway and punch loops for the new ones.
		if (sickPunchTween != null) {
			sickPunchTween.Kill();
		}
		if (sickSwayTween != null) {
			sickSwayTween.Kill();
		}
		isSick = true;
		backgroundSpriteRenderer.DOColor(backgroundSickColor, 0.3f);
		textMesh.DOColor(textSickColor, 0.3f);
		sickSmallBubbleSprite.gameObject.SetActive(true);
		sickBigBubbleSprite.gameObject.SetActive(true);

		sicknessBubbleAnimation(sickSmallBubbleSprite);
		sicknessBubbleAnimation(sickBigBubbleSprite);

		Tween normalTweenLoop = bottomAnchorPoint.DOScaleX(0.93f, 1.3f).SetLoops(-1,LoopType.Yoyo).SetEase(Ease.InOutSine);
		Tween punch = bottomAnchorPoint.DOPunchScale(new Vector3(-0.2f, -0.2f, 1f), 0.2f, 10, 1);
		Sequence s = DOTween.Sequence();
		s.AppendInterval(Random.Range(5f, 10f));
		s.AppendCallback(() => {normalTweenLoop.Pause();});
		s.Append(punch);
		s.AppendCallback(() => {normalTweenLoop.Play();});
		s.SetLoops(-1);
		sickPunchTween = s;
		sickSwayTween = normalTweenLoop;
	}

	/// <summary>
	/// Punches the whole transform, not the anchor, so this does not conflict with the anchor
	/// tweens GetSick starts.
	/// </summary>
	public void CaughtSicknessFromPool () {
		transform.DOPunchScale(new Vector3(-0.2f, -0.2f, 1f), 0.3f, 10, 1);
		GetSick();
	}

	/// <summary>
	/// No-op unless a sickness loop exists. Kill(true) completes both loops before the width eases
	/// back to 1 and the bubbles fade out and deactivate.
	/// </summary>
	[Inspect]
	public void CureSickness () {
		if (sickPunchTween == null && sickSwayTween == null) {return;}
		if (sickPunchTween != null) {
			sickPunchTween.Kill(true);
			sickPunchTween = null;
		}
		if (sickSwayTween != null) {
			sickSwayTween.Kill(true);
			sickSwayTween = null;
		}
		isSick = false;
		bottomAnchorPoint.DOScaleX(1f, 0.3f);
		backgroundSpriteRenderer.DOColor(backgroundNormalColor, 0.3f);
		textMesh.DOColor(textNormalColor, 0.3f);
		sickSmallBubbleSprite.DOFade(0, 0.3f).OnComplete(() => {
			sickSmallBubbleSprite.gameObject.SetActive(false);
		});
		sickBigBubbleSprite.DOFade(0, 0.3f).OnComplete(() => {
			sickBigBubbleSprite.gameObject.SetActive(false);
		});
	}

	[Inspect]
	public void ShowSicknessHit (SicknessHit hit) {
		if (currentSicknessHitTween != null) {
			currentSicknessHitTween.Kill(true);
			currentSicknessHitTween = null;
		}
		int numberAfterHit = hit.square.number;
		sicknessHelperLetter.gameObject.SetActive(true);
		sicknessHelperLetter.text = textMesh.text;
		textMesh.text = numberAfterHit.ToString();
		sicknessHelperLetter.transform.position = textMesh.transform.position;
		Color color = textMesh.color;
		sicknessHelperLetter.color = color;
		Sequence s = DOTween.Sequence();
		s.Append(sicknessHelperLetter.transform.DOMove(sicknessHelperLetter.transform.position + new Vector3(0, 1.5f, 0), 1f, false));
		s.Join(sicknessHelperLetter.DOFade(0, 1));
		s.OnComplete(() => {
			sicknessHelperLetter.gameObject.SetActive(false);
		});
		currentSicknessHitTween = s;
	}


	/// <summary>
	/// Uses the same path-and-fade loop as the sickness bubbles, but with a fixed path starting at
	/// (0.56,0.84). It adds a random tilt of ±20° that is reached after period/2.1.
	/// </summary>
	Tween GetSleepingLetterTween (TextMesh letterTextMesh) {
		Vector3[] path = new Vector3[] {
            new Vector3(0.8f, 0.9f, 0),
            new Vector3(0.6f, 1.1f, 0),
            new Vector3(1, 1.3f, 0)
		};
		letterTextMesh.transform.localPosition = new Vector3(0.56f,0.84f,0);
		Color textMeshColor = letterTextMesh.color;
		textMeshColor.a = 0;
		letterTextMesh.color = textMeshColor;
		Tween fadeOutTween = DOTween.To(()=>1f, x=> {textMeshColor.a = x; letterTextMesh.color = textMeshColor;}, 0f, 0.7f);

		float period = 2 + Random.value * 0.2f - 0.1f;
		float rotateAmount = UnityEngine.Random.Range(-20f,20f);
		Sequence s = DOTween.Sequence();
		s.Append(letterTextMesh.transform.DOLocalPath(path, period, PathType.CatmullRom, PathMode.Ignore));
		s.Join(letterTextMesh.transform.DORotate(new Vector3(0,0,rotateAmount), period / 2.1f).SetEase(Ease.InOutSine));
		s.Join(letterTextMesh.DOFade(1, period / 2));
		s.Insert(period / 2, fadeOutTween);
		s.SetLoops(-1,LoopType.Restart);
		s.SetDelay(Random.value);
		return s;
	}

}
