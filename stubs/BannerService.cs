// Stand-in for the banner ad service (ads are not rebuilt): a component on the banner prefab that
// hands the BannerManager beside it a blank placeholder texture through SendMessage("SetTexture"),
// then the download, free and info links through SetURL, SetFURL and SetIURL.
namespace UnityEngine
{
	public class BannerService : MonoBehaviour
	{
		public string downloadURL, freeURL, infoURL;

		public void Start()
		{
			SendMessage("SetTexture", new Texture2D { name = "banner" });
			SendMessage("SetURL", downloadURL);
			SendMessage("SetFURL", freeURL);
			SendMessage("SetIURL", infoURL);
		}
	}
}
