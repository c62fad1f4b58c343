/*
 * Checks that VersionConfigDataField.FileDownloadInfo.Parse reads a JSON array of check-code
 * entries into start and end positions, sums and XOR bytes, and that a single malformed entry
 * makes Parse return false.
 */
using Xunit;

namespace Game.Tests
{
    public class OutsideTests
    {
        [Fact]
        public void VersionConfigCheckCodesAreReadFromJson()
        {
            // The first sum, 4000000000, is above int.MaxValue (2147483647), and 255 is the top of
            // the byte range, so the values only pass the later checks if they are kept as uint
            // and byte.
            MyJSON.JsonData json = MyJSON.JsonMapper.ToObject(
                "[{\"startPos\":0,\"endPos\":1023,\"sum\":4000000000,\"xor\":255}," +
                "{\"startPos\":1024,\"endPos\":1500,\"sum\":17,\"xor\":7}]");
            VersionConfigDataField.FileDownloadInfo info = new VersionConfigDataField.FileDownloadInfo();

            Assert.True(info.Parse(json));
            Assert.Equal(new uint[] { 4000000000, 17 }, info.GetSums());
            Assert.Equal(new byte[] { 255, 7 }, info.GetXOR());
            Assert.Equal(1024, info.Info[1].StartPos);
            Assert.Equal(1500, info.Info[1].EndPos);
        }

        [Fact]
        public void VersionConfigCheckCodesWithABadEntryAreRefused()
        {
            // startPos holds the string "x" where a number is expected, and that alone must make
            // Parse refuse the array.
            MyJSON.JsonData json = MyJSON.JsonMapper.ToObject("[{\"startPos\":\"x\",\"endPos\":1,\"sum\":1,\"xor\":1}]");
            VersionConfigDataField.FileDownloadInfo info = new VersionConfigDataField.FileDownloadInfo();

            Assert.False(info.Parse(json));
        }
    }
}
