/*
 * Checks the rooms part's config tables and the wheel's data rules without the engine loop. Table
 * builds a table in the binary layout the models read, and each model is filled by assigning those
 * bytes to its streamReader; the asserts then show how rows become lookups. The CasinoData tests
 * work on a fresh object, adding spins and extra items directly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Rules of the rooms part's tables and data: the song table, the reward table, the wheel's
    /// prize table and the wheel's spin list.
    /// </summary>
    [Collection("Engine")]
    public class RoomsTests
    {
        /// <summary>
        /// A config table as ConfigTableDataMgr hands it to a model: row count, column count, a
        /// type byte a column (0 string, 5 int, 7 float), then the rows.
        /// </summary>
        static byte[] Table(params object[][] rows)
        {
            List<byte> bytes = new List<byte>();
            // Row count, column count and every int are written with BitConverter, in the
            // machine's byte order.
            bytes.AddRange(BitConverter.GetBytes(rows.Length));
            // Column count and column types come from the first row only, so every row must have
            // the first row's length and types.
            bytes.AddRange(BitConverter.GetBytes(rows[0].Length));
            foreach (object column in rows[0])
            {
                // A Song row, for example, gives the types 5 0 0 7 7 7 5 5 0 0 5 5.
                bytes.Add((byte)(column is string ? 0 : column is float ? 7 : 5));
            }
            foreach (object[] row in rows)
            {
                foreach (object value in row)
                {
                    if (value is string)
                    {
                        // A string is its UTF-8 byte length as an int, then the bytes.
                        byte[] text = Encoding.UTF8.GetBytes((string)value);
                        bytes.AddRange(BitConverter.GetBytes(text.Length));
                        bytes.AddRange(text);
                    }
                    else if (value is float)
                    {
                        bytes.AddRange(BitConverter.GetBytes((float)value));
                    }
                    else
                    {
                        // Any value that is neither string nor float must be a boxed int, since
                        // unboxing with (int) fails for any other type.
                        bytes.AddRange(BitConverter.GetBytes((int)value));
                    }
                }
            }
            return bytes.ToArray();
        }

        static object[] Song(int id, string title, int isBgm)
        {
            return new object[] { id, title, "singer", 120f, 1.5f, 90f, 300, 3, "cd" + id, "new", 1, isBgm };
        }

        [Fact]
        public void SongTableGivesBackgroundMusicInIdOrderAndFindsSongsByTitle()
        {
            byte[] bytes = Table(Song(20, "Twenty", 1), Song(7, "Seven", 0), Song(5, "Five", 1));
            ConfigFileDecoder.decode(bytes);
            MusicInfoManager songs = new MusicInfoManager();
            songs.streamReader = bytes;

            // The table lists 20, 7, 5; only 20 and 5 are flagged as background music, and they
            // come back ordered by id: 5, 20.
            Assert.Equal(new[] { 5, 20 }, songs.GetBgmInfos().Keys.ToArray());
            // The background song is the lowest id, 5.
            Assert.Equal(5, songs.BgmSongID());
            Assert.Equal(7, songs.GetSongIdByName("Seven"));
            // An unknown title gives -1, and an unknown id gives an empty title.
            Assert.Equal(-1, songs.GetSongIdByName("Eight"));
            Assert.Equal(string.Empty, songs.GetSongTitleByID(8));
        }

        [Fact]
        public void SongTableWithoutBackgroundMusicHasNoBackgroundSong()
        {
            MusicInfoManager songs = new MusicInfoManager();
            songs.streamReader = Table(Song(7, "Seven", 0));

            Assert.Empty(songs.GetBgmInfos());
            // With no flagged row the background song id is -1.
            Assert.Equal(-1, songs.BgmSongID());
        }

        [Fact]
        public void RewardKeyGivesTheItemsOfTheGenderAndSkipsRowsWithoutAnItem()
        {
            RewardSimpleCSVModel rewards = new RewardSimpleCSVModel();
            rewards.streamReader = Table(
                new object[] { 1, 9, 2, 3, "1001", "2001" },
                new object[] { 2, 9, 4, 5, "1002", "" },
                new object[] { 3, 8, 1, 1, "1003", "2003" });

            // Key 9 matches rows 1 and 2; key 8 is row 3 only.
            List<RewardSimpleCSVModel.RewardNode> male = rewards.GetItemCodeByID(9, Gender.Male);
            List<RewardSimpleCSVModel.RewardNode> female = rewards.GetItemCodeByID(9, Gender.Female);

            // Male items come from the fifth column, counts from the third: 1001 x2 and 1002 x4.
            Assert.Equal(new[] { 1001, 1002 }, male.Select(r => r.itemCode).ToArray());
            Assert.Equal(new[] { 2, 4 }, male.Select(r => r.itemCount).ToArray());
            // Row 2's female item is empty, so it is skipped and only 2001 x3, from the fourth
            // column, is left.
            Assert.Equal(2001, Assert.Single(female).itemCode);
            Assert.Equal(3, female[0].itemCount);
            Assert.True(rewards.ContainsRewardKey(8));
            Assert.False(rewards.ContainsRewardKey(7));
        }

        [Fact]
        public void WheelPrizesOfTheGoldWheelFollowThoseOfTheNormalWheel()
        {
            StateCasinoBonusCSVModel bonus = new StateCasinoBonusCSVModel();
            // id, item, number, rank, product, product days: two grids, normal wheel then gold.
            bonus.streamReader = Table(
                new object[] { 1, 500, 1, 1, -1, -1 },
                new object[] { 2, 501, 1, 2, -1, -1 },
                new object[] { 3, 500, 2, 3, -1, -1 },
                new object[] { 4, 601, 2, 4, -1, -1 });

            // Roll index 1 of the normal wheel is row 2, rank 2; the same index on the gold wheel
            // skips the two normal grids and lands on row 4, rank 4.
            Assert.Equal(2, bonus.getRankFromRollIndex(1, CasinoData.TurnTableType.Normal));
            Assert.Equal(4, bonus.getRankFromRollIndex(1, CasinoData.TurnTableType.Gold));
            // Index 0 has item 500 on both wheels, index 1 has 501 against 601, so only 1 is
            // listed as different.
            Assert.Equal(new[] { 1 }, bonus.itemDiffrentBetween.ToArray());
        }

        static CasinoData.TrunTableInfo Turn(int spends)
        {
            CasinoData.TrunTableInfo info = new CasinoData.TrunTableInfo();
            info.spendsTimes = spends;
            return info;
        }

        [Fact]
        public void AfterTheWinDialogsTheLastSpinIsTheWheelsState()
        {
            CasinoData data = new CasinoData();
            data.turnInfoList.Add(Turn(0));
            // With one entry, removing one spin keeps that entry.
            data.RemoveOneTableInfo();
            Assert.Equal(0, Assert.Single(data.turnInfoList).spendsTimes);

            data.turnInfoList.Add(Turn(1));
            // With two entries the older goes and the latest spin, 1, stays.
            data.RemoveOneTableInfo();
            Assert.Equal(1, Assert.Single(data.turnInfoList).spendsTimes);

            // Spins 2 to 11 are added, so the list holds eleven entries before the ten-spin
            // removal.
            for (int i = 2; i <= 11; i++)
            {
                data.turnInfoList.Add(Turn(i));
            }
            data.AddExtraItem(700, 1);
            data.RemoveTenTableInfo();
            // The ten older entries go and spin 11 is left; the extra items are emptied too.
            Assert.Equal(11, Assert.Single(data.turnInfoList).spendsTimes);
            Assert.Empty(data.extraItemNodeDictionary);
        }

        [Fact]
        public void ExtraItemsOfATenSpinAreSummedByItem()
        {
            CasinoData data = new CasinoData();
            data.AddExtraItem(700, 1);
            data.AddExtraItem(701, 2);
            data.AddExtraItem(700, 3);
            // Item 0 is not added, so only items 700 and 701 are counted.
            data.AddExtraItem(0, 5);

            Assert.Equal(2, data.extraItemNodeDictionary.Count);
            // Item 700 sums 1 + 3 = 4.
            Assert.Equal(4, data.extraItemNodeDictionary[700].itemCount);
        }
    }
}
