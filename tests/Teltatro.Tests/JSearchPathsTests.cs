using System;
using System.IO;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JSearchPathsTests : TempFolder
    {
        [Fact]
        public void OutDirectorysLogsEveryFolder()
        {
            JSearchPaths.AddSearchDir("Data", Dir);
            StringWriter Log = new StringWriter();
            TextWriter Old = Console.Out;
            Console.SetOut(Log);
            try
            {
                JSearchPaths.OutDirectorys();
            }
            finally
            {
                Console.SetOut(Old);
            }
            Assert.StartsWith("JFile-Directorys: ", Log.ToString());
            Assert.Contains(Dir + Environment.NewLine, Log.ToString());
        }
    }
}
