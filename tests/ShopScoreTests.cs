/*
 * Covers the car shop and the leaderboard screen. Shop tests seed gold and best score with
 * Play.WithRecords and steer the shop by sending GameManager messages. Leaderboard tests point
 * LEADERBOARD_URL at a loopback port and clear it in finally, because the environment variable
 * outlives the test. One serves a file of scores through Leaderboard.Start; the other uses a port
 * with no listener.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class ShopScoreTests
{
	[Fact]
	public void ShopShowsCarsBuysWithEnoughGoldAndStartsOnlyUnlockedCars()
	{
		using (Play play = Play.WithRecords("GoldCount\t150", "BestScorePoint\t700"))
		{
			// After 15 frames the shop selects car 0, which can be played, shows car 1 locked, and
			// has the shop car and world spawned.
			string shop = play.Do("send GameManager OnClickSelectCar", "frames 15", "screen");
			Assert.Contains("label BestScore: 700\n  label Coins: 150", shop);
			Assert.Contains("sprite PlayButton\n", shop);
			Assert.Contains("sprite Lock1\n", shop);
			Assert.Contains("sprite SelectFrame x=-130", shop);
			Assert.Contains("panel Acceleration clip x=-57", shop);
			Assert.True(GameObject.Find("Car0(Clone)") && GameObject.Find("World(Clone)"));

			// Selecting car 2 removes the Car0 clone and shows price 300, a buy button and the
			// play button moved aside.
			string third = play.Do("send GameManager OnSelectExhibirCar 2", "frames 15", "screen");
			Assert.Contains("sprite SelectFrame x=129", third);
			Assert.Contains("label Price: 300", third);
			Assert.Contains("sprite PlayButton x=-200", third);
			Assert.Contains("sprite BuyButton\n", third);
			Assert.Contains("panel Life clip x=-20.5", third);
			Assert.Null(GameObject.Find("Car0(Clone)"));
			// With 150 gold, buying the 300 car changes nothing, and starting the locked car
			// leaves the shop open.
			string poor = play.Do("send GameManager OnBuyExhibirCar", "send GameManager OnExhibirStart", "frames 1", "screen");
			Assert.Contains("label Coins: 150", poor);
			Assert.Contains("sprite Lock2", poor);
			Assert.Contains("view ui_exhibir", poor);

			// Going back to car 1 and buying it takes gold from 150 to 50 and unlocks it.
			string bought = play.Do("send GameManager OnExhibirPreCar", "send GameManager OnBuyExhibirCar", "frames 15", "screen");
			Assert.Contains("label Coins: 50", bought);
			Assert.DoesNotContain("Lock1", bought);
			Assert.Contains("sprite PlayButton\n", bought);
			Assert.True(RecordData.IsCarUnlock(1));

			// Three steps forward show price 600; two steps back end on car 1, which starts a race
			// with Car1, full lives, and is saved as the selected car.
			play.Do("send GameManager OnExhibirNextCar", "send GameManager OnExhibirNextCar", "send GameManager OnExhibirNextCar");
			Assert.Contains("label Price: 600", play.Screen());
			play.Do("send GameManager OnExhibirPreCar", "send GameManager OnExhibirPreCar", "send GameManager OnExhibirStart", "frames 1");
			Assert.Contains("view ui_ingame", play.Screen());
			Assert.True(GameObject.Find("Car1(Clone)"));
			Assert.Equal(1, RecordData.SelectCarIdx(null));
			Assert.Contains("panel Lives clip x=9", play.Screen());
		}
	}

	[Fact]
	public void ShopBackReturnsToTheMenuWithTheShopCarsHidden()
	{
		using (Play play = new Play())
		{
			// Both the back button and Escape return to the menu, and back also hides the shop car
			// and world.
			string menu = play.Do("send GameManager OnClickSelectCar", "send GameManager OnExhibirBack", "screen");
			Assert.Contains("view ui_menus", menu);
			Assert.DoesNotContain("ui_exhibir", menu);
			Assert.False(GameObject.Find("Car0(Clone)") || GameObject.Find("World(Clone)"));
			Assert.Contains("view ui_menus", play.Do("send GameManager OnClickSelectCar", "key Escape", "frames 1", "screen"));
		}
	}

	/// <summary>
	/// Binding to port 0 makes the system pick a free loopback port, which is released at once for
	/// the caller to use.
	/// </summary>
	static int FreePort()
	{
		var listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		listener.Stop();
		return port;
	}

	[Fact]
	public void ScoreScreenShowsTheLeaderboardBestFirst()
	{
		string file = Path.GetTempFileName();
		// The file holds 25 scores, each i*37 mod 101; the screen must list the top ten best first
		// with order labels 1 to 10.
		File.WriteAllLines(file, Enumerable.Range(1, 25).Select(i => (i * 37 % 101).ToString()));
		int port = FreePort();
		HttpListener server = Leaderboard.Start(file, port);
		System.Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + port + "/daily.php");
		try
		{
			using (Play play = new Play())
			{
				// With ShowLeaderboard answered 1 the score button leaves the menu in place;
				// answered 0 it opens the list.
				Assert.Contains("view ui_menus", play.Do("answer ShowLeaderboard 1", "send GameManager OnClickScore", "screen"));
				string screen = play.Do("answer ShowLeaderboard 0", "send GameManager OnClickScore", "screen");
				int[] best = Enumerable.Range(1, 25).Select(i => i * 37 % 101).OrderByDescending(s => s).Take(10).ToArray();
				Assert.Equal(best, screen.Split('\n').Where(l => l.StartsWith("  label Score: ")).Select(l => int.Parse(l.Substring(15))));
				Assert.Equal(Enumerable.Range(1, 10).Select(i => i.ToString()), screen.Split('\n').Where(l => l.StartsWith("  label Order: ")).Select(l => l.Substring(15)));
				// After the file is rewritten to two scores, reopening shows 50 and no third row,
				// so the list is read again each time the screen opens.
				File.WriteAllLines(file, new[] { "5", "50" });
				string two = play.Do("key Escape", "frames 1", "send GameManager OnClickScore", "screen");
				Assert.Contains("label Score: 50\n", two);
				Assert.DoesNotContain("Row3", two);
			}
		}
		finally
		{
			server.Stop();
			System.Environment.SetEnvironmentVariable("LEADERBOARD_URL", null);
		}
	}

	[Fact]
	public void ScoreScreenWithNoServerShowsNoRowsAndGoesOn()
	{
		System.Environment.SetEnvironmentVariable("LEADERBOARD_URL", "http://127.0.0.1:" + FreePort() + "/");
		try
		{
			using (Play play = new Play())
			{
				// With nothing listening, the score screen still opens with no rows and Escape
				// returns to the menu.
				string screen = play.Do("send GameManager OnClickScore", "screen");
				Assert.Contains("view ui_score", screen);
				Assert.DoesNotContain("Row", screen);
				Assert.Contains("view ui_menus", play.Do("key Escape", "frames 1", "screen"));
			}
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("LEADERBOARD_URL", null);
		}
	}
}
