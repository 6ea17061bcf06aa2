/*
 * One editable Bezier control point: a position plus left and right tangent handles, indexed 0 and
 * 1. Moving the position drags both handles by the same offset. Moving a handle of type Flat
 * swings the other handle to the opposite side of the point and keeps its length. Clone copies the
 * fields and replaces both handles with their own Clone results.
 */
using UnityEngine;

[System.Serializable]
public class Bezier : System.ICloneable {
	
	public bool visible;
	
	public enum EditorMode {
		Position,
		Tangent,
		Both,
		Indeterminate
	}
	public EditorMode editorMode;

	public Vector3 position;
	
	public Tangent left;
	public Tangent right;
	
	/// <summary>
	/// Both handles start on the point itself.
	/// </summary>
	public Bezier(Vector3 position_){
		editorMode = EditorMode.Position;
		position = position_;
		left = new Tangent(position_);
		right = new Tangent(position_);
	}
	
	public Bezier(Vector3 position_, Vector3 left_, Vector3 right_){
		editorMode = EditorMode.Position;
		position = position_;
		left = new Tangent(left_);
		right = new Tangent(right_);
	}
	
	public object Clone(){
		Bezier bezier = MemberwiseClone() as Bezier;
		bezier.left = left.Clone() as Tangent;
		bezier.right = right.Clone() as Tangent;
		return bezier;
	}
	
	/// <summary>
	/// Any index other than 0 selects right.
	/// </summary>
	public Tangent this[int index]{ get { return index == 0 ? left : right; } }
	
	public void TranslateTangent(Vector3 amount){
		left.tangent += amount;
		right.tangent += amount;
	}
	
	public void SetPosition(Vector3 newPosition){
		Vector3 amount = newPosition - position;
		TranslateTangent(amount);
		position = newPosition;
	}
	
	public void SetTangent(Vector3 newTangent, int handleIndex){
		if(this[handleIndex].type == Tangent.Type.Flat){
			// E.g. point at the origin, new handle at (1,0,0) and the other handle 2 away: the
			// other handle moves to (-2,0,0).
			Vector3 diff = position - newTangent;
			int otherHandleIndex = (handleIndex == 0 ? 1 : 0);
			float norm = Vector3.Distance(this[otherHandleIndex].tangent, position);
			this[otherHandleIndex].tangent = position + diff.normalized * norm;
		}
		this[handleIndex].tangent = newTangent;
	}
	
}
