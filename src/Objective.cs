/*
 * Pairs a Condition with a cleared flag; the copy constructor gives a new Objective carrying the
 * other one's condition and cleared state.
 */
using System;
using UnityEngine;

[Serializable]
public class Objective
{
	public readonly Condition condition;
	public bool cleared = false;
	
	public Objective(Objective otherObjective)
	{
		this.condition = otherObjective.condition;
		this.cleared = otherObjective.cleared;
	}
	
	public Objective(Condition condition)
	{
		this.condition = condition;
	}
}
