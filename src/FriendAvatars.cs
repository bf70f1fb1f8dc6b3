using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

using Facebook.Unity;
public class FriendAvatars : MonoBehaviour
{
    public AvatarImage[] avatars;

    /// <summary>
    /// Loads one image per avatar slot in order; extra URLs are dropped and empty slots are
    /// skipped.
    /// </summary>
    public void ShowImages(List<string> imageUrls)
    {
		if(null == avatars || avatars.Length <= 0) 
		{
			return;
		}

		if(null == imageUrls || imageUrls.Count <= 0)
		{
			return;
		}

		// Cap nhat hinh anh theo so luong avatar tren bang do

		for(int i = 0; i < imageUrls.Count; i++)
		{
			// Do khong the cap nhat vuot qua so luong avatar tren bang do
			if(i >= avatars.Length)
			{
				break;
			}

			if (i < avatars.Length)
			{
				if(null == avatars [i])
				{
					continue;
				}

				// The index is copied so each callback writes to its own slot and not to the final
				// loop value.
				int index = i;
				// Loads run in parallel and finish in any order; a failed load leaves its avatar
				// unchanged.
				StartCoroutine(NetworkUtils.LoadImageFromUrl(imageUrls[index], (Sprite sprite) => {
					if (null == sprite)
					{
						return;
					}
					avatars[index].Show(sprite);
					}));
			}
		}
    }

    public void ResetImages()
    {
		if(null == avatars || avatars.Length <= 0)
		{
			return;
		}

		foreach (var avatar in avatars) 
		{
			if(null == avatar)
			{
				continue;
			}
			avatar.Hide();
		}
    }
}
