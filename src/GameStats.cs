/*
 * Holds run counters and a timer, which the broadcast messages Coin, RareCoin, Died and
 * FinishedGame raise, and draws them on each GUI pass; R reloads the current level and Escape
 * quits.
 */
using UnityEngine;

public class GameStats : MonoBehaviour {
	public int maxCoins = 20;
	public int maxRareCoins = 5;
	
	public int coins = 0;
	public int rareCoins = 0;
	public int deaths = 0;
	public float gameTime;
	public bool finished = false;
	
	public GUIStyle style;
	public GUIStyle timeStyle;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Timing stops for good once FinishedGame is received.
		if(!finished) gameTime += Time.deltaTime;
		
		if(Input.GetKeyDown(KeyCode.R))
			Application.LoadLevel(Application.loadedLevel);
		
		if(Input.GetKeyDown(KeyCode.Escape))
			Application.Quit();
	}
	
	public void Coin() {
		coins++;
	}
	
	public void RareCoin() {
		rareCoins++;
	}
	
	public void Died() {
		deaths++;
	}
	
	public void FinishedGame() {
		finished = true;
	}
	
	public void OnGUI() {
		// The HUD is half transparent during play and opaque once finished.
		GUI.color = new Color(1f,1f,1f,0.5f);
		
		if(finished)
			GUI.color = Color.white;
		
		GUI.Label(new Rect(0,0,Screen.width,300),formatTime(gameTime),timeStyle);
		
		if(finished)
			GUI.Label(new Rect(0,0,Screen.width,300),"\n\nGAME CLEARED\n (R = reset / ESC = quit)",timeStyle);
		
		GUI.color = new Color(1f,1f,0.75f,0.5f);
		// All labels share one rectangle; leading newlines put coins on the first line, rare coins
		// on the second and deaths on the third.
		GUI.Label(new Rect(0,0,Screen.width,300),""+coins+"/"+maxCoins, style);
		GUI.color = new Color(0.75f,1f,1f,0.5f);
		GUI.Label(new Rect(0,0,Screen.width,300),"\n"+rareCoins+"/"+maxRareCoins, style);
		GUI.color = new Color(1f,0.7f,0.5f,0.5f);
		GUI.Label(new Rect(0,0,Screen.width,300),"\n\nDeaths: "+deaths, style);
	}
	
	public static string formatTime(float time)
	{
		// Whole seconds: 3725.37 gives 3725, so minutes is 62 and this is 05.
		int seconds = Mathf.FloorToInt(time);
		int minutes = seconds / 60;
		seconds -= minutes * 60;
		
		// Hundredths of a second: 3725.37 shows "Time: 62:05.37".
		int hundredths = (int)((time-Mathf.FloorToInt(time))*100);
		
		return string.Format("Time: {0}:{1}.{2}", minutes, seconds.ToString("D2"), hundredths.ToString("D2"));
	}
}
