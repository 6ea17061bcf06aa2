/*
 * A single row of the music list that lazily caches its widget and label and shows the "title"
 * entry of the data it is given.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIWidget))]
public class MusicCell : MonoBehaviour {

	private UIWidget widget;
	private int id;
	private UILabel label;

	private IDictionary<string, object> dict;

	public int Id
	{
		set { id = value; }
		get { return id; }
	}

	public UIWidget Widget
	{
		get {
			// Looked up on first access only and reused after that.
			if( widget == null ){
				widget = GetComponent<UIWidget>();
			}
			return widget;
		}
	}

	public UILabel Label
	{
		get {
			if( label == null ){
				// Takes the first UILabel found under this object, so a cell should hold exactly
				// one text label.
				label = GetComponentInChildren<UILabel>();
			}
			return label;
		}
	}

	public IDictionary<string, object> Dict{
		get {
			return dict;
		}
	}

	void Start () {
	
	}
	
	/// <summary>
	/// param is expected to be an IDictionary keyed by string. The whole dictionary is kept for
	/// Dict, and a non-string "title" leaves the label text null.
	/// </summary>
	public void SetParam( int index, object param ){
		id = index;

		dict = param as IDictionary<string, object>;
		Label.text = dict[ "title" ] as string;
	}
}
