/*
 * Holds one avatar group per stage; ShowImages passes image URLs to the group at a zero-based
 * stage index, ignoring out-of-range indexes, and ResetImages hides every group's avatars.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Facebook.Unity;

public class MapMenuSocial : MonoBehaviour
{
	public FriendAvatars[] StageAvatars;

	public void ShowImages (int stage, List<string> imageUrls)
    {
		if(null == StageAvatars || StageAvatars.Length <= 0 || stage < 0 || stage >= StageAvatars.Length)
		{
			return;
		}

		StageAvatars [stage].ShowImages (imageUrls);
    }

	public void ResetImages()
	{
		if(null == StageAvatars || StageAvatars.Length <= 0)
		{
			return;
		}

		foreach (var stage in StageAvatars) 
		{
			if (null == stage)
			{
				continue;
			}
			stage.ResetImages ();
		}
	}
}
