/// <summary>
/// The message dialogs: a one-button dialog is the HUD's dialog window (UIManager's submit dialog).
/// </summary>
public class DialogManager
{
	private static DialogManager mInstance;

	public static DialogManager Instance
	{
		get
		{
			if (mInstance == null) {
				mInstance = new DialogManager();
			}
			return mInstance;
		}
	}

	/// <summary>Shows msg with an OK button; onClose gets true when it is closed.</summary>
	public void ShowSubmitDialog(string msg, System.Action<bool> onClose)
	{
		UIManager.sharedInstance.ShowRentalDancerSubmitDialog(msg, TextDefine.DIALOG_OK, onClose);
	}
}
