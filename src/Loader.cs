/*
 * Drives the loading scene. It sizes its GUIText to the screen width and runs a dot animation
 * coroutine. It then loads the track named in GlobalVars.track asynchronously, or the Menu scene
 * after one second if no track is set.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Loader : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		int width = Screen.width;
		if (width <= 480)
		{
			guiText.fontSize = 22;
		}
		else if (width <= 800)
		{
			guiText.fontSize = 36;
		}
		else if (width <= 854)
		{
			guiText.fontSize = 39;
		}
		else if (width <= 960)
		{
			guiText.fontSize = 44;
		}
		else if (width <= 1024)
		{
			guiText.fontSize = 47;
		}
		else if (width <= 1280)
		{
			guiText.fontSize = 58;
		}
		else
		{
			guiText.fontSize = 91;
		}
		// The coroutine is started by name, so this string must match the Loading method.
		StartCoroutine("Loading");
		if (GlobalVars.track != string.Empty)
		{
			Application.LoadLevelAsync(GlobalVars.track);
			yield break;
		}
		yield return new WaitForSeconds(1f);
		Application.LoadLevelAsync("Menu");
	}

	public virtual IEnumerator Loading()
	{
		int cycleCount = 0;
		while (true)
		{
			switch (cycleCount)
			{
			case 0:
				guiText.text = "<color='#666666'>Loading</color>";
				cycleCount++;
				break;
			case 1:
				guiText.text = "<color='#666666'>Loading.</color>";
				cycleCount++;
				break;
			case 2:
				guiText.text = "<color='#666666'>Loading..</color>";
				cycleCount++;
				break;
			case 3:
				guiText.text = "<color='#666666'>Loading...</color>";
				cycleCount++;
				break;
			// After "Loading..." the counter is 4, so this pass only resets it and waits another
			// half second. That holds three dots for a full second before the cycle restarts.
			default:
				cycleCount = 0;
				break;
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	public virtual IEnumerator LoadLevelWithProgress(string levelToLoad)
	{
		AsyncOperation async = Application.LoadLevelAsync(levelToLoad);
		while (!async.isDone)
		{
			MonoBehaviour.print("%: " + async.progress);
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
