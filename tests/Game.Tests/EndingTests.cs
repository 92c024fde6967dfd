using System.Linq;
using Xunit;

// Endings and the album (1:40, 0:49, 0:54, 0:55, 3:7, 2:24): the server's rules the ending screens rest on.
public class EndingTests : GameTest
{
	static revPck_Ending EndingFor(RawClient c, short stamina, short strength, short intelligence)
	{
		lock (Player.server.world)
		{
			c.account.state.arState4[0] = stamina;
			c.account.state.arState4[1] = strength;
			c.account.state.arState4[2] = intelligence;
		}
		c.Send(0x1E, 5);
		return c.Next<revPck_Ending>(0x1E, 5);
	}

	// Of the endings whose abilities she meets the one asking most, else the one she is nearest to (EndingAbility.txt:
	// queen stamina 300 + intelligence 500, knight stamina 500 + strength 500, cook stamina 200 + intelligence 200).
	[Fact]
	public void HerEndingIsChosenFromHerAbilitiesByTheEndingTable()
	{
		using (var c = new RawClient())
		{
			Assert.Equal(2, EndingFor(c, 500, 500, 100).wEndingId);
			revPck_Ending queen = EndingFor(c, 300, 0, 600);
			Assert.Equal(1, queen.wEndingId);
			Assert.Equal(900, queen.nJobScore);
			Assert.Equal(3, EndingFor(c, 100, 0, 100).wEndingId);
		}
	}

	// A month past her seventeenth year makes her eighteen, and her ending begins.
	[Fact]
	public void AtEighteenHerEndingBegins()
	{
		using (var c = new RawClient())
		{
			lock (Player.server.world) { c.account.Age = 17; c.account.months = 11; c.account.monthEnded = true; }
			c.Send(0x1D, 42);
			Assert.Equal(18, c.Next(0x1D, 7).ReadBYTE());
			Assert.NotNull(c.Next(0x1E, 3));
		}
	}

	[Fact]
	public void AnImmediateEndingCostsTenRubies()
	{
		using (var c = new RawClient())
		{
			lock (Player.server.world) c.account.info.dwRuby = 9;
			c.Send(0x1E, 4);
			Assert.Equal(0, c.Next(0x1E, 4).ReadBYTE());
			lock (Player.server.world) c.account.info.dwRuby = 12;
			c.Send(0x1E, 4);
			Assert.Equal(1, c.Next(0x1E, 4).ReadBYTE());
			Assert.NotNull(c.Next(0x1E, 3));
			Assert.Equal(2, c.account.info.dwRuby);
		}
	}

	static void SendName(sendPacket p, string s) { p.InsertBYTE((byte)System.Text.Encoding.UTF8.GetByteCount(s)); p.InsertString(s); }

	// Her ending kept: the album and the job collection show her, her score ranks in her ending's group, she can go.
	[Fact]
	public void AKeptEndingFillsTheAlbumCollectionAndRanking()
	{
		using (var c = new RawClient())
		{
			string me = c.account.id, daughter = c.account.info.childName;
			EndingFor(c, 500, 500, 100);
			c.Send(0x1F, (int)ENDING_TYPE.READ_SINGLE, null, p => { SendName(p, me); SendName(p, daughter); });
			Assert.Equal(2, c.Next<revPck_EndingHighScores>(0x1E, (int)ENDING_TYPE.READ_SINGLE).topRankList.Single().endingIdex);	// chosen, not kept
			c.Send(0x1E, 1);
			c.Next(0x1E, 1);

			c.Send(0x1F, (int)ENDING_TYPE.READ_ALBUM, null, p => SendName(p, me));
			var album = c.Next<revPck_EndingReadAlbum>(0x1E, (int)ENDING_TYPE.READ_ALBUM);
			Assert.Equal(daughter + ":2", string.Join(",", album.albumList.Select(x => x.daughterName + ":" + x.endingId)));
			c.Send(0x20, 0x08, null, p => SendName(p, me));
			Assert.Equal(2, c.Next<revPck_ReadCollection>(0x20, 0x08).listCollection.Single().dwEndingIndex);
			c.Send(0x5E, 0x25, null, p => p.InsertBYTE(2));
			EndingRank mine = c.Next<revPck_EndingRank>(0x5E, 0x25).listEndingRank.Single(r => r.szAccount == me);
			Assert.Equal(c.account.albums[0].score, mine.dwScore);
			c.Send(0x1F, (int)ENDING_TYPE.READ_SINGLE, null, p => { SendName(p, me); SendName(p, daughter); });
			Assert.Equal(500, c.Next<revPck_EndingHighScores>(0x1E, (int)ENDING_TYPE.READ_SINGLE).topRankList.Single().stamina);

			c.Send(0x1F, (int)ENDING_TYPE.CLOSE_SLOT, null, p => SendName(p, daughter));
			c.Next(0x1E, (int)ENDING_TYPE.CLOSE_SLOT);
			Assert.Empty(c.account.albums);
		}
	}

	// The credits roll (from the option menu or an ending): the lines of the credit file scroll by, and close at the end.
	[Fact]
	public void TheCreditsRollTheirLinesAndCloseAtTheEnd()
	{
		ScheduleTests.ToRoom(dataDir);
		UIManager.Inst.LoadCredit(true);
		Assert.True(ScheduleTests.Until(() => UIManager.Inst.ngCredit != null && UIManager.Inst.ngCredit.gameObject.activeSelf, 5f));
		string screen = Player.Show();
		Assert.Contains("Line(Clone) \"프린세스 메이커\"", screen);
		Assert.Contains("함께 해 주셔서 고맙습니다", screen);
		Assert.True(ScheduleTests.Until(() => !UIManager.Inst.ngCredit.gameObject.activeSelf, 60f));
	}
}
