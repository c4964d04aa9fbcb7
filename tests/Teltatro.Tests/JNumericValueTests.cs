using System.Collections.Generic;
using System.Windows.Forms;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JNumericValueTests
    {
        private static List<T> Find<T>(Control Parent) where T : Control
        {
            List<T> Found = new List<T>();
            foreach (Control C in Parent.Controls)
            {
                if (C is T)
                    Found.Add((T)C);
                Found.AddRange(Find<T>(C));
            }
            return Found;
        }

        [Fact]
        public void ButtonIconsAreShownWhenAsked()
        {
            JNumericValue N = new JNumericValue();
            N.Digits = 2;
            N.Decimals = 1;
            N.ShowButtonIcons = true;

            List<Button> Buttons = Find<Button>(N);
            Assert.Equal(6, Buttons.Count);
            foreach (Button B in Buttons)
                Assert.Equal(new System.Drawing.Size(9, 8), B.BackgroundImage.Size);
        }
    }
}
