/*
 * Wraps a PathBlocker so that equality and hashing use only its index. Two wrappers with the same
 * index count as equal even if their direction or start position differ.
 */
using UnityEngine;

public class PathBlockerClosed
{
	public readonly PathBlocker pathBlocker;

	public PathBlockerClosed (PathBlocker pathBlocker)
	{
		this.pathBlocker = pathBlocker;
	}

	public override bool Equals (object obj){

		PathBlockerClosed other = obj as PathBlockerClosed;
		if (other == null) {
			return false;
		}

		return other.pathBlocker.index.Equals (this.pathBlocker.index);
	}

	public override int GetHashCode ()
	{
		return pathBlocker.index.GetHashCode ();
	}

}
