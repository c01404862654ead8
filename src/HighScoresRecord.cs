using System;
using System.Net.Http;
using System.Net.NetworkInformation;

[Serializable]
public class HighScoresRecord
{
	private string _appid;

	private string _deviceId;

	private string url;

	private string scoreText;

	public HighScoresRecord()
	{
		_appid = "com.lorratia.game.racingmoto";
		_deviceId = "default";
		// The setting LEADERBOARD_URL points the leaderboard at another server.
		url = Environment.GetEnvironmentVariable("LEADERBOARD_URL") ?? "http://leaderboard.lorratia.com/games/daily.php";
		scoreText = string.Empty;
	}

	public virtual void Initial()
	{
		// Replaces the "default" device id set in the constructor.
		_deviceId = GetMacAddress();
	}

	/// <summary>
	/// Returns the first interface with a non-empty physical address, or "default" if none has one.
	/// </summary>
	private string GetMacAddress()
	{
		NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
		for (int i = 0; i < allNetworkInterfaces.Length; i++)
		{
			NetworkInterface networkInterface = allNetworkInterfaces[i];
			PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
			if (physicalAddress.ToString() != string.Empty)
			{
				return physicalAddress.ToString();
			}
		}
		return "default";
	}

	/// <summary>
	/// Asks the leaderboard for count scores of the mode from offset and hands the answer, one score per
	/// line, to the score view; an answer that can't be had leaves the text empty.
	/// </summary>
	public virtual void queryScore(int mode, int offset, int count)
	{
		string query = url + "?appid=" + Uri.EscapeDataString(_appid) + "&deviceid=" + Uri.EscapeDataString(_deviceId) + "&mode=" + mode + "&offset=" + offset + "&count=" + count;
		try
		{
			using (HttpClient client = new HttpClient())
			{
				client.Timeout = TimeSpan.FromSeconds(5);
				scoreText = client.GetStringAsync(query).Result;
			}
		}
		catch (Exception)
		{
			scoreText = string.Empty;
		}
		GameManager.GetSingleton().UpdateScoreText(scoreText);
	}
}
