/// <summary>
/// What a path does past its end: stop (with smooth start, end or both), loop, or go back and forth.
/// The order matters: PathWrapModeEnable and the paths' flag lists index it.
/// </summary>
public enum PathWrapMode
{
	Once,
	OnceSmoothStart,
	OnceSmoothEnd,
	OnceSmooth,
	Loop,
	PingPong,
	PingPongSmooth,
}

/// <summary>Whether a FileFolderStringAttribute field picks a file or a folder.</summary>
public enum OpenPanelStyle
{
	File,
	Folder,
}
