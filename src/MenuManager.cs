using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Main and level-select menu; unlocks levels in order and shows the best stars per level.
/// </summary>
public class MenuManager : MonoBehaviour
{
	public RectTransform MainMenu;
	public RectTransform LevelMenu;

	public Sprite blocked;
	// star's sprite for locked level
	public Sprite[] star;
	// all level buttons in menu
	public GameObject[] lvlButton;

	// game obj for loading
	public GameObject textLoading;

	// struct for loading user info
	public PlayerData playerInfo;


	void Start () 
	{
		HidePanel(LevelMenu);
		// The flag is cleared right after use so later menu loads open on the main menu.
		if(PlayerPrefs.HasKey("param_level") && PlayerPrefs.GetInt("param_level") == 1)
		{
			ShowPanel(LevelMenu);
			HidePanel(MainMenu);
			PlayerPrefs.SetInt("param_level", 0);
		}

		LoadPlayerData();
		UpdateStars(lvlButton.Length);
	}

	// load player info using PlayerPrefs
	void LoadPlayerData()
	{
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

	// show panel with menu one to down
    public void ShowPanel(RectTransform panelRect)
	{
	    // Panels are shown and hidden by moving them rather than deactivating them, so they stay
	    // active.
	    panelRect.anchoredPosition = Vector2.zero;
	}
	
	public void HidePanel(RectTransform panelRect)		
	{
	    // 10000 units on x is assumed to be far enough off screen.
	    panelRect.anchoredPosition = new Vector2(10000.0f, 0.0f);	// hide panel
	}
	
	// load level with levelID
	public void LoadLevel(int levelID) 
	{	
		// if we can play this level
		if(levelID <= playerInfo.LevelEnded + 1 && levelID <= playerInfo.LevelMax)
		{
			playerInfo.LevelCurrent = levelID;
			SavePlayerData();
			textLoading.GetComponent<Text>().enabled = true;
			Debug.Log("Level " + levelID + " loaded");
			Application.LoadLevel("game");
		}
	}


	/// <summary>
	/// Button index i is 0-based while star keys are 1-based, so button i reads key "lvl" + (i +
	/// 1).
	/// </summary>
	private void UpdateStars(int n)
	{

		// for all levels
		for(int i = 0; i < n; ++i)
		{

			// if level is blocked
			if(i > playerInfo.LevelEnded || playerInfo.LevelMax <= i)
			{
				// Locked buttons use star[4], so the star array needs at least 5 sprites.
				lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[4];
				lvlButton[i].transform.FindChild("Text").GetComponent<Text>().enabled = false;
								
				lvlButton[i].GetComponent<Image>().sprite = blocked;
			}
			else
			{
				// if it is the current level (the last one not ended level)
				if(i == playerInfo.LevelEnded)
				{
					lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[0];
				}
				else
				{	
					// check if it is real star 
					int levelStar = 0;
					string starKey = "lvl" + (i + 1);

					if(PlayerPrefs.HasKey(starKey))
					{
						// if already won (has any stars)
						levelStar = PlayerPrefs.GetInt(starKey);
					}
	
					// load star img
					
					if(levelStar >= 0 && levelStar < 4)
						lvlButton[i].transform.FindChild("Image").GetComponent<Image>().sprite = star[levelStar];
				}
			}
		}
	}

	// define the structure for player's main info
	[System.Serializable]
	public struct PlayerData
	{
		public int LevelCurrent;	
		public int LevelEnded;	
		public int LevelMax;	
		public int Score;	
	}
}
