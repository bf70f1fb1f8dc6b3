/*
 * Puts a sprite into the avatar image and activates it; a null image or sprite changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarImage : MonoBehaviour
{
	public Image avatar;

    public void Show(Sprite icon)
    {
		if(null == avatar || null == icon)
		{
			return;
		}

	gameObject.SetActive(true);
	avatar.gameObject.SetActive(true);
	avatar.sprite = icon;
    }

    public void Hide()
    {
		gameObject.SetActive(false);
    }
}
