/*
 * Opens a dialog that closes itself after three seconds via Invoke.
 */
using UnityEngine;

public class NotificationCallBackupMenu : Dialog<NotificationCallBackupMenu> {

	public static void Show()
	{
		Open();
		Instance.HideMenu();
	}

	void HideMenu()
	{
		Invoke("Hide", 3);
	}

	public void Hide()
	{
		Close();
	}
}
