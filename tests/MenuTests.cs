/*
 * Drives the menu scene end to end through Play, which runs script commands such as "send Object
 * Method Arg", "frames N", "key", "answer" and "screen" and returns the text they produce. Each
 * test starts a Play, some seeded through WithRecords with PlayerPrefs lines of key, tab and
 * value. Each test then asserts on host activity calls in play.All, the labels and sprites listed
 * by the screen, the audio state and RecordData. Tests about persistence open a second Play with
 * false after the first is disposed, and assert that it sees what the first run stored.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsTheMenuWithMusicAndAdsAndSendsStoredScoresOnce()
	{
		using (Play play = Play.WithRecords("ScoreList\t120|300", "SyncLocalScore\t0"))
		{
			// ScoreList holds scores split by '|', and the host gets them best first: the seeded
			// 120|300 arrives as 300 120, ahead of the ads call.
			Assert.Contains("activity: SyncLocalScores(300 120)\nactivity: EnableAds()", play.All);
			Assert.Contains("view ui_menus", play.Screen());
			Assert.True(GameManager.GetSingleton().menubg_sound.isPlaying);
			Assert.Equal(3, GameManager.GetSingleton().getGameState());
		}
		// The next run makes no SyncLocalScores call, so the stored scores go to the host only
		// once.
		using (Play again = new Play(false))
			Assert.DoesNotContain("SyncLocalScores", again.All);
	}

	[Fact]
	public void SoundButtonFlipsIconVolumeAndRecordOnlyInMenuOrRace()
	{
		using (Play play = new Play())
		{
			// From the menu, the first click turns sound off, showing SoundOff and setting the
			// listener volume to 0.
			string screen = play.Do("send GameManager OnClickSound MenuSound", "screen");
			Assert.Contains("sprite SoundOff", screen);
			Assert.DoesNotContain("sprite SoundOn", screen);
			Assert.Equal(0f, AudioListener.volume);
			// A click from the car shop leaves the record unchanged, so sound is still off.
			play.Do("send GameManager OnClickSelectCar", "send GameManager OnClickSound MenuSound");
			Assert.False(RecordData.EnableSound());
			// After play and two frames, the race's GameSound button turns sound back on, showing
			// SoundOn and setting volume to 100 rather than 1.
			play.Do("send GameManager OnExhibirBack", "send GameManager onClickPlay", "frames 2", "send GameManager OnClickSound GameSound");
			Assert.Contains("sprite SoundOn", play.Screen());
			Assert.Equal(100f, AudioListener.volume);
			// Turning sound off again here is what the next run must find stored.
			play.Do("send GameManager OnClickSound GameSound");
		}
		using (Play again = new Play(false))
		{
			Assert.Contains("sprite SoundOff", again.Screen());
			Assert.Equal(0f, AudioListener.volume);
		}
	}

	[Fact]
	public void EscapeOnTheMenuQuitsOnlyWhenTheHostAllows()
	{
		using (Play play = new Play())
		{
			// Escape asks the host through QuitImmediately, and without an answer of 1 the game
			// keeps running.
			play.Do("send GameManager OnClickSound MenuSound", "key Escape", "frames 1");
			Assert.True(play.Host.Running);
			Assert.Contains("activity: QuitImmediately()", play.All);
			play.Do("answer QuitImmediately 1", "key Escape", "frames 1");
			Assert.False(play.Host.Running);
			// The prefs file on disk holds EnableSound as 0, from the sound click at the start.
			Assert.Contains("EnableSound\t0", File.ReadAllText(Play.Prefs));
		}
	}

	[Fact]
	public void RecordsComeBackOnTheNextRun()
	{
		using (Play play = Play.WithRecords("GoldCount\t250", "BestScorePoint\t900", "ScoreList\t900|40"))
		{
			play.Do("send GameManager OnClickSelectCar", "send GameManager OnExhibirNextCar", "send GameManager OnBuyExhibirCar",
				"send GameManager OnExhibirStart", "frames 2", "send GameManager OnClickMainMenu", "send GameManager OnClickSound MenuSound");
		}
		using (Play again = new Play(false))
		{
			string shop = again.Do("send GameManager OnClickSelectCar", "frames 1", "screen");
			// Buying the car took the coins from the seeded 250 down to 150, and that total is
			// still there on the next run.
			Assert.Contains("label Coins: 150", shop);
			Assert.Contains("label BestScore: 900", shop);
			Assert.DoesNotContain("sprite Lock1", shop);
			// Car 1 stays selected across runs, so onClickPlay spawns Car1(Clone).
			Assert.Equal(1, RecordData.SelectCarIdx(null));
			Assert.Equal("900 40", RecordData.GetScoreList().Join(" "));
			Assert.False(RecordData.EnableSound());
			again.Do("send GameManager OnExhibirBack", "send GameManager onClickPlay");
			Assert.True(GameObject.Find("Car1(Clone)"));
		}
	}

	[Fact]
	public void HostButtonsCallTheActivity()
	{
		using (Play play = new Play())
		{
			string calls = play.Do("send GameManager OnClickMore", "send GameManager ShowSelfMoreGame", "send GameManager OnClickFreeCoin",
				"send GameManager OnClickRate", "send GameManager OnClickShare", "send GameManager OnClickShareScore",
				"send GameManager OnClickLocalScore", "send GameManager onClickTutorial");
			// Each button adds one activity line in click order, except onClickTutorial, which
			// logs its own name instead.
			Assert.Equal("activity: ShowMoreGames()\nactivity: ShowMoreGames()\nactivity: ShowOfferWall()\nactivity: LoadSelfMarket()\n"
				+ "activity: ShowShareFromCover()\nactivity: ShowShareFromScore(0)\nactivity: ShowLocalScore()\n onClickTutorial \n", calls);
		}
	}

	[Fact]
	public void FreeCoinIconsFollowTheHost()
	{
		using (Play play = new Play())
		{
			Assert.DoesNotContain("FreeCoin", play.Screen());
			Assert.Contains("sprite FreeCoinBG", play.Do("send GameManager UpdateFreeCoinView true", "screen"));
			Assert.DoesNotContain("FreeCoin", play.Do("send GameManager UpdateFreeCoinView false", "screen"));
			// Once the host answers IsOfferWallEnable with 1, the shop shows its free-coin sprite
			// despite the earlier false update.
			string shop = play.Do("answer IsOfferWallEnable 1", "send GameManager OnClickSelectCar", "screen");
			Assert.Contains("sprite FreeCoin", shop);
			Assert.DoesNotContain("sprite FreeCoin", play.Do("send GameManager UpdateFreeCoinView false", "screen"));
			string menu = play.Do("send GameManager OnExhibirBack", "screen");
			// Going back to the menu shows both menu free-coin sprites again, though the last
			// update said false.
			Assert.Contains("sprite FreeCoinAmin", menu);
			Assert.Contains("sprite FreeCoinBG", menu);
			Assert.DoesNotContain("FreeCoin", play.Do("send GameManager UpdateFreeCoinView false", "screen"));
		}
	}

	[Fact]
	public void RainBoxesShareTheManagersMeshAndWaitToBeSeen()
	{
		using (Play play = new Play())
		{
			RainsplashManager manager = GameObject.Find("Rain").GetComponent<RainsplashManager>();
			RainsplashBox box = GameObject.Find("RainsplashBox").GetComponent<RainsplashBox>();
			Mesh mesh = box.GetComponent<MeshFilter>().sharedMesh;
			// The box uses the manager's pre-generated mesh object itself, with four vertices per
			// splash, every x within ±areaSize, and the box starts disabled.
			Assert.Same(manager.GetPreGennedMesh(), mesh);
			Assert.Equal(manager.splashCount * 4, mesh.vertices.Length);
			Assert.All(mesh.vertices, v => Assert.InRange(v.x, -manager.areaSize, manager.areaSize));
			Assert.False(box.enabled);
		}
	}
}
