// Stand-in for the app store's check for bought hosting contents to restore, on the object "Dancers" (the
// store service is not here). It restores nothing: nothing is bought, nothing is unlocked. It only answers
// that the check is done, SetCheckedRestoreHostingContents to the dancers under its object, each frame, so
// that dancers made later get the answer too.
using UnityEngine;

public class HostingContentsRestore : MonoBehaviour
{
	void LateUpdate()
	{
		foreach (Transform dancer in transform)
			dancer.SendMessage("SetCheckedRestoreHostingContents", SendMessageOptions.DontRequireReceiver);
	}
}
