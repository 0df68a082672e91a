/*
 * Holds static flags that the banner and menu scripts share.
 */
using UnityEngine;

public class BannerSysVars : MonoBehaviour {
	  public static bool initBanner = false;
    public static bool loadedBanner = false;
}
