/*
 * Checks the static record store: score list order, ties with the lowest score, and saving and
 * reloading through the records file that Play points at and clears.
 */
using System.IO;
using Xunit;

public class RecordDataTests
{
	[Fact]
	public void ScoreListKeepsTheTenBestBestFirstAndDropsATieWithTheLowest()
	{
		using (Play play = new Play())
		{
			// An empty list refuses 0; ten scores fill it, 10 ties the lowest and is refused, and
			// 55 enters and pushes 10 out.
			Assert.False(RecordData.UpdateScoreList(0));
			foreach (int score in new[] { 50, 10, 90, 30, 70, 20, 80, 40, 60, 100 })
				Assert.True(RecordData.UpdateScoreList(score));
			Assert.False(RecordData.UpdateScoreList(10));
			Assert.True(RecordData.UpdateScoreList(55));
			Assert.Equal("100 90 80 70 60 55 50 40 30 20", RecordData.GetScoreList().Join(" "));
		}
	}

	[Fact]
	public void SaveAndLoadRoundTripTheRecordsAndTheUnlockList()
	{
		using (Play play = new Play())
		{
			RecordData.GoldCount(1234);
			RecordData.BestScorePoint(777);
			RecordData.SelectCarIdx(3);
			RecordData.UpdateScoreList(777);
			RecordData.UpdateScoreList(5);
			RecordData.GetUnlockList()[3] = 1;
			RecordData.SaveRecord();
			Assert.False(RecordData.DataChanged);
			Assert.Contains("CarUnlockList\t0|0|1", File.ReadAllText(Play.Prefs));
		}
		// Play(false) keeps the saved file, so the second run reloads these records, with car 0
		// unlocked.
		using (Play again = new Play(false))
		{
			Assert.Equal(1234, RecordData.GoldCount());
			Assert.Equal(777, RecordData.BestScorePoint());
			Assert.Equal(3, RecordData.SelectCarIdx(null));
			Assert.Equal("777 5", RecordData.GetScoreList().Join(" "));
			Assert.Equal(new[] { 1, 0, 0, 1 }, RecordData.GetUnlockList());
			Assert.True(RecordData.IsCarUnlock(0));
		}
	}
}
