/*
 * Tests the static JSearchPaths table of named folders and JDirectory navigation over it. A name
 * is registered either with a folder as given or with one relative to a folder already registered.
 * Home starts as the startup folder until SetHomeFromDebugRelease moves it. TempFolder clears the
 * table after each test.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JSearchPathsTests : TempFolder
    {
        [Fact]
        public void FolderIsRegisteredAsGivenOrUnderARegisteredFolder()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "data"));
            // The trailing slash is dropped when stored. The relative "data" then resolves under
            // Root, joined with the platform separator.
            Assert.True(JSearchPaths.AddSearchDir("Root", Dir + "/"));
            Assert.Equal(Dir, JSearchPaths.GetDir("Root"));
            Assert.True(JSearchPaths.AddSearchDir("Data", "data"));
            string Data = Dir + Path.DirectorySeparatorChar + "data";
            Assert.Equal(Data, JSearchPaths.GetDir("Data"));
            // A folder found nowhere is refused with false, not an exception.
            Assert.False(JSearchPaths.AddSearchDir("None", "nowhere"));
            Assert.Contains(Data, JSearchPaths.GetDirs().ToArray());

            JSearchPaths.RemoveSearchDir("Data");
            Assert.DoesNotContain(Data, JSearchPaths.GetDirs().ToArray());
            // Asking for a removed name throws a plain Exception.
            Assert.Throws<Exception>(() => JSearchPaths.GetDir("Data"));
        }

        [Fact]
        public void HomeIsTheStartFolderUntilSetFromIt()
        {
            string Start = Application.StartupPath;
            Assert.Equal(Start, JSearchPaths.GetDir("Home"));
            // Before Home moves, GetDirs holds two entries, both the startup folder; only the
            // second changes afterwards.
            Assert.Equal(new ArrayList { Start, Start }, JSearchPaths.GetDirs());

            JSearchPaths.SetHomeFromDebugRelease();
            // Home becomes the startup folder's grandparent.
            string Home = Path.GetDirectoryName(Path.GetDirectoryName(Start));
            Assert.Equal(Home, JSearchPaths.GetDir("Home"));
            Assert.Equal(new ArrayList { Start, Home }, JSearchPaths.GetDirs());
        }

        [Fact]
        public void OutDirectorysLogsEveryFolder()
        {
            JSearchPaths.AddSearchDir("Data", Dir);
            string Log = CaptureLog(JSearchPaths.OutDirectorys);
            // The log opens with a fixed heading, and each folder in it is followed by a newline.
            Assert.StartsWith("JFile-Directorys: ", Log);
            Assert.Contains(Dir + Environment.NewLine, Log);
        }

        [Fact]
        public void FolderIsFoundAndNavigated()
        {
            Directory.CreateDirectory(Path.Combine(Dir, "a", "b"));
            JDirectory D = new JDirectory(Dir);
            // A trailing slash on the subfolder name is accepted.
            D.NavigateToSubdir("a/");
            D.NavigateToSubdir("b");
            Assert.Equal(Path.Combine(Dir, "a", "b"), D.FullDirectoryPath);
            D.NavigateToParent();
            // NavigateToParent yields an absolute path, unlike the relative one built up so far.
            Assert.Equal(Path.GetFullPath(Path.Combine(Dir, "a")), D.FullDirectoryPath);
            Assert.Throws<Exception>(() => D.NavigateToSubdir("missing"));

            JSearchPaths.AddSearchDir("Root", Dir);
            // A relative name resolves under the registered folders, while an absolute path is
            // kept as given.
            Assert.Equal(Path.Combine(Dir, "a"), new JDirectory("a").FullDirectoryPath);
            Assert.Throws<Exception>(() => new JDirectory("missing"));
            Assert.Equal(Path.GetFullPath(Dir), new JDirectory(Path.GetFullPath(Dir)).FullDirectoryPath);
        }
    }
}
