/*
 * Fills the results screen once, on Start. It scales label fonts to the screen width, picks
 * English or Spanish text, and writes the player's place, three lap times, their total and a
 * rating for the place. It then blinks the continue label forever. In game mode 2 with a top-two
 * finish, it also records the next track as unlocked in PlayerPrefs and announces it.
 */
using UnityEngine;
using System.Collections;
using System;
using Boo.Lang;

[Serializable]
public class FinishManager : MonoBehaviour
{
	public GUIText complete;
	
	private string completeEng;
	
	private string completeEsp;
	
	private string completeTxt;
	
	public GUIText result;
	
	private string result1Eng;
	
	private string result2Eng;
	
	private string result3Eng;
	
	private string result4Eng;
	
	private string result1Esp;
	
	private string result2Esp;
	
	private string result3Esp;
	
	private string result4Esp;
	
	private string resultTxt;
	
	public GUIText finished;
	
	private string finishedEng;
	
	private string finishedEsp;
	
	private string finishedTxt;
	
	public GUIText lap1;
	
	public GUIText lap2;
	
	public GUIText lap3;
	
	public GUIText total;
	
	private string lapEng;
	
	private string lapEsp;
	
	private string totalEng;
	
	private string totalEsp;
	
	private string lapTxt;
	
	private string totalTxt;
	
	public GUIText touch;
	
	private string touchEng;
	
	private string touchEsp;
	
	private string touchTxt;
	
	public GUIText nextTrack;
	
	private string textNextTrackEsp;
	
	private string textNextTrackEng;
	
	private string textNextTrack;
	
	private string textRaceFinishEsp;
	
	private string textRaceFinishEng;
	
	private string textRaceFinish;
	
