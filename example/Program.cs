/*
 * Main runs a fixed sequence through the menu and each level named in args (1 and 2 by default),
 * printing a line after each step. Frame builds the scene named by Application.loadedLevelName
 * when that scene's manager is missing, sends Start to the new objects once, then sends Update.
 * The objects list holds only what Make created for the last scene built, so Send reaches only
 * those objects. The Build methods clear that list, while Application.LoadLevel clears the scene
 * that GameObject.Find searches.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the engine's part: builds the scenes "menu" and "game" as their scene files would, sends
/// Start, Update and the physics messages, and clicks for the player.
/// </summary>
public static class Program
{
	// the objects of the scene built last
	static List<GameObject> objects = new List<GameObject>();

	static void Main(string[] args)
	{
		// Frame picks the scene from this name, so the first frame builds the menu.
		Application.loadedLevelName = "menu";
		Frame();
		Show("Menu");
		// These two calls do the Play button's work: the levels page moves to x 0 and the main
		// page moves aside.
		MenuManager menu = Find<MenuManager>("MenuManager");
		menu.ShowPanel(menu.LevelMenu);
		menu.HidePanel(menu.MainMenu);
		Show("Play");
		foreach (string level in args.Length > 0 ? args : new[] { "1", "2" })
		{
			Find<MenuManager>("MenuManager").LoadLevel(int.Parse(level));
			// A locked level leaves the menu scene loaded, so a name that still reads menu is how
			// the loop tells that nothing opened.
			if (Application.loadedLevelName == "menu")
			{
				Console.WriteLine($"[Level {level}] locked: nothing loads");
				continue;
			}
			// LoadLevel emptied the scene, so GameManager is missing and this frame builds the
			// game scene.
			Frame();
			Show("Level " + level);
			GameManager game = Find<GameManager>("GameManager");
			game.ChangeState("Pause");
			Show("Pause");
			game.ChangeState("Play");
			Show("Resume");

			// the traffic car reaches its waypoint, then drives through the brake zone
			Car car = Find<Car>("Traffic");
			// Putting the car exactly on its waypoint makes the next Update switch it to WP2.
			car.transform.position = car.current_wp.position;
			Frame();
			Show("Traffic on its waypoint");
			// The zone receives the car's collider; the game tests expect speed 6 inside the zone
			// and 13 after the car leaves.
			GameObject.Find("BrakeZone").SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
			Frame();
			Show("Traffic in the brake zone");
			GameObject.Find("BrakeZone").SendMessage("OnTriggerExit", car.GetComponent<Collider>());
			Frame();
			Show("Traffic out of the brake zone");

			// The second crash reaches the limit of two and shows the lose screen.
			Crash();
			Crash();
			game.LevelRestart();
			Frame();
			// The restart rebuilt the scene, so the old manager reference no longer belongs to it.
			game = Find<GameManager>("GameManager");
			Show("Restart");
			Crash();
			WinColl player = Find<WinColl>("Player");
			GameObject zone = player.winzone.First(z => z.activeSelf);
			// The Rigidbody velocity is never set and stays zero, so the car is at rest and this
			// trigger wins.
			player.gameObject.SendMessage("OnTriggerStay", zone.transform.Find("analpinetration").GetComponent<Collider>());
			Frame();
			Show("Parked at rest in the zone");
			game.OpenGameURL();
			// This saves page 1, so the rebuilt menu opens on its levels page for the next
			// argument.
			game.LoadMenulLevel();
			Frame();
			Show("Levels");
		}
	}

	// builds the scene that Application.loadedLevelName names once it is gone, starts it, then
	// runs one frame
	public static void Frame()
	{
		bool menu = Application.loadedLevelName == "menu";
		// Find only sees active objects still in the scene; on the first call or after LoadLevel
		// it returns null, which converts to false.
		if (!GameObject.Find(menu ? "MenuManager" : "GameManager"))
		{
			if (menu)
				BuildMenu();
			else
				BuildGame();
			Send("Start");
		}
		Send("Update");
	}

	// sends a message to every object of the scene
	public static void Send(string message)
	{
		// Looping over a copy keeps the loop valid if the list changes while the messages run.
		foreach (GameObject o in objects.ToArray())
			o.SendMessage(message);
	}

	public static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

	// the menu scene: both pages, three level buttons, the loading text and placeholder sprites
	public static MenuManager BuildMenu()
	{
		// Clearing the list stops the previous scene's objects from receiving Start and Update.
		objects.Clear();
		MenuManager menu = Make("MenuManager").AddComponent<MenuManager>();
		menu.MainMenu = Make("MainMenu").AddComponent<RectTransform>();
		menu.LevelMenu = Make("LevelMenu").AddComponent<RectTransform>();
		// The sprites for zero to three stars come first and locked comes last; the menu tests
		// read these names.
		menu.star = new[] { "star0", "star1", "star2", "star3", "locked" }.Select(Art).ToArray();
		menu.blocked = Art("blocked");
		menu.lvlButton = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			menu.lvlButton[i] = Make("Level" + (i + 1), menu.LevelMenu);
			menu.lvlButton[i].AddComponent<Image>().sprite = Art("button");
			Make("Image", menu.lvlButton[i].transform).AddComponent<Image>();
			Make("Text", menu.lvlButton[i].transform).AddComponent<Text>().text = (i + 1).ToString();
		}
		menu.textLoading = Make("Loading");
		menu.textLoading.AddComponent<Text>().enabled = false;
		// There are three levels, one per button; a test lowers this to 2 to lock the third.
		menu.playerInfo.LevelMax = 3;
		return menu;
	}

	// the game scene: the screens, the player's car with its zones and markers, and the traffic
	public static GameManager BuildGame()
	{
		objects.Clear();
		GameManager game = Make("GameManager").AddComponent<GameManager>();
		game.screenGame = Make("Game");
		game.screenPause = Make("Pause");
		game.screenWin = Make("Win");
		game.screenLose = Make("Lose");
		Make("Image", game.screenWin.transform).AddComponent<Image>();
		// Show reports the first active screen in the order Lose, Win, Game, so only Game starts
		// active.
		game.screenPause.SetActive(false);
		game.screenWin.SetActive(false);
		game.screenLose.SetActive(false);
		game.star = new[] { "star0", "star1", "star2", "star3" }.Select(Art).ToArray();
		game.gameURL = "https://example.com/parking";
		game.allAudioSources = new[] { Make("Music").AddComponent<AudioSource>() };

		WinColl player = Make("Player").AddComponent<WinColl>();
		player.gameObject.AddComponent<Rigidbody>();
		player.strelka = Make("Arrow");
		player.CrushText = Make("CrushText").AddComponent<Text>();
		player.winzone = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			player.winzone[i] = Make("WinZone" + (i + 1));
			player.winzone[i].SetActive(false);
			// Each zone's collider sits on a child named analpinetration, which is passed to
			// OnTriggerStay.
			Make("analpinetration", player.winzone[i].transform).AddComponent<Collider>();
			// The markers land at (0,0,30), (20,0,30) and (40,0,30).
			Make("marker" + (i + 1)).transform.position = new Vector3(20 * i, 0, 30);
		}

		// three waypoints in a loop
		WP[] wp = new WP[3];
		for (int i = 0; i < 3; i++)
		{
			wp[i] = Make("WP" + (i + 1)).AddComponent<WP>();
			// The waypoints come out as WP1 (0,0,50), WP2 (40,0,25) and WP3 (0,0,0).
			wp[i].transform.position = new Vector3(40 * (i % 2), 0, 50 - 25 * i);
		}
		for (int i = 0; i < 3; i++)
		{
			// The modulo closes the loop WP1→WP2→WP3→WP1, and each previous link runs the reverse
			// way, so WP1's previous is WP3.
			wp[i].next_wps = new[] { wp[(i + 1) % 3].transform };
			wp[i].prev_wps = new[] { wp[(i + 2) % 3].transform };
		}
		Car car = Make("Traffic").AddComponent<Car>();
		car.gameObject.AddComponent<NavMeshAgent>();
		car.gameObject.AddComponent<Collider>();
		car.current_wp = wp[0].transform;
		Make("BrakeZone").AddComponent<BrakeZone>();
		return game;
	}

	static GameObject Make(string name, Transform parent = null)
	{
		GameObject o = new GameObject(name);
		// A null parent converts to false; SetParent only records the child so that Transform.Find
		// can reach it.
		if (parent)
			o.transform.SetParent(parent);
		objects.Add(o);
		return o;
	}

	// blank placeholder art
	static Sprite Art(string name) => new Sprite { name = name };

	// a crash as the physics engine reports it
	static void Crash()
	{
		// Frame runs Update so the crash text is refreshed before it prints.
		GameObject.Find("Player").SendMessage("OnCollisionEnter", new Collision());
		Frame();
		Show("Crash");
	}

	// prints what the player would see
	static void Show(string step)
	{
		if (Application.loadedLevelName == "menu")
		{
			MenuManager menu = Find<MenuManager>("MenuManager");
			string buttons = string.Join(", ", menu.lvlButton.Select(b => b.name + " " + b.transform.Find("Image").GetComponent<Image>().sprite.name));
			// A shown panel sits at x 0 and a hidden one at x 10000.
			Console.WriteLine($"[{step}] menu, {(menu.LevelMenu.anchoredPosition.x == 0 ? "Levels" : "main")} page: {buttons}");
			return;
		}
		GameManager game = Find<GameManager>("GameManager");
		WinColl player = Find<WinColl>("Player");
		Car car = Find<Car>("Traffic");
		NavMeshAgent agent = car.GetComponent<NavMeshAgent>();
		GameObject screen = new[] { game.screenLose, game.screenWin, game.screenGame }.First(s => s.activeSelf);
		string stars = screen == game.screenWin ? " with " + screen.transform.Find("Image").GetComponent<Image>().sprite.name : "";
		Console.WriteLine($"[{step}] level {game.playerInfo.LevelCurrent}, {game.gameState}, screen {screen.name}{stars}, arrow {player.strelka.transform.forward}, "
			+ $"{player.CrushText.text}, traffic to {car.current_wp.gameObject.name} {agent.destination} at {agent.speed}");
	}
}
