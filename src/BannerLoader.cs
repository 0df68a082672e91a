/*
 * Spawns the banner prefab at most once per run, on screens exactly 1024 wide or wider than 1200,
 * while the "free" preference is 1.
 */
using UnityEngine;

public class BannerLoader : MonoBehaviour {
    public GameObject banner;
    public Vector3 position = new Vector3(0.5f,-1,1);
	private bool iPad;

	public void Awake()
	{
		// A missing "track6" key reads as 0, so "free" is set in that case too.
		if(PlayerPrefs.GetInt("track6") == 0){
			PlayerPrefs.SetInt("free", 1);
		}

		if((Screen.width == 1024) || (Screen.width > 1200)) iPad = true;

		if(!BannerSysVars.initBanner && PlayerPrefs.GetInt("free") == 1 && iPad)
		{
			Instantiate(banner, position, Quaternion.identity);
			BannerSysVars.initBanner = true;
		}
	}
}
