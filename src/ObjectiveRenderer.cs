/*
 * Shows an objective's condition on a text mesh as a symbol followed by the target value. Clearing
 * the objective fades that text and a reference sprite over half a second and plays a particle
 * effect.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectiveRenderer : MonoBehaviour {

	public TextMesh textMesh;

	private Objective _objective;

	public SpriteRenderer referenceSpriteRenderer;
	public ParticleSystem objectiveReachedParticleSystem;

	public Objective Objective{ 
		get{ return _objective; }
		set{
			_objective = value;
			// Assigning the property redraws the label at once. For example, a GreaterThan
			// condition with value 5 shows ">5". A condition type outside the switch leaves the
			// previous text unchanged.
			UpdateTextMesh (textMesh, _objective);
		}
	}

	private void UpdateTextMesh (TextMesh textMesh, Objective objective)
	{
		switch (objective.condition.type) {
			case Condition.Type.Equals: textMesh.text = "=" + objective.condition.value; break;
			case Condition.Type.GreaterThan: textMesh.text = ">" + objective.condition.value; break;
			case Condition.Type.LessThan: textMesh.text = "<" + objective.condition.value; break;
		}
	}

	public void MarkAsCleared(){

		referenceSpriteRenderer.DOFade (0f, 0.5f);
        textMesh.DOFade(0f, 0.5f);

		objectiveReachedParticleSystem.Play ();
	}
}
