using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the play, pause, win and lose states and keeps progress and star results in PlayerPrefs.
/// </summary>
public class GameManager : MonoBehaviour 
{
	public GameObject screenGame;
	public GameObject screenPause;
	public GameObject screenWin;
	public GameObject screenLose;
	public GameState gameState;

	public string gameURL;	// URL that open when play a game

	public AudioSource[] allAudioSources;

	public PlayerData playerInfo;			// structure of all players Info
	
	public Sprite[] star;					// sprite (img) for stars

	void Start () 
	{
		LoadPlayerData();		// load player info from local data
		// Star is reset each level start; it is not loaded from PlayerPrefs.
		playerInfo.Star = 0;	// set star counter zero

		ChangeState("Play");	// change current game state
	}

	void Update () 
	{
	}

	// change game state handler
	public void ChangeState(string state)
	{
		Debug.Log("Switch game state to " + state);
		
		// Unknown state strings only log a warning and leave timeScale and audio unchanged.
		switch(state) 
		{
			case "Play" :
				gameState = GameState.Play;
				Time.timeScale = 1;
				foreach(AudioSource audioSource in allAudioSources)
				{
					audioSource.Play();
				}
				break;
			
			case "Pause" :
				gameState = GameState.Pause;
				Time.timeScale = 0;
				foreach(AudioSource audioSource in allAudioSources)
				{
					audioSource.Pause();
				}
				break;
			
			case "Win" :	
				gameState = GameState.Win;
				// Win and Lose freeze time but leave audio as it is; Win() and Lose() pause it
				// themselves.
				Time.timeScale = 0;
				break;
			
			case "Lose" :
				gameState = GameState.Lose;
				Time.timeScale = 0;
				break;
			
			// if case "state" is unknown
			default :
				Debug.LogWarning("STATE NOT FOUND!");
				break;
		}
	}

	// restart current level
	public void LevelRestart()
	{
		// Progress is saved before the scene reloads, since playerInfo lives only in this scene.
		SavePlayerData();

		// timeScale is restored because it stays at 0 across scene loads after a win, loss or
		// pause.
		Time.timeScale = 1;
		Application.LoadLevel("game");
	}

	// load menu
	public void LoadMenu()
	{
		// param_level 0 tells MenuManager to open on the main menu; 1 opens the Levels page.
		PlayerPrefs.SetInt("param_level", 0);
		SavePlayerData();
		Time.timeScale = 1;
		Application.LoadLevel("menu");
	}

	// load menu and open Levels page
	public void LoadMenulLevel()
	{
		PlayerPrefs.SetInt("param_level", 1);
		SavePlayerData();
		Time.timeScale = 1;
		Application.LoadLevel("menu");
	}
	// when you are Lose
	public void Lose() 
	{	
		// Sources are gathered again here so audio that was not in the assigned list is also
		// paused.
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audioSource in allAudioSources)
		{
			audioSource.Pause();
		}
		Time.timeScale = 0;
		gameState = GameState.Lose;
		Debug.Log("Lose");
		// Load lose screen
		screenGame.SetActive(false);
		screenLose.SetActive(true);
	}

	// when you are Win
	public void Win() 
	{
		allAudioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach(AudioSource audioSource in allAudioSources)
		{
			audioSource.Pause();
		}
		Time.timeScale = 0;
		gameState = GameState.Win;
		Debug.Log("Win " + playerInfo.Star + " stars");	

		// load win screen
		screenGame.SetActive(false);
		screenWin.SetActive(true);

		// clamp the new value of the playerInfo.Star to [0, 3]
		playerInfo.Star = Mathf.Clamp(playerInfo.Star, 0, 3);
		// Stars are clamped before use because they also index the star sprite array, which needs
		// at least 4 entries.
		SetLevelStar(playerInfo.Star);

		// if current level is last ended level then increment ended level
		// and unblock new level
		if(playerInfo.LevelCurrent > playerInfo.LevelEnded)
		{
			// LevelEnded only grows, so replaying an earlier level never relocks later ones.
			playerInfo.LevelEnded = playerInfo.LevelCurrent;
		}
		// load star img for current level
		screenWin.transform.Find("Image").GetComponent<Image>().sprite = star[playerInfo.Star];
	}

	// load player info using PlayerPrefs
	void LoadPlayerData()
	{
		// Missing keys leave the inspector defaults in place.
		if(PlayerPrefs.HasKey("LevelCurrent"))
			playerInfo.LevelCurrent = PlayerPrefs.GetInt("LevelCurrent");
		
		if(PlayerPrefs.HasKey("LevelEnded"))
			playerInfo.LevelEnded = PlayerPrefs.GetInt("LevelEnded");
		
		if(PlayerPrefs.HasKey("Score"))
			playerInfo.Score = PlayerPrefs.GetInt("Score");
	}
	
	// save player info using PlayerPrefs
	void SavePlayerData()
	{
		PlayerPrefs.SetInt("LevelCurrent", playerInfo.LevelCurrent);
		PlayerPrefs.SetInt("LevelEnded", playerInfo.LevelEnded);
		PlayerPrefs.SetInt("Score", playerInfo.Score);	
		PlayerPrefs.Save();
	}


	int GetLevelStar()
	{
		int levelStar = 0;
		// Stars are stored per level under "lvl" plus the 1-based level number, e.g. "lvl3".
		string starKey = "lvl" + playerInfo.LevelCurrent;
		if(PlayerPrefs.HasKey(starKey))
			levelStar = PlayerPrefs.GetInt(starKey);		

		return levelStar;
	}

	// save stars for player's level
	void SetLevelStar(int stars)
	{
		// player level best results (stars)
		int levelSavedStars = 0;	
		string starKey = "lvl" + playerInfo.LevelCurrent;

		// Only a better result overwrites a saved one; a first win is always stored, even with 0
		// stars.
		if(PlayerPrefs.HasKey(starKey))
		{
			// if already won (has any stars)
			levelSavedStars = PlayerPrefs.GetInt(starKey);
			
			// if the results have been improved
			if(levelSavedStars < stars)
			{	
				PlayerPrefs.SetInt(starKey, stars);
				Debug.Log("saved stars: ");
				Debug.Log(stars);
			}
		}
		else
		{
			// if win first time
			PlayerPrefs.SetInt(starKey, stars);	
			Debug.Log("saved stars: ");
			Debug.Log(stars);
		}
	}

	public void OpenGameURL()
	{
		Application.OpenURL(gameURL);
	}
	
	// define the enum for GameState
	public enum GameState
	{
		Play,		
		Pause,		
		Win,		
		Lose
	}

	// define the structure for player's main info
	[System.Serializable]
	public struct PlayerData
	{
		public int LevelCurrent;	
		public int LevelEnded;	
		/// <summary>
		/// LevelMax is never loaded or saved, so its value comes from the inspector.
		/// </summary>
		public int LevelMax;		
		public int Score;	
		public int Star;
	}
}
