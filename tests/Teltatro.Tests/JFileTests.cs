/*
 * Tests JFile against real files in a fresh folder that TempFolder creates and deletes for each
 * test. The areas covered are zip writing and extraction, including passwords, refused compression
 * levels and entries that would land outside the target folder. Further tests cover finding files
 * as given or through the JSearchPaths folders, reading Shell Link targets, and detecting file
 * types and loading images. Text and object round trips, listing, comparing, renaming and path
 * string helpers are tested too. Dir is relative to the current folder, so several asserts compare
 * against Path.GetFullPath.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using ICSharpCode.SharpZipLib.Zip;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JFileTests : TempFolder
    {
        [Fact]
        public void ZipWrittenByTheLibraryExtractsToTheSameFiles()
        {
            string A = Write("a.txt", "alpha");
            string B = Write("b.txt", "beta");
            string Zip = Path.Combine(Dir, "both.zip");
            // The last argument is the compression level. Levels 6 and 0 are accepted in these
            // tests, while 10 is refused below.
            JFile.WriteFiles2ZipFile(Zip, new List<JFile> { new JFile(A), new JFile(B) }, 6);

            string Out = Path.Combine(Dir, "out");
            // A null password reads an unencrypted archive. Entries are written under Out by their
            // entry names, which here are the bare names a.txt and b.txt.
            JFile.ExtractZipFile(Zip, null, Out);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(Out, "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(Out, "b.txt")));
        }

        [Fact]
        public void PasswordZipIsExtractedWithItsPassword()
        {
            // MakeZip encrypts the entry with "pw", so extraction needs the same password to read
            // "content" back.
            string Zip = MakeZip("pw", "secret.txt");
            string Out = Path.Combine(Dir, "out");
            JFile.ExtractZipFile(Zip, "pw", Out);
            Assert.Equal("content", File.ReadAllText(Path.Combine(Out, "secret.txt")));
        }

        [Fact]
        public void ZipRefusesBadCompressionAndEntriesOutsideTheFolder()
        {
            List<JFile> Files = new List<JFile> { new JFile(Write("a.txt", "a")) };
            // Level 10 is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => JFile.WriteFiles2ZipFile(Path.Combine(Dir, "x.zip"), Files, 10));

            // The entry ../evil.txt would resolve from Dir/out to Dir/evil.txt. Both extraction
            // methods must throw IOException instead, and the last assert checks that nothing was
            // written there.
            string Zip = MakeZip(null, "../evil.txt");
            string Out = Path.Combine(Dir, "out");
            Assert.Throws<IOException>(() => JFile.DecompressFile(Zip, Out));
            Assert.Throws<IOException>(() => JFile.ExtractZipFile(Zip, null, Out));
            Assert.False(File.Exists(Path.Combine(Dir, "evil.txt")));
        }

        [Fact]
        public void DecompressFileAndUnZipFileWriteTheEntries()
        {
            string A = Write("a.txt", "alpha");
            string Zip = Path.Combine(Dir, "a.zip");
            // Level 0 stores the entry uncompressed, and extraction must still give back the
            // original text.
            JFile.WriteFiles2ZipFile(Zip, new List<JFile> { new JFile(A) }, 0);

            JFile.DecompressFile(Zip, Path.Combine(Dir, "out"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(Dir, "out", "a.txt")));

            // UnZipFile takes only the archive name and extracts beside the archive, so the
            // deleted a.txt reappears in Dir; true reports success.
            File.Delete(A);
            Assert.True(JFile.UnZipFile(Zip));
            Assert.Equal("alpha", File.ReadAllText(A));
        }

        [Fact]
        public void FolderEntriesAndBareArchiveNamesAreExtractedInPlace()
        {
            // The folder entry d/ comes before d/a.txt. Extraction must cope with it and still
            // write the file inside out/d.
            string Zip = MakeZip(null, "d/", "d/a.txt");
            JFile.DecompressFile(Zip, Path.Combine(Dir, "out"));
            Assert.Equal("content", File.ReadAllText(Path.Combine(Dir, "out", "d", "a.txt")));

            // A bare archive name in the current folder unzips beside it.
            string Bare = Write(Dir + ".txt", "bare");
            // Dir + ".zip" and Dir + ".txt" lie in the current folder, outside Dir, so
            // TempFolder.Dispose won't remove them; the finally block does.
            JFile.WriteFiles2ZipFile(Dir + ".zip", new List<JFile> { new JFile(Bare) }, 0);
            try
            {
                Assert.True(JFile.UnZipFile(Dir + ".zip"));
                Assert.Equal("bare", File.ReadAllText(Dir + ".txt"));
            }
            finally
            {
                File.Delete(Dir + ".zip");
                File.Delete(Dir + ".txt");
            }
        }

        [Fact]
        public void FileIsFoundAsGivenOrUnderTheSearchPaths()
        {
            string Notes = Write(Path.Combine("sub", "my.notes.txt"), "n");
            JFile Given = new JFile(Notes);
            // A path given directly is stored in absolute form, since Dir is relative.
            Assert.Equal(Path.GetFullPath(Notes), Given.FullPath);
            Assert.Equal(Path.GetFullPath(Path.Combine(Dir, "sub")), Given.HomeDirectory);
            // The name has two dots; only the part after the last dot counts as the extension.
            Assert.Equal("my.notes", Given.ShortName);
            Assert.Equal(".txt", Given.Extension);
            Assert.Equal("my.notes.txt", Given.ShortNameWithExt);

            // Once sub is registered, the bare name is found through the search paths. It is also
            // found when the folder is passed as the first constructor argument.
            Assert.True(JSearchPaths.AddSearchDir("Sub", Path.Combine(Dir, "sub")));
            Assert.Equal(Given.FullPath, new JFile("my.notes.txt").FullPath);
            Assert.Equal(Given.FullPath, new JFile(Path.Combine(Dir, "sub"), "my.notes.txt").FullPath);
            Assert.True(JFile.FileExists("my.notes.txt"));
            // FindFullFileName gives the path joined from the relative search folder, not made
            // absolute, so it equals Notes rather than Given.FullPath.
            Assert.Equal(Notes, JFile.FindFullFileName("my.notes.txt"));
        }

        [Fact]
        public void ShortcutTargetIsReadFromTheLinkFile()
        {
            string Target = Write("target.txt", "x");
            string Link = Path.Combine(Dir, "target.lnk");
            // The link's base path is Dir's absolute path with a trailing separator, and its
            // suffix is target.txt. GetShortcutTargetFile must join the two into the target's full
            // path.
            File.WriteAllBytes(Link, MakeLink(Path.GetFullPath(Dir) + Path.DirectorySeparatorChar, "target.txt"));

            Assert.Equal(Path.GetFullPath(Target), JFile.GetShortcutTargetFile(Link));
            // A link file that doesn't exist gives an empty string, not an exception.
            Assert.Equal("", JFile.GetShortcutTargetFile(Path.Combine(Dir, "missing.lnk")));
        }

        [Fact]
        public void FileTypesAndImageListing()
        {
            string Png = Path.Combine(Dir, "pic.png");
            // A real 3 by 2 PNG is saved so that the loading below has something to decode; its
            // width is checked afterwards.
            using (Bitmap Bmp = new Bitmap(3, 2))
                Bmp.Save(Png, ImageFormat.Png);
            Write("notes.txt", "n");

            Assert.Equal(FileType.Image, JFile.CheckFileType(Png));
            // film.AVI doesn't exist, so its type comes from the name alone, and the upper-case
            // extension still counts as video.
            Assert.Equal(FileType.Video, JFile.CheckFileType("film.AVI"));
            Assert.Equal(FileType.Directory, JFile.CheckFileType(Dir));
            Assert.Equal(FileType.Unknown, JFile.CheckFileType(Path.Combine(Dir, "none.xyz")));
            // notes.txt sits in the same folder, so this shows that non-image files are left out
            // of the listing.
            Assert.Equal(new List<string> { Png }, JFile.GetImageNamesFromDirectory(Dir));
            List<Image> Images = JFile.GetImagesFromDirectory(Dir);
            Assert.Equal(3, Assert.Single(Images).Width);

            // Missing starts non-null so the assert proves GetImageFromFile returns null. The
            // failure goes through J.LOG, which CaptureLog collects from the console.
            Image Missing = new Bitmap(1, 1);
            string Log = CaptureLog(() => Missing = JFile.GetImageFromFile(Path.Combine(Dir, "none.png")));
            Assert.Null(Missing);
            Assert.Contains("none.png can not be created or found", Log);
        }

        [Fact]
        public void MissingFileThrowsOrGivesFalse()
        {
            // Constructors throw a plain Exception for a missing file (Assert.Throws matches the
            // exact type). The static lookups instead give false or an empty string, and
            // FileExists gives false for null.
            Assert.Throws<Exception>(() => new JFile(Path.Combine(Dir, "none.txt")));
            Assert.Throws<Exception>(() => new JFile(Dir, "none.txt"));
            Assert.False(JFile.FileExists("none.txt"));
            Assert.False(JFile.FileExists(null));
            Assert.Equal("", JFile.FindFullFileName("none.txt"));
        }

        [Fact]
        public void TextFilesAreWrittenAppendedAndRead()
        {
            string F = Path.Combine(Dir, "t.txt");
            // WriteToTextFile replaces the content and AppendToTextFile adds text without a
            // newline, so the file reads back as one\ntwo. ReadTextFile2 splits that into lines.
            JFile.WriteToTextFile(F, "one\n");
            JFile.AppendToTextFile(F, "two");
            Assert.Equal("one\ntwo", JFile.ReadTextFile(F));
            Assert.Equal(new List<string> { "one", "two" }, JFile.ReadTextFile2(F));
        }

        [Fact]
        public void ObjectIsSavedAndLoaded()
        {
            // Both the numbered slot 1 and the named slot "name" must survive the save.
            // LoadObjectFromFile returns object, so a cast is needed.
            JStrongArray A = new JStrongArray();
            A.Add("first");
            A.Add("name", 5);
            string F = Path.Combine(Dir, "a.bin");
            JFile.SaveObjectToFile(F, A);

            JStrongArray B = (JStrongArray)JFile.LoadObjectFromFile(F);
            Assert.Equal("first", B[1]);
            Assert.Equal(5, B["name"]);
        }

        [Fact]
        public void FilesAndFoldersAreListed()
        {
            // The odd extension .zzq keeps files in other registered folders from matching; d.txt
            // must not match either.
            Write("a.zzq", "a");
            Write(Path.Combine("sub", "b.zzq"), "b");
            Write(Path.Combine("sub", "deeper", "c.zzq"), "c");
            Write("d.txt", "d");
            string Sub = Path.Combine(Dir, "sub");

            // GetFiles looks only in the given folder, not in sub.
            Assert.Equal("a", Assert.Single(JFile.GetFiles(Dir, "*.zzq")).ShortName);
            JSearchPaths.AddSearchDir("Root", Dir);
            JSearchPaths.AddSearchDir("Sub", Sub);
            // Root and Sub are each searched without descending, so deeper/c.zzq is left out. The
            // names are sorted before comparing, so the order of results doesn't matter.
            List<string> Names = JFile.GetFilesOfAllDirs("*.zzq").ConvertAll(F => F.ShortName);
            Names.Sort();
            Assert.Equal(new List<string> { "a", "b" }, Names);

            Assert.Equal(new[] { Sub }, JFile.GetSubDirs(Dir, "*"));
            // With true as the third argument, GetSubDirs also descends and lists deeper after
            // sub.
            Assert.Equal(new[] { Sub, Path.Combine(Sub, "deeper") }, JFile.GetSubDirs(Dir, "*", true));
        }

        [Fact]
        public void FilesAreComparedAndRenamed()
        {
            string A = Write("a.txt", "same");
            string B = Write("b.txt", "same");
            string C = Write("c.txt", "sane");
            string D = Write("d.txt", "same and more");
            // Files match only with the same bytes and length: C differs in one letter and D in
            // length. The last check passes one file under two spellings of its path.
            Assert.True(JFile.CompareFiles(A, B));
            Assert.False(JFile.CompareFiles(A, C));
            Assert.False(JFile.CompareFiles(A, D));
            Assert.True(JFile.CompareFiles(A, "." + Path.DirectorySeparatorChar + A));

            string E = Path.Combine(Dir, "e.txt");
            // RenameFile moves C to E and keeps its content.
            JFile.RenameFile(C, E);
            Assert.False(File.Exists(C));
            Assert.Equal("sane", File.ReadAllText(E));
        }

        [Fact]
        public void PathHelpersSplitNamesAndEndings()
        {
            // Both backslash and slash split the path, and GetRootFromFilename rejoins the parts
            // with the platform separator.
            Assert.Equal("c.txt", JFile.RemoveRootFromFilename(@"a\b/c.txt"));
            Assert.Equal("a" + Path.DirectorySeparatorChar + "b", JFile.GetRootFromFilename(@"a\b/c.txt"));
            // GetFileEnding drops the dot and keeps the case. RemoveFileEnding cuts only at the
            // last dot and leaves a name without a dot unchanged.
            Assert.Equal("txt", JFile.GetFileEnding("My.Notes.TXT"));
            Assert.Equal("My.Notes", JFile.RemoveFileEnding("My.Notes.TXT"));
            Assert.Equal("README", JFile.RemoveFileEnding("README"));
        }

        // Each entry holds "content", except folder entries, whose names end in a slash.
        private string MakeZip(string Password, params string[] EntryNames)
        {
            // Every call writes made.zip, so a second call in one test would replace the first
            // archive.
            string Zip = Path.Combine(Dir, "made.zip");
            using (ZipOutputStream Zo = new ZipOutputStream(File.Create(Zip)))
            {
                // A null password leaves the entries unencrypted.
                Zo.Password = Password;
                foreach (string EntryName in EntryNames)
                {
                    Zo.PutNextEntry(new ZipEntry(EntryName));
                    byte[] Content = Encoding.ASCII.GetBytes(EntryName.EndsWith("/") ? "" : "content");
                    Zo.Write(Content, 0, Content.Length);
                }
            }
            return Zip;
        }

        // A Shell Link file: header with HasLinkTargetIDList and HasLinkInfo, a small ID list,
        // then a LinkInfo whose LocalBasePath and CommonPathSuffix make the target.
        private static byte[] MakeLink(string LocalBasePath, string CommonPathSuffix)
        {
            MemoryStream Body = new MemoryStream();
            BinaryWriter W = new BinaryWriter(Body);
            // Header: the size 0x4C (76) as the first int, then 16 bytes of class ID. LinkFlags
            // sits at offset 20, with HasLinkTargetIDList and HasLinkInfo set (0x3).
            W.Write(0x4C);
            W.Write(new byte[16]);
            W.Write(0x3);
            // Zero padding to the end of the 76-byte header, which is 76 minus the 24 bytes
            // written so far.
            W.Write(new byte[76 - 24]);
            // ID list of size 4 as a ushort, then 4 zero bytes. The reader skips 2 + 4 bytes, so
            // LinkInfo starts at offset 82.
            W.Write((ushort)4);
            W.Write(0);
            byte[] BasePath = Encoding.Default.GetBytes(LocalBasePath + "\0");
            byte[] Suffix = Encoding.Default.GetBytes(CommonPathSuffix + "\0");
            // The LinkInfo fields, in order, are: total size, header size 28, flags 1
            // (VolumeIDAndLocalBasePath), volume offset 0, LocalBasePath offset 28, network offset
            // 0 and CommonPathSuffix offset. All offsets count from the start of LinkInfo,
            // matching the reader's +8, +16 and +24 fields.
            W.Write(28 + BasePath.Length + Suffix.Length);
            W.Write(28);
            W.Write(1);
            W.Write(0);
            W.Write(28);
            W.Write(0);
            W.Write(28 + BasePath.Length);
            // Both strings end in a zero byte, because ReadString scans up to one.
            W.Write(BasePath);
            W.Write(Suffix);
            return Body.ToArray();
        }
    }
}
