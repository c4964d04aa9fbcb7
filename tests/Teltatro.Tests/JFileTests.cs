using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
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
            JFile.WriteFiles2ZipFile(Zip, new List<JFile> { new JFile(A), new JFile(B) }, 6);

            string Out = Path.Combine(Dir, "out");
            JFile.ExtractZipFile(Zip, null, Out);

            Assert.Equal("alpha", File.ReadAllText(Path.Combine(Out, "a.txt")));
            Assert.Equal("beta", File.ReadAllText(Path.Combine(Out, "b.txt")));
        }

        [Fact]
        public void DecompressFileAndUnZipFileWriteTheEntries()
        {
            string A = Write("a.txt", "alpha");
            string Zip = Path.Combine(Dir, "a.zip");
            JFile.WriteFiles2ZipFile(Zip, new List<JFile> { new JFile(A) }, 0);

            JFile.DecompressFile(Zip, Path.Combine(Dir, "out"));
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(Dir, "out", "a.txt")));

            File.Delete(A);
            Assert.True(JFile.UnZipFile(Zip));
            Assert.Equal("alpha", File.ReadAllText(A));
        }

        [Fact]
        public void FileIsFoundAsGivenOrUnderTheSearchPaths()
        {
            string Notes = Write(Path.Combine("sub", "my.notes.txt"), "n");
            JFile Given = new JFile(Notes);
            Assert.Equal(Path.GetFullPath(Notes), Given.FullPath);
            Assert.Equal(Path.GetFullPath(Path.Combine(Dir, "sub")), Given.HomeDirectory);
            Assert.Equal("my.notes", Given.ShortName);
            Assert.Equal(".txt", Given.Extension);
            Assert.Equal("my.notes.txt", Given.ShortNameWithExt);

            Assert.True(JSearchPaths.AddSearchDir("Sub", Path.Combine(Dir, "sub")));
            Assert.Equal(Given.FullPath, new JFile("my.notes.txt").FullPath);
            Assert.Equal(Given.FullPath, new JFile(Path.Combine(Dir, "sub"), "my.notes.txt").FullPath);
            Assert.True(JFile.FileExists("my.notes.txt"));
            Assert.Equal(Notes, JFile.FindFullFileName("my.notes.txt"));
        }

        [Fact]
        public void ShortcutTargetIsReadFromTheLinkFile()
        {
            string Target = Write("target.txt", "x");
            string Link = Path.Combine(Dir, "target.lnk");
            File.WriteAllBytes(Link, MakeLink(Path.GetFullPath(Dir) + Path.DirectorySeparatorChar, "target.txt"));

            Assert.Equal(Path.GetFullPath(Target), JFile.GetShortcutTargetFile(Link));
            Assert.Equal("", JFile.GetShortcutTargetFile(Path.Combine(Dir, "missing.lnk")));
        }

        [Fact]
        public void FileTypesAndImageListing()
        {
            string Png = Path.Combine(Dir, "pic.png");
            using (Bitmap Bmp = new Bitmap(3, 2))
                Bmp.Save(Png, ImageFormat.Png);
            Write("notes.txt", "n");

            Assert.Equal(FileType.Image, JFile.CheckFileType(Png));
            Assert.Equal(FileType.Video, JFile.CheckFileType("film.AVI"));
            Assert.Equal(FileType.Directory, JFile.CheckFileType(Dir));
            Assert.Equal(FileType.Unknown, JFile.CheckFileType(Path.Combine(Dir, "none.xyz")));
            Assert.Equal(new List<string> { Png }, JFile.GetImageNamesFromDirectory(Dir));
            List<Image> Images = JFile.GetImagesFromDirectory(Dir);
            Assert.Equal(3, Assert.Single(Images).Width);
        }

        // A Shell Link file: header with HasLinkTargetIDList and HasLinkInfo, a small ID list,
        // then a LinkInfo whose LocalBasePath and CommonPathSuffix make the target.
        private static byte[] MakeLink(string LocalBasePath, string CommonPathSuffix)
        {
            MemoryStream Body = new MemoryStream();
            BinaryWriter W = new BinaryWriter(Body);
            W.Write(0x4C);
            W.Write(new byte[16]);
            W.Write(0x3);
            W.Write(new byte[76 - 24]);
            W.Write((ushort)4);
            W.Write(0);
            byte[] BasePath = Encoding.Default.GetBytes(LocalBasePath + "\0");
            byte[] Suffix = Encoding.Default.GetBytes(CommonPathSuffix + "\0");
            W.Write(28 + BasePath.Length + Suffix.Length);
            W.Write(28);
            W.Write(1);
            W.Write(0);
            W.Write(28);
            W.Write(0);
            W.Write(28 + BasePath.Length);
            W.Write(BasePath);
            W.Write(Suffix);
            return Body.ToArray();
        }
    }
}
