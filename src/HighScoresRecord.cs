using System;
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
		url = "http://leaderboard.lorratia.com/games/daily.php";
		scoreText = string.Empty;
	}

	public virtual void Initial()
	{
		HighScoresRecord highScoresRecord = this;
		// Replaces the "default" device id set in the constructor.
		_deviceId = highScoresRecord.GetMacAddress();
	}

	/// <summary>
	/// Returns the first interface with a non-empty physical address, or "default" if none has one.
	/// </summary>
	private string GetMacAddress()
	{
		NetworkInterface[] allNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
		int num = 0;
		for (int num2 = allNetworkInterfaces.Length; num < num2; num++)
		{
			NetworkInterface networkInterface = allNetworkInterfaces[num];
			PhysicalAddress physicalAddress = networkInterface.GetPhysicalAddress();
			if (physicalAddress.ToString() != string.Empty)
			{
				return physicalAddress.ToString();
			}
		}
		return "default";
	}

	public virtual void queryScore(int mode, int offset, int count)
	{
	}
}
