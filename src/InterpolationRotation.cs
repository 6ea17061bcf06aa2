/*
 * Makes a chain of transforms starting here follow the rotations of a parallel chain starting at
 * reference, in edit mode as well. Setup records the rest Euler angles of both chains into node.
 * Each Update turns each reference bone's change from its recorded angles into axes that are
 * reordered and negated per level. It adds the result to the own bone's recorded angles and eases
 * the bone toward it. Both methods step down through the first child of each transform.
 */
using UnityEngine;

[ExecuteInEditMode]
public class InterpolationRotation : MonoBehaviour
{
	public Transform reference;
	public NodeData[] node;
	public float blend = 0.2f;
	public int level = 3;

	void Start()
	{
	}

	void Swap(ref float a, ref float b)
	{
		float t = a;
		a = b;
		b = t;
	}

	void Update()
	{
		Transform child = transform;
		Transform referenceChild = reference;
		for (int i = 0; i < level && i < node.Length; i++) {
			
			// Offset of the reference bone from its rest pose captured by Setup; levels past the
			// node entries are left alone.
			Vector3 offset = referenceChild.localRotation.eulerAngles - node[i].reference;
			switch (node[i].exchage) {
			case Exchange.Nothing:
				break;
				
			case Exchange.ExchangeXY:
				Swap(ref offset.x, ref offset.y);
				break;
				
			case Exchange.ExchangeYZ:
				Swap(ref offset.y, ref offset.z);
				break;
				
			case Exchange.ExchangeZX:
				Swap(ref offset.z, ref offset.x);
				break;
				
			// Two swaps rotate the axes: (a, b, c) becomes (b, a, c) and then (c, a, b), so x
			// takes the old z; ZYX below turns (a, b, c) into (b, c, a).
			case Exchange.ExchageXYZ:
				Swap(ref offset.x, ref offset.y);
				Swap(ref offset.x, ref offset.z);
				break;
				
			case Exchange.ExchageZYX:
				Swap(ref offset.z, ref offset.y);
				Swap(ref offset.z, ref offset.x);
				break;
			}

			if ((node[i].reverse & Reverse.ReverseX) != 0) {
				offset.x = -offset.x;
			}

			if ((node[i].reverse & Reverse.ReverseY) != 0) {
				offset.y = -offset.y;
			}

			if ((node[i].reverse & Reverse.ReverseZ) != 0) {
				offset.z = -offset.z;
			}
			
			offset = node[i].original + offset;
			Quaternion rotation = Quaternion.Euler(offset);
			// Slerp by blend closes a fixed share of the remaining gap each frame; with 0.2 the
			// bone covers about a fifth of what is left rather than snapping.
			child.localRotation = Quaternion.Slerp(child.localRotation, rotation, blend);
			if (child.childCount == 0) {
				break;
			}

			child = child.GetChild(0);
			
			if (referenceChild.childCount == 0) {
				break;
			}
			
			referenceChild = referenceChild.GetChild(0);
		}
	}
	
	public void Setup()
	{
		// Node is reallocated to level entries; if a chain ends early, the break leaves later
		// entries null, and Update stops at that same depth while the hierarchies are unchanged.
		node = new NodeData[this.level];
		
		Transform child = transform;
		Transform referenceChild = reference;
		for (int i = 0; i < level; i++) {
			node[i] = new NodeData();
			node[i].original = child.localRotation.eulerAngles;
			node[i].reference = referenceChild.localRotation.eulerAngles;
			
			if (child.childCount == 0) {
				break;
			}
			
			child = child.GetChild(0);
			
			if (referenceChild.childCount == 0) {
				break;
			}
			
			referenceChild = referenceChild.GetChild(0);
		}
	}
}
