/*
 * Carries one assignment step's data to the hooks. Copies of this struct still share the same
 * array, table and list.
 */
using UnityEngine;
using System.Collections;

public struct AssignmentParam {
	public string mainKey;
	public Hashtable dancersHash;
	public object[] mDancers;
	public ArrayList remainderList;

	public AssignmentParam(string mainKey_, Hashtable dancersHash_, object[] mDancers_, ArrayList remainderList_) {
		mainKey = mainKey_;
		dancersHash = dancersHash_;
		mDancers = mDancers_;
		remainderList = remainderList_;
	}
}
