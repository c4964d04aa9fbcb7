using System;
using System.IO;
using Teltatro;
using Xunit;

// JSearchPaths keeps its folders in one static table, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Teltatro.Tests
{
    /// <summary>
    /// A fresh folder for each test, named relative to the current folder. The search paths are
    /// cleared after each test.
    /// </summary>
    public class TempFolder : IDisposable
    {
        public readonly string Dir = "t" + Path.GetRandomFileName();

        public TempFolder()
        {
            Directory.CreateDirectory(Dir);
        }

        public string Write(string Name, string Text)
        {
            string FileName = Path.Combine(Dir, Name);
            Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllText(FileName, Text);
            return FileName;
        }

        /// <summary>
        /// What the action writes to the console, where J.LOG writes.
        /// </summary>
        public static string CaptureLog(Action Action)
        {
            StringWriter Log = new StringWriter();
            TextWriter Old = Console.Out;
            Console.SetOut(Log);
            try
            {
                Action();
            }
            finally
            {
                Console.SetOut(Old);
            }
            return Log.ToString();
        }

        public void Dispose()
        {
            JSearchPaths.Directories.Clear();
            Directory.Delete(Dir, true);
        }
    }
}
