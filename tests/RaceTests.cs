/*
 * Drives whole races through Play, which seeds the random generator with 3 and captures each
 * printed screen, then checks the printed labels, panels and scene objects. Each test opens its
 * own fresh Play in a using block. Disposal ends the host and fails the test if the output
 * contains "Exception". Frames advance in fixed counts or through FramesUntil, which steps one
 * frame at a time and throws past its limit, so each limit bounds how long an event may take. The
 * level test calls GameManager methods directly to reach states without playing through them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RaceTests
{
	/// <summary>
	/// Only active objects named RoadCar are counted, so cars the game has switched off are left
	/// out; the level tests compare this count after each step.
	/// </summary>
	static int RoadCars()
	{
		return Engine.Objects.Count(go => go.name.StartsWith("RoadCar") && go.activeInHierarchy);
	}

	[Fact]
	public void PlayShowsLoadingTheFirstTimeThenTheRaceOnceTheCarIsReady()
	{
		using (Play play = new Play())
		{
			// The first start shows the loading view while the car controller is not ready; one
			// frame later the race view replaces it, the menu music has stopped and two road cars
			// are out.
			Assert.Contains("view ui_loading", play.Do("send GameManager onClickPlay", "screen"));
			Assert.False(GameManager.GetSingleton().GetCarMng().GetCarContrl().IsReady);
			string race = play.Do("frames 1", "screen");
			Assert.Contains("view ui_ingame", race);
			Assert.DoesNotContain("view ui_loading", race);
			Assert.False(GameManager.GetSingleton().menubg_sound.isPlaying);
			Assert.Equal(2, RoadCars());
			Assert.NotNull(GameObject.Find("Car0(Clone)"));
			// A second start within the same run goes straight to the race without the loading
			// view.
			string again = play.Do("send GameManager OnClickMainMenu", "send GameManager onClickPlay", "screen");
			Assert.DoesNotContain("ui_loading", again);
		}
	}

	[Fact]
	public void HeldTouchRaisesSpeedAndFactorAndLettingGoDropsThem()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay", "frames 1");
			// The seeded run repeats exactly, so exact values can be asserted: 75 held frames give
			// speed 130, factor 2 and fire marks, and score has outrun distance.
			string held = play.Do("frames 75 touch", "screen");
			Assert.Equal(130f, Play.Number(held, "label Speed: "));
			Assert.Equal(2f, Play.Number(held, "label Factor: "));
			Assert.Contains("sprite Needle rot=-10", held);
			Assert.True(Play.Number(held, "panel SpeedBarBack clip x=0 width=") > 150);
			Assert.True(GameObject.Find("Firemarks(Clone)"));
			float distance = Play.Number(held, "label Distance: ");
			float score = Play.Number(held, "label Score: ");
			Assert.True(distance > 60 && score > distance);
			// Letting go for 45 frames brings speed to 90 and factor to 1 and removes the fire
			// marks.
			string free = play.Do("frames 45", "screen");
			Assert.Equal(90f, Play.Number(free, "label Speed: "));
			Assert.Equal(1f, Play.Number(free, "label Factor: "));
			Assert.False(GameObject.Find("Firemarks(Clone)"));
			// Without the touch, score grows by exactly the distance covered in those frames.
			Assert.Equal(score + Play.Number(free, "label Distance: ") - distance, Play.Number(free, "label Score: "));
			// After 122 frames in all, the time label text is compared as text, not parsed as a
			// number.
			Assert.Equal("0'4\"03", play.Do("frames 1", "screen").Split("label Time: ")[1].Split('\n')[0]);
		}
	}

	[Fact]
	public void PassingARoadCarPaysTwentyGoldOnce()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay");
			// Waits up to 600 touched frames for the +20 coin text; gold must still be 20 five
			// frames later, so the same pass pays only once.
			string screen = play.FramesUntil("label CoinText: +20", 600);
			Assert.Equal(20, RecordData.GoldCount());
			play.Do("frames 5 touch");
			Assert.Equal(20, RecordData.GoldCount());
		}
	}

	[Fact]
	public void HitsCostLivesAndTheLastEndsOnTheGameOverPanelAfterTheCount()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay");
			// Waits for each lives clip offset in turn, up to 3000 frames each; no warning panel
			// shows after the first, and one shows once the clip reaches -32.
			string hit = play.FramesUntil("panel Lives clip x=-11.5", 3000);
			Assert.DoesNotContain("panel Warning", play.Do("frames 5 touch", "screen"));
			Assert.Contains("panel Warning", play.FramesUntil("panel Lives clip x=-32", 3000));
			// The explosion counter steps 3, 2, 1, each within 31 frames, and the ad prompt
			// activity is logged only once the game-over panel replaces the counter.
			string count = play.FramesUntil("label ExplosionCounter: 3", 3000);
			Assert.Contains("sprite Explosion", count);
			play.FramesUntil("label ExplosionCounter: 2", 31);
			play.FramesUntil("label ExplosionCounter: 1", 31);
			Assert.DoesNotContain("ShowAdAndPrompt", play.All);
			string over = play.FramesUntil("panel GameOver", 32);
			Assert.Contains("activity: ShowAdAndPrompt()", play.All);
			Assert.DoesNotContain("ExplosionCounter", over);
			Assert.Equal(6, GameManager.GetSingleton().getGameState());
			// After 40 more frames the info labels match the race labels and the stored gold; in a
			// fresh run this first score is also the best.
			string counted = play.Do("frames 40", "screen");
			float score = Play.Number(counted, "label Score: ");
			Assert.Equal(score, Play.Number(counted, "label InfoScore: "));
			Assert.Equal(score, Play.Number(counted, "label InfoBestScore: "));
			Assert.Equal(RecordData.GoldCount(), Play.Number(counted, "label InfoCoins: "));
			Assert.Equal(Play.Number(counted, "label Distance: "), Play.Number(counted, "label InfoDistance: "));
			// Escape from game over returns to the menu, submits the score, makes it the best and
			// the only list entry, and removes the player car.
			string menu = play.Do("key Escape", "frames 1", "screen");
			Assert.Contains("view ui_menus", menu);
			Assert.Contains("activity: SubmitLocalScore(" + score + ")", play.All);
			Assert.Equal((int)score, RecordData.BestScorePoint());
			Assert.Equal(score.ToString(), RecordData.GetScoreList().Join(" "));
			Assert.Null(GameObject.Find("Car0(Clone)"));
		}
	}

	[Fact]
	public void ReplayStartsAFreshRace()
	{
		using (Play play = new Play())
		{
			// Replay after 60 held frames and 2 more frames resets distance and the lives panel,
			// leaves one player car and two road cars, and distance grows again within 30 frames.
			play.Do("send GameManager onClickPlay", "frames 60 touch", "send GameManager OnClickReplay", "frames 2");
			string screen = play.Screen();
			Assert.Contains("label Distance: 0", screen);
			Assert.Contains("panel Lives clip x=9", screen);
			Assert.DoesNotContain("GameOver", screen);
			Assert.Equal(5, GameManager.GetSingleton().getGameState());
			Assert.Equal(1, Engine.Objects.Count(go => go.name == "Car0(Clone)"));
			Assert.Equal(2, RoadCars());
			Assert.True(Play.Number(play.Do("frames 30", "screen"), "label Distance: ") > 0);
		}
	}

	[Fact]
	public void EscapePausesTheRaceAndResumeOrEscapeGoesOn()
	{
		using (Play play = new Play())
		{
			// The engine sound is taken while racing, so its state can be checked across pause and
			// resume.
			play.Do("send GameManager onClickPlay", "frames 30 touch");
			AudioSource engine = GameObject.Find("Car0(Clone)").audio;
			string paused = play.Do("key Escape", "frames 1", "screen");
			Assert.Contains("panel Pause", paused);
			Assert.False(engine.isPlaying);
			Assert.False(GameObject.Find("Firemarks(Clone)"));
			Assert.Equal(0f, Time.timeScale);
			// While paused the time scale is 0, so the time label text stays the same over 30
			// touched frames.
			Assert.Equal(paused.Split("label Time")[1], play.Do("frames 30 touch", "screen").Split("label Time")[1]);
			string resumed = play.Do("key Escape", "frames 2", "screen");
			Assert.DoesNotContain("Pause", resumed);
			Assert.True(engine.isPlaying);
			Assert.NotEqual(paused.Split("label Time")[1], resumed.Split("label Time")[1]);
			// Pressing resume and then Escape pauses again, and the resume button alone also ends
			// the pause.
			Assert.Contains("panel Pause", play.Do("key Escape", "frames 1", "send GameManager OnClickResume", "frames 1", "key Escape", "frames 1", "screen"));
			Assert.DoesNotContain("Pause", play.Do("send GameManager OnClickResume", "frames 1", "screen"));
		}
	}

	[Fact]
	public void MenuFromPauseTearsTheRaceDownAndSaves()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay");
			// Waiting for the coin text makes sure 20 gold is earned before leaving, so the
			// records file must then hold GoldCount 20.
			play.FramesUntil("label CoinText", 600);
			string menu = play.Do("key Escape", "frames 1", "send GameManager OnClickMainMenu", "screen");
			Assert.Contains("view ui_menus", menu);
			Assert.DoesNotContain("ui_ingame", menu);
			Assert.Equal(1f, Time.timeScale);
			Assert.DoesNotContain(Engine.Objects, go => go.name.StartsWith("RoadCar") && go.name.EndsWith("(Clone)") || go.name == "Car0(Clone)");
			Assert.Null(GameObject.Find("Road0(Clone)"));
			Assert.Contains("GoldCount\t20", System.IO.File.ReadAllText(Play.Prefs));
		}
	}

	[Fact]
	public void LevelsStepAtTheirThresholdsAndGrowPastTheTable()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay", "frames 1");
			GameManager game = GameManager.GetSingleton();
			// Levels are stepped by calling the camera update with distances: 800 keeps two road
			// cars and 801 brings four.
			game.OnCameraUpdate(800);
			Assert.Equal(2, RoadCars());
			game.OnCameraUpdate(801);
			Assert.Equal(4, RoadCars());
			// The thresholds from 1601 to 4801, each 800 apart, bring the count to nine with
			// exactly one RoadCar3 clone.
			foreach (int range in new[] { 1601, 2401, 3201, 4001, 4801 })
				game.OnCameraUpdate(range);
			Assert.Equal(9, RoadCars());
			Assert.Equal(0, Engine.Objects.Count(go => go.name == "RoadCar3(Clone)") - 1);
			// Past those thresholds 5300 keeps nine and 5301 makes ten; the 13 calls from 5801 to
			// 11801, 500 apart, end at 17 active road cars.
			game.OnCameraUpdate(5300);
			Assert.Equal(9, RoadCars());
			game.OnCameraUpdate(5301);
			Assert.Equal(10, RoadCars());
			for (int range = 5801; range < 12000; range += 500)
				game.OnCameraUpdate(range);
			Assert.Equal(4 + 13, RoadCars());
		}
	}

	[Fact]
	public void RoadPiecesAndRoadCarsLeftBehindComeBackAhead()
	{
		using (Play play = new Play())
		{
			play.Do("send GameManager onClickPlay", "frames 1");
			GameObject piece = GameObject.Find("Road0(Clone)");
			Assert.Equal(0f, piece.transform.position.z);
			GameObject[] cars = Engine.Objects.Where(go => go.name.StartsWith("RoadCar") && go.activeInHierarchy).ToArray();
			Transform camera = Camera.main.transform;
			bool cameBack = false;
			// Over 900 touched frames every road car stays at or ahead of the camera, and a car
			// whose z jumps by more than 10 in one frame must land over 50 ahead of the player
			// car; at least one such jump must happen.
			for (int frame = 0; frame < 900; frame++)
			{
				float[] before = cars.Select(c => c.transform.position.z).ToArray();
				play.Do("frames 1 touch");
				float car = GameManager.GetSingleton().GetCarMng().GetRacingCarMassCenter().z;
				for (int i = 0; i < cars.Length; i++)
				{
					Assert.True(cars[i].transform.position.z >= camera.position.z);
					if (cars[i].transform.position.z > before[i] + 10)
					{
						cameBack = true;
						Assert.True(cars[i].transform.position.z > car + 50);
					}
				}
			}
			Assert.True(cameBack);
			float moved = GameManager.GetSingleton().GetCameraMoveOffset();
			// Road pieces are Road clones that are not road cars; sorted by z they must be exactly
			// three, 100 apart, with the second lying within 100 past the camera offset.
			float[] road = Engine.Objects.Where(go => go.name.StartsWith("Road") && go.name.EndsWith("(Clone)") && !go.name.StartsWith("RoadCar"))
				.Select(go => go.transform.position.z).OrderBy(z => z).ToArray();
			Assert.True(piece.transform.position.z > 0 && moved > 300);
			Assert.InRange(road[0] + 100, moved, moved + 100);
			Assert.Equal(new[] { road[0] + 100, road[0] + 200 }, road.Skip(1));
		}
	}
}
