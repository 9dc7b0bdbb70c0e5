/*
 * Each test clears PlayerPrefs, names the menu scene and builds the menu through Program, with
 * Open adding Start. It then checks page positions, each level button's sprite and what LoadLevel
 * does. Keys saved before Start decide how the menu opens. The assembly attribute turns off
 * parallel runs for both test classes, because PlayerPrefs, the scene list and Time are static.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// the stand-in's state is static, so the tests run one at a time
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The menu scene's jobs, on the scene the example builds: opening, pages and choosing a level.
/// </summary>
public class MenuTests
{
	public MenuTests()
	{
		PlayerPrefs.DeleteAll();
		// This empties the scene list so that earlier objects can't be found.
		Application.LoadLevel("menu");
	}

	// the menu as the engine starts it
	static MenuManager Open()
	{
		MenuManager menu = Program.BuildMenu();
		Program.Send("Start");
		return menu;
	}

	// the sprite on each level button's "Image" child
	static string[] Stars(MenuManager menu) => menu.lvlButton.Select(b => b.transform.Find("Image").GetComponent<Image>().sprite.name).ToArray();

	[Fact]
	public void OpensOnLevelsPageWithWonCurrentAndLockedLevels()
	{
		// A saved page of 1 opens the levels page and is reset to 0.
		PlayerPrefs.SetInt("param_level", 1);
		PlayerPrefs.SetInt("LevelEnded", 1);
		// Level 1 shows its saved two stars and level 2, the next open level, shows star0. Level 3
		// is locked, with a blocked button and hidden text.
		PlayerPrefs.SetInt("lvl1", 2);
		MenuManager menu = Open();

		Assert.Equal(Vector2.zero, menu.LevelMenu.anchoredPosition);
		Assert.Equal(new Vector2(10000, 0), menu.MainMenu.anchoredPosition);
		Assert.Equal(0, PlayerPrefs.GetInt("param_level"));
		Assert.Equal(new[] { "star2", "star0", "locked" }, Stars(menu));
		Assert.Equal("blocked", menu.lvlButton[2].GetComponent<Image>().sprite.name);
		Assert.Equal(new[] { true, true, false }, menu.lvlButton.Select(b => b.transform.Find("Text").GetComponent<Text>().enabled));
	}

	[Fact]
	public void OpensOnMainPageAndLocksLevelsFromLevelMax()
	{
		PlayerPrefs.SetInt("LevelEnded", 3);
		MenuManager menu = Program.BuildMenu();
		// LevelMax is set between build and Start, so it locks level 3 even though LevelEnded is
		// 3.
		menu.playerInfo.LevelMax = 2;
		Program.Send("Start");

		Assert.Equal(Vector2.zero, menu.MainMenu.anchoredPosition);
		Assert.Equal(new Vector2(10000, 0), menu.LevelMenu.anchoredPosition);
		Assert.Equal(new[] { "star0", "star0", "locked" }, Stars(menu));
	}

	[Fact]
	public void PlayButtonShowsLevelsPageAndHidesMainPage()
	{
		MenuManager menu = Open();
		menu.ShowPanel(menu.LevelMenu);
		menu.HidePanel(menu.MainMenu);

		Assert.Equal(Vector2.zero, menu.LevelMenu.anchoredPosition);
		Assert.Equal(new Vector2(10000, 0), menu.MainMenu.anchoredPosition);
	}

	[Fact]
	public void OpenLevelIsSavedAndLoadsGame()
	{
		PlayerPrefs.SetInt("LevelEnded", 1);
		MenuManager menu = Open();
		// Level 2 is open because LevelEnded is 1.
		menu.LoadLevel(2);

		Assert.Equal(2, PlayerPrefs.GetInt("LevelCurrent"));
		Assert.True(menu.textLoading.GetComponent<Text>().enabled);
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1, 3)]	// past the next open level
	[InlineData(5, 4)]	// past LevelMax
	public void LockedLevelDoesNothing(int levelEnded, int level)
	{
		PlayerPrefs.SetInt("LevelEnded", levelEnded);
		MenuManager menu = Open();
		// No key is saved, the loading text stays hidden and the scene stays menu.
		menu.LoadLevel(level);

		Assert.False(PlayerPrefs.HasKey("LevelCurrent"));
		Assert.False(menu.textLoading.GetComponent<Text>().enabled);
		Assert.Equal("menu", Application.loadedLevelName);
	}
}
