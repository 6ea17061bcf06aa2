/*
 * This inspector attribute stores a panel style and an optional extension, which is null when
 * omitted.
 */
using UnityEngine;

public class FileFolderStringAttribute : PropertyAttribute {
	public OpenPanelStyle style;
	public string extension;
	public FileFolderStringAttribute(OpenPanelStyle style_, string extension_ = null) {

		style = style_;
		extension = extension_;
	}
}
