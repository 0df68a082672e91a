using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class Loader : MonoBehaviour
{
	public virtual IEnumerator Start()
	{
		int width = Screen.width;
		if (width <= 480)
		{
			((Component)this).guiText.fontSize = 22;
		}
		else if (width <= 800)
		{
			((Component)this).guiText.fontSize = 36;
		}
		else if (width <= 854)
		{
			((Component)this).guiText.fontSize = 39;
		}
		else if (width <= 960)
		{
			((Component)this).guiText.fontSize = 44;
		}
		else if (width <= 1024)
		{
			((Component)this).guiText.fontSize = 47;
		}
		else if (width <= 1280)
		{
			((Component)this).guiText.fontSize = 58;
		}
		else
		{
			((Component)this).guiText.fontSize = 91;
		}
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
				((Component)this).guiText.text = "<color='#666666'>Loading</color>";
				cycleCount++;
				break;
			case 1:
				((Component)this).guiText.text = "<color='#666666'>Loading.</color>";
				cycleCount++;
				break;
			case 2:
				((Component)this).guiText.text = "<color='#666666'>Loading..</color>";
				cycleCount++;
				break;
			case 3:
				((Component)this).guiText.text = "<color='#666666'>Loading...</color>";
				cycleCount++;
				break;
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
			MonoBehaviour.print(RuntimeServices.op_Addition("%: ", (object)async.progress));
			yield return null;
		}
	}

	public virtual void Main()
	{
	}
}
