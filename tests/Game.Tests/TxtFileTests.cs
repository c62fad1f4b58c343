/*
 * Checks that the text file helper appends one line per CreateFile call and reads them back in
 * order. It also checks that LoadFile returns null for a missing file and that DeleteFile removes
 * it.
 */
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public class TxtFileTests
    {
        [Fact]
        public void CreateFileAppendsLinesThatLoadFileReadsBack()
        {
            // A fresh name per run keeps leftover files out.
            string path = Path.Combine(Path.GetTempPath(), "txtfile-" + System.Guid.NewGuid() + ".txt");
            Assert.Null(TxtFile.LoadFile(path));
            TxtFile.CreateFile(path, "first");
            TxtFile.CreateFile(path, "second");
            Assert.Equal(new object[] { "first", "second" }, TxtFile.LoadFile(path).ToArray());
            TxtFile.DeleteFile(path);
            Assert.False(File.Exists(path));
        }
    }
}