	private bool isNextTrack;
	
	
	/// <summary>
	/// Display strings for both languages; Start copies one set into the Txt fields.
	/// </summary>
	public FinishManager()
	{
		this.completeEng = "Race Complete";
		this.completeEsp = "Carrera Completada";
		this.result1Eng = "Excellent result!";
		this.result2Eng = "Not bad!";
		this.result3Eng = "Try to improve!";
		this.result4Eng = "Don't give up!";
		this.result1Esp = "¡Excelente resultado!";
		this.result2Esp = "¡No está mal!";
		this.result3Esp = "¡Intenta mejorar!";
		this.result4Esp = "¡No te rindas!";
		this.finishedEng = "You have finished ";
		this.finishedEsp = "¡Has terminado ";
		this.lapEng = "Lap";
		this.lapEsp = "Vta.";
		this.totalEng = "Total";
		this.totalEsp = "Total";
		this.touchEng = "Touch the screen to continue";
		this.touchEsp = "Toca la pantalla para continuar";
		this.textNextTrackEsp = "¡Felicidades has desbloqueado\n una nueva pista!";
		this.textNextTrackEng = "Congratulations you have\n unlocked a new track!";
		this.textRaceFinishEsp = "¡Felicidades has desbloqueado\n todas las pistas!";
		this.textRaceFinishEng = "Congratulations you have\n unlocked all tracks!";
	}
	
	
	public virtual void Start()
	{
		// Sizes scale linearly with Screen.width from a base of 480; at 960 wide the title gets 22
		// * 960 / 480 = 44.
		float width = Screen.width;
		
		this.complete.fontSize = (int) (22 * width / 480.0f);
		this.result.fontSize = (int) (20 * width / 480.0f);
		this.finished.fontSize = (int) (18 * width / 480.0f);
		this.lap1.fontSize = (int) (16 * width / 480.0f);
		this.lap2.fontSize = (int) (16 * width / 480.0f);
		this.lap3.fontSize = (int) (16 * width / 480.0f);
		this.total.fontSize = (int) (16 * width / 480.0f);
		this.touch.fontSize = (int) (22 * width / 480.0f);
		this.nextTrack.fontSize = (int) (16 * width / 480.0f);
		
		// Any language value other than spanish, including null, falls back to English.
		if (GlobalVars.language == "spanish")
		{
			this.completeTxt = this.completeEsp;
			this.finishedTxt = this.finishedEsp;
			this.lapTxt = this.lapEsp;
			this.totalTxt = this.totalEsp;
			this.touchTxt = this.touchEsp;
			this.textNextTrack = this.textNextTrackEsp;
			this.textRaceFinish = this.textRaceFinishEsp;
		}
		else
		{
			this.completeTxt = this.completeEng;
			this.finishedTxt = this.finishedEng;
			this.lapTxt = this.lapEng;
			this.totalTxt = this.totalEng;
			this.touchTxt = this.touchEng;
			this.textNextTrack = this.textNextTrackEng;
			this.textRaceFinish = this.textRaceFinishEng;
		}
		
		// Both unlock messages are wrapped in rich-text color tags before either is assigned.
		this.textNextTrack = "<color='#CC0033'>" + this.textNextTrack + "</color>";
		this.textRaceFinish = "<color='#CC0033'>" + this.textRaceFinish + "</color>";
		
		this.complete.text = this.completeTxt;
		// The place number is appended directly, e.g. "You have finished 2!".
		this.finished.text = (this.finishedTxt + GlobalVars.playerPosition) + "!";
		// Assumes timeXLap holds at least three entries; only the first three are shown and
		// summed.
		this.lap1.text = this.lapTxt + " " + this.FormatTime(GlobalVars.timeXLap[0]);
		this.lap2.text = this.lapTxt + " " + this.FormatTime(GlobalVars.timeXLap[1]);
		this.lap3.text = this.lapTxt + " " + this.FormatTime(GlobalVars.timeXLap[2]);
		
		float allLapsTime = GlobalVars.timeXLap[0] + GlobalVars.timeXLap[1] + GlobalVars.timeXLap[2];
		
		this.total.text = this.totalTxt + " " + this.FormatTime(allLapsTime);
		
		this.touch.text = "<color='#CC0033'>" + this.touchTxt + "</color>";
		
		this.StartCoroutine_Auto(this.FlashLabel());
		
		switch(GlobalVars.playerPosition)
	{
		case 1:
		{
			if (GlobalVars.language == "spanish")
			{
				this.resultTxt = this.result1Esp;
			}
			else
			{
				this.resultTxt = this.result1Eng;
			}
			break;
		}
		case 2:
		{
			if (GlobalVars.language == "spanish")
			{
				this.resultTxt = this.result2Esp;
			}
			else
			{
				this.resultTxt = this.result2Eng;
			}
			break;
		}
		case 3:
		{
			if (GlobalVars.language == "spanish")
			{
				this.resultTxt = this.result3Esp;
			}
			else
			{
				this.resultTxt = this.result3Eng;
			}
			break;
		}
		case 4:
		{
			if (GlobalVars.language == "spanish")
			{
				this.resultTxt = this.result4Esp;
			}
			else
			{
				this.resultTxt = this.result4Eng;
			}
			break;
		}
	}
		
		this.result.text = this.resultTxt;
		
		this.UnlockNextTrack();
	}
	
	
	public virtual string FormatTime(float time)
	{
		// Trace: 65.37 s gives minutes 1, seconds 5 and fraction 6537 % 100 = 37, so the output is
		// 01:05:37; the last field is hundredths of a second.
		int intTime = (int) time;
		int minutes = intTime / 60;
		int seconds = intTime % 60;
		int fraction = (int) (time * 100);
		fraction = fraction % 100;
		string Output = System.String.Empty;
		
		if (minutes < 10) 
		{
			Output = System.String.Concat("0", minutes.ToString(), ":");	
		}
		else
		{
			Output = System.String.Concat(minutes.ToString(), ":");
		}
		
		if (seconds < 10)
		{
			Output = System.String.Concat(Output, "0", seconds.ToString());
		}
		else
		{
			Output = System.String.Concat(Output, seconds.ToString());
		}
		
		if (fraction < 10)
		{
			Output = System.String.Concat(Output, ":0", fraction.ToString());
		}
		else
		{
			Output = System.String.Concat(Output, ":", fraction.ToString());
		}
		
		return Output;
	}
	
	
	public virtual IEnumerator FlashLabel()
	{
		// Blinks the touch label on for half a second and off for half a second, until this
		// component is destroyed or the scene changes.
		while (true)
		{
			this.touch.gameObject.SetActive(true);
			yield return new WaitForSeconds(0.5f);
			this.touch.gameObject.SetActive(false);
			yield return new WaitForSeconds(0.5f);
		}
	}
	
	
	public virtual void UnlockNextTrack()
	{
		// Only first or second place in game mode 2 can unlock, and only after CountDown has set
		// finish.
		if (CountDown.finish == true && GlobalVars.gameMode == 2 && GlobalVars.playerPosition < 3)
		{
			// Each track sets the next track's PlayerPrefs key once; if that key is already 1, the
			// remaining checks can't match the same track, so nothing is shown.
			if (GlobalVars.track == "track1" && PlayerPrefs.GetInt("track2") != 1)
			{
				this.nextTrack.text = this.textNextTrack;
				PlayerPrefs.SetInt("track2", 1);
			}
			else
			{
				if (GlobalVars.track == "track2" && PlayerPrefs.GetInt("track3") != 1)
				{
					this.nextTrack.text = this.textNextTrack;
					PlayerPrefs.SetInt("track3", 1);
				}
				else
				{
					if (GlobalVars.track == "track3" && PlayerPrefs.GetInt("track4") != 1)
					{
						this.nextTrack.text = this.textNextTrack;
						PlayerPrefs.SetInt("track4", 1);
					}
					else
					{
						if (GlobalVars.track == "track4" && PlayerPrefs.GetInt("track5") != 1)
						{
							this.nextTrack.text = this.textNextTrack;
							PlayerPrefs.SetInt("track5", 1);
						}
						else
						{
							if (GlobalVars.track == "track5" && PlayerPrefs.GetInt("track6") != 1)
							{
								this.nextTrack.text = this.textNextTrack;
								PlayerPrefs.SetInt("track6", 1);
							}
							else
							{
								// track6 has no next key, so it shows the all-tracks message on
								// every qualifying finish.
								if (GlobalVars.track == "track6")
								{
									this.nextTrack.text = this.textRaceFinish;
								}	
							}
						}
					}
				}
			}
		}
	}
	
	
	public virtual void Main()
	{
	}
}
