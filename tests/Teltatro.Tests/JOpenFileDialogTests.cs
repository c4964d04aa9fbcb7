/*
 * Checks that FileFilter.GetFilterString builds a WinForms filter string. Each filter becomes
 * "Name(*.ext)|*.ext" and the filters are joined by bars. An "All files" pair is appended for
 * StdFilter.AllFiles and left out for StdFilter.None.
 */
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JOpenFileDialogTests
    {
        [Fact]
        public void FilterStringJoinsTheFiltersAndAllFiles()
        {
            FileFilter[] Filters = { new FileFilter("Text", "txt"), new FileFilter("Images", "png") };

            Assert.Equal("Text(*.txt)|*.txt|Images(*.png)|*.png|All files(*.*)|*.*",
                FileFilter.GetFilterString(Filters, StdFilter.AllFiles));
            Assert.Equal("Text(*.txt)|*.txt|Images(*.png)|*.png", FileFilter.GetFilterString(Filters, StdFilter.None));
        }
    }
}
