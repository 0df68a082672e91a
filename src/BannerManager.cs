/*
 * Controls a spawned banner. Start hides it below the screen and keeps the three link buttons
 * hidden. The SetTexture, SetURL, SetFURL and SetIURL calls give it an image and show each button.
 * A press on a shown button opens that button's URL and destroys the banner.
 * BannerSysVars.loadedBanner is true from SetTexture until Close, and the menu draws nothing
 * during that time.
 */
using UnityEngine;
using System.Collections;

public class BannerManager : MonoBehaviour {
	
	public GUITexture close;
	public GUITexture download;
	public GUITexture free;
	public GUITexture info;
	
	public Texture sdownload;
	private Texture udownload;
	
	public Texture sfree;
	private Texture ufree;
	
	public Texture sinfo;
	private Texture uinfo;
	
	public Texture sclose;
	private Texture uclose;
	
	private string url;
	private string furl;
	private string iurl;
	
	public void Start(){
		// Keeps the unpressed textures so that releasing the mouse can restore them.
		ufree = free.texture;
		udownload = download.texture;
		uclose = close.texture;
		uinfo = info.texture;
		
		Vector3 startPos = transform.position;
		startPos.y = -1;
		transform.position = startPos;
		download.gameObject.active = false;
		free.gameObject.active = false;
		info.gameObject.active = false;
	}

	public void Update () {
		if(Input.GetMouseButtonDown(0)){
			// Close is tested first, so it wins where it overlaps another button.
			if(close.HitTest(Input.mousePosition)){
				close.texture = sclose;
				Close();
			}
			else if (download.gameObject.active && download.HitTest(Input.mousePosition)){
				download.texture = sdownload;
				Application.OpenURL(url);
				Close();
			}
			else if(free.gameObject.active && free.HitTest(Input.mousePosition)){
				free.texture = sfree;
				Application.OpenURL(furl);
				Close();
			}
			else if(info.gameObject.active && info.HitTest(Input.mousePosition)){
				info.texture = sinfo;
				Application.OpenURL(iurl);
				Close();
			}
		}
			
		if(Input.GetMouseButtonUp(0)){
			download.texture = udownload;
			free.texture = ufree;
			close.texture = uclose;
			info.texture = uinfo;
		}		
	}
	
	/// <summary>
	/// Tweens the banner up from y -1 to the screen's middle (0.5) over one second.
	/// </summary>
	public void SetTexture(Texture2D texture){
		BannerSysVars.loadedBanner = true;
		guiTexture.texture = texture;
		Hashtable args = new Hashtable();
		args.Add("y", 0.5f);
		args.Add("time", 1);
		iTween.MoveTo(gameObject, args);
	}
	
	public void SetURL(string u){
		download.gameObject.active = true;
		url = u;
	}
	
	public void SetFURL(string u){
		free.gameObject.active = true;
		furl = u;
	}
	
	public void SetIURL(string u){
		info.gameObject.active = true;
		iurl = u;
	}
	
	public void Close()
	{
		BannerSysVars.loadedBanner = false;
		Destroy(gameObject);
	}
}
