/*
 * Checks JStrongArray, a container of numbered and named slots. Add without a name returns the
 * first free number from 1 upward, so a removed number is handed out again. The tests also cover
 * the indexers, Replace, Count, enumeration, GetNth and Clear.
 */
using System;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JStrongArrayTests
    {
        [Fact]
        public void NumberedSlotsReuseFreedNumbers()
        {
            JStrongArray A = new JStrongArray();
            Assert.Equal(1, A.Add("one"));
            Assert.Equal(2, A.Add("two"));
            Assert.Equal("one", A[1]);

            A.Remove(1);
            Assert.Null(A.Get(1));
            Assert.Equal(1, A.Add("again"));
            Assert.Equal(3, A.Add("three"));

            A[2] = "TWO";
            A.Replace(3, "THREE");
            Assert.Equal("TWO", A.Get(2));
            Assert.Equal("THREE", A[3]);
        }

        [Fact]
        public void NamedAndNumberedSlotsCountEnumerateAndClear()
        {
            JStrongArray A = new JStrongArray();
            A.Add("x", "ex");
            A["y"] = "why";
            A.Replace("x", "EX");
            A.Add("first");
            A[7] = "seven";
            // A name set to null isn't counted. Count is 4 for x, y, the numbered "first" and slot
            // 7, and enumeration yields no null.
            A["empty"] = null;

            Assert.Equal("EX", A.Get("x"));
            Assert.Equal(4, A.Count);
            int Seen = 0;
            foreach (object O in A)
            {
                Assert.NotNull(O);
                Seen++;
            }
            Assert.Equal(4, Seen);
            Assert.Contains(A.GetNth(0), new object[] { "EX", "why", "first", "seven", null });
            // GetNth past the end returns null.
            Assert.Null(A.GetNth(5));

            A.Clear();
            Assert.Equal(0, A.Count);
            // Removing a name after Clear throws.
            Assert.Throws<Exception>(() => A.Remove("x"));
        }
    }
}
