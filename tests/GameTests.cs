/*
 * Each test starts from cleared PlayerPrefs with level 1 current, the scene name game and a time
 * scale of 1. It builds the game scene through Program, sends Start and drives the scripts by
 * calling methods or sending physics and Update messages directly. Now packs the state, the time
 * scale and the first audio source's playing flag into one tuple, so a single assertion checks a
 * pause, a resume or a loss. Capture redirects the console so that warnings, opened links and
 * gizmo lines can be searched.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using State = GameManager.GameState;

/// <summary>
/// The game scene's jobs, on the scene the example builds: states, win and lose, the player's car,
/// traffic and waypoint arrows.
/// </summary>
public class GameTests
{
	public GameTests()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("LevelCurrent", 1);
		// LoadLevel empties the scene list, so objects from an earlier test can't be found.
		Application.LoadLevel("game");
		// Pausing, winning and losing leave the time scale at 0, which would carry into the next
		// test.
		Time.timeScale = 1;
	}

	// the game as the engine starts it
	static GameManager Play()
	{
		GameManager game = Program.BuildGame();
		Program.Send("Start");
		return game;
	}

	static (State, float, bool) Now(GameManager game) => (game.gameState, Time.timeScale, game.allAudioSources[0].isPlaying);

	static StringWriter Capture()
	{
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		return log;
	}

	[Fact]
	public void StartLoadsProgressAndPlays()
	{
		PlayerPrefs.SetInt("LevelCurrent", 2);
		PlayerPrefs.SetInt("LevelEnded", 1);
		PlayerPrefs.SetInt("Score", 7);
		Time.timeScale = 0;
		GameManager game = Program.BuildGame();
		// Star is set before Start to check that starting resets it to 0 while it loads the saved
		// level, ended level and score.
		game.playerInfo.Star = 3;
		Program.Send("Start");

		Assert.Equal((2, 1, 7, 0), (game.playerInfo.LevelCurrent, game.playerInfo.LevelEnded, game.playerInfo.Score, game.playerInfo.Star));
		Assert.Equal((State.Play, 1f, true), Now(game));
	}

	[Fact]
	public void PauseAndResume()
	{
		GameManager game = Play();
		game.ChangeState("Pause");
		Assert.Equal((State.Pause, 0f, false), Now(game));
		game.ChangeState("Play");
		Assert.Equal((State.Play, 1f, true), Now(game));
	}

	[Fact]
	public void UnknownStateOnlyWarns()
	{
		GameManager game = Play();
		game.ChangeState("Pause");
		StringWriter log = Capture();
		game.ChangeState("Jump");

		Assert.Contains("STATE NOT FOUND!", log.ToString());
		// After the warning, the earlier pause still holds.
		Assert.Equal((State.Pause, 0f, false), Now(game));
	}

	[Fact]
	public void WinPausesAllAudioShowsStarsAndKeepsProgress()
	{
		PlayerPrefs.SetInt("LevelCurrent", 2);
		GameManager game = Play();
		AudioSource music = game.allAudioSources[0];
		// Horn is not in allAudioSources, so its stopping shows that Win pauses audio beyond that
		// list.
		AudioSource horn = new GameObject("Horn").AddComponent<AudioSource>();
		horn.Play();
		// A count above three still shows star3, and three is what gets saved under lvl2.
		game.playerInfo.Star = 5;
		game.Win();

		Assert.False(music.isPlaying || horn.isPlaying);
		Assert.Equal((State.Win, 0f), (game.gameState, Time.timeScale));
		Assert.Equal((false, true), (game.screenGame.activeSelf, game.screenWin.activeSelf));
		Assert.Equal("star3", game.screenWin.transform.Find("Image").GetComponent<Image>().sprite.name);
		Assert.Equal(3, PlayerPrefs.GetInt("lvl2"));
		Assert.Equal(2, game.playerInfo.LevelEnded);
	}

	[Fact]
	public void WinKeepsABetterResultAndAHigherLevelEnded()
	{
		// The saved two stars outrank this win's one, and a saved LevelEnded of 3 outranks level
		// 1.
		PlayerPrefs.SetInt("LevelEnded", 3);
		PlayerPrefs.SetInt("lvl1", 2);
		GameManager game = Play();
		game.playerInfo.Star = 1;
		game.Win();

		Assert.Equal(2, PlayerPrefs.GetInt("lvl1"));
		Assert.Equal(3, game.playerInfo.LevelEnded);
	}

	[Fact]
	public void LoseShowsLoseScreen()
	{
		GameManager game = Play();
		game.Lose();

		Assert.Equal((State.Lose, 0f, false), Now(game));
		Assert.Equal((false, true), (game.screenGame.activeSelf, game.screenLose.activeSelf));
	}

	[Theory]
	[InlineData("LevelRestart", "game", null)]
	[InlineData("LoadMenu", "menu", 0)]
	[InlineData("LoadMenulLevel", "menu", 1)]
	public void LeavingSavesProgressAndLoadsScene(string button, string scene, int? page)
	{
		GameManager game = Play();
		game.playerInfo.LevelEnded = 2;
		// Pausing first sets the time scale to 0, so the assertion sees leaving restore it to 1.
		game.ChangeState("Pause");
		typeof(GameManager).GetMethod(button).Invoke(game, null);

		Assert.Equal(2, PlayerPrefs.GetInt("LevelEnded"));
		Assert.Equal((1f, scene), (Time.timeScale, Application.loadedLevelName));
		Assert.Equal(page, PlayerPrefs.HasKey("param_level") ? PlayerPrefs.GetInt("param_level") : null);
	}

	[Fact]
	public void PageButtonOpensGameUrl()
	{
		GameManager game = Play();
		StringWriter log = Capture();
		game.OpenGameURL();

		Assert.Contains(game.gameURL, log.ToString());
	}

	[Fact]
	public void PlayerCarAimsAtItsLevelsMarkerAndLosesOnTheSecondCrash()
	{
		PlayerPrefs.SetInt("LevelCurrent", 2);
		GameManager game = Play();
		WinColl player = Program.Find<WinColl>("Player");
		// The zone and the arrow are set on Update, not on Start.
		Program.Send("Update");

		Assert.Equal(new[] { false, true, false }, player.winzone.Select(z => z.activeSelf));
		// The arrow stays at the origin, so toward marker2 at (20,0,30) it faces about (0.55, 0,
		// 0.83).
		Assert.Equal((GameObject.Find("marker2").transform.position - player.strelka.transform.position).normalized, player.strelka.transform.forward);
		Assert.Equal("Crush: 0/2", player.CrushText.text);
		player.gameObject.SendMessage("OnCollisionEnter", new Collision());
		// The text shows 1/2 only after an Update, but the second crash shows the lose screen at
		// once.
		Program.Send("Update");
		Assert.Equal(("Crush: 1/2", State.Play), (player.CrushText.text, game.gameState));
		player.gameObject.SendMessage("OnCollisionEnter", new Collision());
		Assert.True(game.screenLose.activeSelf);
	}

	[Theory]
	[InlineData(0, true)]
	[InlineData(1, false)]	// a moving car does not win
	public void PlayerCarWinsOnlyAtRestInTheZone(float speed, bool wins)
	{
		GameManager game = Play();
		WinColl player = Program.Find<WinColl>("Player");
		player.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, speed);
		player.gameObject.SendMessage("OnTriggerStay", player.winzone[0].transform.Find("analpinetration").GetComponent<Collider>());

		Assert.Equal(wins, game.screenWin.activeSelf);
	}

	[Fact]
	public void TrafficCarTakesASuccessorNearItsWaypoint()
	{
		Play();
		Car car = Program.Find<Car>("Traffic");
		Transform first = car.current_wp;
		Assert.Equal(first.position, car.GetComponent<NavMeshAgent>().destination);
		// Four units off the waypoint already counts as reached.
		car.transform.position = first.position + new Vector3(4, 0, 0);
		Program.Send("Update");

		Assert.Equal(first.GetComponent<WP>().next_wps[0], car.current_wp);
		Assert.Equal(car.current_wp.position, car.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void TrafficCarAtADeadEndKeepsItsDestination()
	{
		Play();
		Car car = Program.Find<Car>("Traffic");
		Transform end = car.current_wp;
		// With no successor the car keeps its waypoint instead of failing.
		end.GetComponent<WP>().next_wps = new Transform[0];
		car.transform.position = end.position;
		Program.Send("Update");

		Assert.Equal(end, car.current_wp);
		Assert.Equal(end.position, car.GetComponent<NavMeshAgent>().destination);
	}

	[Fact]
	public void TrafficCarSlowsInABrakeZone()
	{
		Play();
		Car car = Program.Find<Car>("Traffic");
		GameObject zone = GameObject.Find("BrakeZone");
		zone.SendMessage("OnTriggerEnter", car.GetComponent<Collider>());
		Program.Send("Update");
		Assert.Equal(6, car.GetComponent<NavMeshAgent>().speed);
		zone.SendMessage("OnTriggerExit", car.GetComponent<Collider>());
		Program.Send("Update");
		Assert.Equal(13, car.GetComponent<NavMeshAgent>().speed);
	}

	[Fact]
	public void WaypointDrawsAGreenArrowToEachSuccessor()
	{
		WP wp = new GameObject("A").AddComponent<WP>();
		wp.next_wps = new[] { new GameObject("B").transform };
		wp.next_wps[0].position = new Vector3(10, 0, 10);
		StringWriter log = Capture();
		wp.gameObject.SendMessage("OnDrawGizmos");

		// The shaft runs from the origin to the tip, and the two head lines end about 0.25 short
		// of it, one to each side. That fits DrawArrow with a 0.25 length and 20 degrees.
		Assert.Equal(new[]
		{
			"Gizmo RGBA(0, 1, 0, 1) (0, 0, 0) -> (10, 0, 10)",
			"Gizmo RGBA(0, 1, 0, 1) (10, 0, 10) -> (9.77, 0, 9.89)",
			"Gizmo RGBA(0, 1, 0, 1) (10, 0, 10) -> (9.89, 0, 9.77)"
		}, log.ToString().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries));
	}
}
