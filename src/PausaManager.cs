/*
 * Runs a three-button pause menu for resume, restart and menu, built from GUITexture buttons and
 * GUIText labels. Awake picks Spanish or English captions from GlobalVars.language, sizes the
 * labels by screen width, and draws them in dark grey through SetColor's rich-text tags. Update
 * arms a button on mouse press by giving it karmirKnopka and a light label and storing its name in
 * hitted. The button acts only on a release over that same button, after Time.timeScale is reset
 * to 1. Any other release puts every button back to its resting look and clears hitted.
 */
using UnityEngine;

public class PausaManager : MonoBehaviour
{

    public GUITexture resume;
    public GUIText resumeTitle;
    public GUITexture restart;
    public GUIText restartTitle;
    public GUITexture menu;
    public GUIText menuTitle;
    public Texture karmirKnopka;
    /// <summary>
    /// Taken from resume's texture in Awake and later put back on all three buttons, so each
    /// returns to resume's starting texture.
    /// </summary>
    Texture dexinKnopka;
    /// <summary>
    /// Name of the armed button; it is null before any press and after a cancelled release, so a
    /// release does nothing until a press has landed on a button.
    /// </summary>
    string hitted;

    string resumeEng = "Resume";
    string resumeEsp = "Reanudar";
    string resumeTxt;

    string restartEng = "Restart";
    string restartEsp = "Reiniciar";
    string restartTxt;

    string menuEng = "Menu";
    string menuEsp = "Menú";
    string menuTxt;



    public void Awake()
    {
        dexinKnopka = resume.texture;

        // Any other value, null included, gives the English captions.
        if (GlobalVars.language == "spanish")
        {
            resumeTxt = resumeEsp;
            restartTxt = restartEsp;
            menuTxt = menuEsp;
        }
        else
        {
            resumeTxt = resumeEng;
            restartTxt = restartEng;
            menuTxt = menuEng;
        }

        float screenWidth = Screen.width;

        // Font size steps with width: 800 wide gives 36 and 1024 gives 47. Above 1500 no branch
        // matches, so the labels keep the size set on them in the scene.
        if (screenWidth <= 480)
        {
            resumeTitle.fontSize = 22;
            restartTitle.fontSize = 22;
            menuTitle.fontSize = 22;
        }
        else if (screenWidth <= 800)
        {
            resumeTitle.fontSize = 36;
            restartTitle.fontSize = 36;
            menuTitle.fontSize = 36;
        }
        else if (screenWidth <= 854)
        {
            resumeTitle.fontSize = 39;
            restartTitle.fontSize = 39;
            menuTitle.fontSize = 39;
        }
        else if (screenWidth <= 960)
        {
            resumeTitle.fontSize = 44;
            restartTitle.fontSize = 44;
            menuTitle.fontSize = 44;
        }
        else if (screenWidth <= 1024)
        {
            resumeTitle.fontSize = 47;
            restartTitle.fontSize = 47;
            menuTitle.fontSize = 47;
        }
        else if (screenWidth <= 1280)
        {
            resumeTitle.fontSize = 58;
            restartTitle.fontSize = 58;
            menuTitle.fontSize = 58;
        }
        else if (screenWidth <= 1500)
        {
            resumeTitle.fontSize = 91;
            restartTitle.fontSize = 91;
            menuTitle.fontSize = 91;
        }

        resumeTitle.text = SetColor(resumeTxt, "333333");
        restartTitle.text = SetColor(restartTxt, "333333");
        menuTitle.text = SetColor(menuTxt, "333333");
    }

    public void Update()
    {
        // Because of the else-if, a frame that reports both a press and a release handles only the
        // press.
        if (Input.GetMouseButtonDown(0))
        {
            if (resume.HitTest(Input.mousePosition))
            {
                resume.texture = karmirKnopka;
                resumeTitle.text = SetColor(resumeTxt, "CCCCCC");
                hitted = resume.name;
            }
            else if (restart.HitTest(Input.mousePosition))
            {
                restart.texture = karmirKnopka;
                restartTitle.text = SetColor(restartTxt, "CCCCCC");
                hitted = restart.name;
            }
            else if (menu.HitTest(Input.mousePosition))
            {
                menu.texture = karmirKnopka;
                menuTitle.text = SetColor(menuTxt, "CCCCCC");
                hitted = menu.name;
            }
            
        }
        else if (Input.GetMouseButtonUp(0))
        {
            // Matching hitted stops a drag from one button to another from firing the second
            // button.
            if (resume.HitTest(Input.mousePosition) && resume.name == hitted)
            {
                Time.timeScale = 1;
                Destroy(gameObject);
            }
            else if (restart.HitTest(Input.mousePosition) && restart.name == hitted)
            {
                Time.timeScale = 1;
                Application.LoadLevel("loader");
            }
            else if (menu.HitTest(Input.mousePosition) && menu.name == hitted)
            {
                Time.timeScale = 1;
                Application.LoadLevel("menu");
            }
            else
            {
                // Cancel path: the reset applies to all three buttons, including ones that were
                // never pressed.
                resumeTitle.text = SetColor(resumeTxt, "333333");
                resume.texture = dexinKnopka;
                restartTitle.text = SetColor(restartTxt, "333333");
                restart.texture = dexinKnopka;
                menuTitle.text = SetColor(menuTxt, "333333");
                menu.texture = dexinKnopka;
                hitted = null;
            }
        }
            

       
    }

    /// <summary>
    /// Wraps text in a Unity rich-text color tag, with the color given as hex without '#';
    /// SetColor("Menu", "333333") returns &lt;color='#333333'&gt;Menu&lt;/color&gt;.
    /// </summary>
    public string SetColor(string txt, string color)
    {
        string temp =  "<color='#"+color+"'>";
        temp = temp + txt;
        temp = temp + "</color>";
        return temp;
    }

}
