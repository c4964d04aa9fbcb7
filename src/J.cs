/*
 * Logging helper: LOG writes each message to the console as one line.
 */
using System;

namespace Teltatro
{
    public class J
    {
        public static void LOG(string Text)
        {
            Console.WriteLine(Text);
        }
    }
}
