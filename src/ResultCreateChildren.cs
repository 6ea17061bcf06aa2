/// <summary>
/// Result object with two public flags, enabledFaceToFace and isError, both false after
/// construction.
/// </summary>
public class ResultCreateChildren
{
	public bool enabledFaceToFace;
	public bool isError;

	public ResultCreateChildren ()
	{
		enabledFaceToFace = false;
		isError = false;
	}
}
