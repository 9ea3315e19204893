/*
 * Exercises File2 on real files inside a fresh temporary folder per test, covering deleting by
 * extension, byte writes and reads, file name parts, temporary folders, attributes, the trash,
 * name cleaning and directory copies, and checks results on disk or in return values.
 */
using System;
using System.Globalization;
using System.IO;
using EvsaZa.Common.Types;
using Xunit;

namespace EvsaZa.Tests
{
    /// <summary>
    /// xUnit constructs this class anew for every test and disposes it afterwards, which is what
    /// ties the folder to one test.
    /// </summary>
    public class File2Tests : IDisposable
    {
        // Each test gets a folder of its own, removed after it.
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "EvsaZa.Tests." + Guid.NewGuid().ToString("N"));

        public File2Tests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            if (Directory.Exists(_folder))
                Directory.Delete(_folder, true);
        }

        /// <summary>
        /// Creates any missing parent folders first, so relative paths like sub/c.txt work, then
        /// returns the full path for later asserts.
        /// </summary>
        private string Write(string relativePath, string text)
        {
            string path = Path.Combine(_folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void DeleteWithExtensionsDeletesMatchingFiles()
        {
            string a = Write("a.txt", "a"), b = Write("b.log", "b"), c = Write(Path.Combine("sub", "c.txt"), "c");

            // With false, only the top-level a.txt goes, and sub/c.txt stays until the call with
            // true. The returned collection is expected to be empty.
            Assert.Empty(File2.DeleteWithExtensions(_folder, false, true, "txt"));
            Assert.False(File.Exists(a));
            Assert.True(File.Exists(b));
            Assert.True(File.Exists(c));

            File2.DeleteWithExtensions(_folder, true, true, "txt");
            Assert.False(File.Exists(c));
            Assert.True(File.Exists(b));

            // The pattern * matches any extension, so b.log is now removed as well.
            File2.DeleteWithExtensions(_folder, true, true, "*");
            Assert.False(File.Exists(b));
        }

        [Fact]
        public void WriteBytesToFileReplacesAndGetBytesFromFileReadsRange()
        {
            string file = Path.Combine(_folder, "data.bin");
            File2.WriteBytesToFile(file, new byte[] { 9, 9, 9, 9, 9, 9, 9 });
            // The shorter second write must replace the whole file: if it only overwrote the
            // start, two trailing 9 bytes would remain and the next assert would fail.
            File2.WriteBytesToFile(file, new byte[] { 1, 2, 3, 4, 5 });

            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, File.ReadAllBytes(file));
            Assert.Equal(new byte[] { 2, 3, 4 }, File2.GetBytesFromFile(file, 1, 3));
            // Offset 3 with count 100 on a 5-byte file yields the last two bytes, so a count past
            // the end is cut short rather than failing.
            Assert.Equal(new byte[] { 4, 5 }, File2.GetBytesFromFile(file, 3, 100));
        }

        [Fact]
        public void FileNameParts()
        {
            Assert.Equal("gz", File2.GetExtensionFromFilename("archive.tar.gz"));
            Assert.Equal("", File2.GetExtensionFromFilename("README"));
            Assert.Equal("archive.tar", File2.GetNameFromFilename("archive.tar.gz"));
            Assert.Equal("report.csv", File2.ChangeExtensionOfFilename("report.txt", "csv"));
            Assert.Equal("report.csv", File2.ChangeExtensionOfFilename("report", "csv"));
            Assert.Equal("report", File2.ChangeExtensionOfFilename("report.txt", null));
            // A trailing dot with an empty new extension is dropped, and a name that is only an
            // extension leaves nothing.
            Assert.Equal("report", File2.ChangeExtensionOfFilename("report.", ""));
            Assert.Equal("", File2.ChangeExtensionOfFilename(".txt", null));
            Assert.Equal("", File2.ChangeExtensionOfFilename("", null));
        }

        [Fact]
        public void SetAndRemoveTemporaryFolder()
        {
            // The folder name keeps only milliseconds, so the parsed stamp may fall up to a
            // millisecond before the true time; moving before back by one millisecond keeps
            // InRange valid.
            DateTime before = DateTime.Now.AddMilliseconds(-1);
            // True makes a time-named folder inside _folder/work.
            string unique = File2.SetTemporaryFolder(_folder, "work", true);
            DateTime after = DateTime.Now;

            Assert.True(Directory.Exists(unique));
            Assert.Equal(Path.Combine(_folder, "work"), Path.GetDirectoryName(unique));
            DateTime stamp = DateTime.ParseExact(Path.GetFileName(unique), "yyyyMMdd.HHmmss.fff", CultureInfo.InvariantCulture);
            Assert.InRange(stamp, before, after);

            // The second call returns the existing folder as it was named, not normalized.
            string shared = Path.Combine(_folder, "shared");
            Assert.Equal(shared, File2.SetTemporaryFolder(_folder, "shared", false));
            Assert.Equal(shared, new DirectoryInfo(File2.SetTemporaryFolder(_folder, "shared", false)).FullName);

            Write(Path.Combine("work", "inner", "file.txt"), "x");
            File2.RemoveTemporaryFolder(_folder, "work");
            Assert.False(Directory.Exists(Path.Combine(_folder, "work")));
            Assert.Throws<DirectoryNotFoundException>(() => File2.RemoveTemporaryFolder(_folder, "work"));
        }

        [Fact]
        public void AddAndRemoveReadOnlyAttribute()
        {
            string file = Write("a.txt", "a");

            File2.AddAttribute(file, FileAttributes.ReadOnly);
            Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) != 0);

            File2.RemoveAttribute(file, FileAttributes.ReadOnly);
            Assert.True((File.GetAttributes(file) & FileAttributes.ReadOnly) == 0);
        }

        [Fact]
        public void MoveToTrashRemovesFileAndThrowsForMissingFile()
        {
            string file = Write("a.txt", "a");

            Assert.True(File2.MoveToTrash(file, false));
            Assert.False(File.Exists(file));
            // The first call returns true; a second call on the now missing file throws
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => File2.MoveToTrash(file, false));
        }

        [Fact]
        public void GetValidFileNameReplacesInvalidCharacters()
        {
            // With true, spaces are kept and only : and / become underscores; with false, spaces
            // are replaced too.
            Assert.Equal("Q1_ a_b c", File2.GetValidFileName("Q1: a/b c", true));
            Assert.Equal("Q1__a_b_c", File2.GetValidFileName("Q1: a/b c", false));
            Assert.Null(File2.GetValidFileName(null, true));
            Assert.Null(File2.GetValidFileName("", true));
        }

        [Fact]
        public void CopyDirectoryCopiesTreeAndOverwrites()
        {
            string src = Path.Combine(_folder, "src"), dst = Path.Combine(_folder, "dst");
            Write(Path.Combine("src", "a.txt"), "new");
            Write(Path.Combine("src", "sub", "deep", "b.txt"), "b");
            Write(Path.Combine("dst", "a.txt"), "old");
            Write(Path.Combine("dst", "only.txt"), "only");

            // Existing a.txt is overwritten with the source text, nested sub/deep folders are
            // created, and only.txt, which exists only in the destination, is left in place.
            File2.CopyDirectory(src, dst);

            Assert.Equal("new", File.ReadAllText(Path.Combine(dst, "a.txt")));
            Assert.Equal("b", File.ReadAllText(Path.Combine(dst, "sub", "deep", "b.txt")));
            Assert.Equal("only", File.ReadAllText(Path.Combine(dst, "only.txt")));
        }
    }
}
