/*
 * Checks JString: removing control characters while keeping "\n" (or dropping newlines too), and
 * reversing strings, including an empty one and one of 500,001 characters. Measuring text is
 * checked as well, where more characters must give a wider size.
 */
using System.Drawing;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JStringTests
    {
        [Fact]
        public void StringsLoseControlCharactersReverseAndMeasure()
        {
            Assert.Equal("ab\ncd", JString.RemoveNonPrintableCaracters("a\tb\r\n\a\bc\f\vd"));
            Assert.Equal("abcd", JString.RemoveNonPrintableCaractersAndNewlines("a\tb\r\nc\vd"));
            Assert.Equal("cba", JString.ReverseString("abc"));
            Assert.Equal("", JString.ReverseString(""));
            Assert.Equal(new string('x', 500000) + "a", JString.ReverseString("a" + new string('x', 500000)));

            Font F = new Font(FontFamily.GenericSansSerif, 10);
            Size Short = JString.MeassureString("W", F);
            Size Long = JString.MeassureString("WWWWWWWW", F);
            Assert.True(Long.Width > Short.Width);
            Assert.True(Short.Height > 0);
        }
    }
}
