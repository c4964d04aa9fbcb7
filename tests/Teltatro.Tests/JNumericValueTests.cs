/*
 * Checks JNumericValue by walking its child controls recursively. The digit labels, tagged with a
 * double, and the point label are joined into the shown text. Buttons are clicked by their
 * position in the order Find returns them. The tests cover changing the value with the buttons,
 * digit-by-digit display, rebuilding after a property change, sizing by digits and caption
 * position, and button icons.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Teltatro;
using Xunit;

namespace Teltatro.Tests
{
    public class JNumericValueTests
    {
        /// <summary>
        /// Depth-first with each parent before its children, so the order follows each Controls
        /// collection; the button indexes below depend on it.
        /// </summary>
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

        // The digits and the decimal point as they stand in the control.
        private static string Shown(JNumericValue N)
        {
            string S = "";
            foreach (Label L in Find<Label>(N))
                if (L.Tag is double || L.Text == ".")
                    S += L.Text;
            return S;
        }

        private static JNumericValue Make()
        {
            JNumericValue N = new JNumericValue();
            N.Digits = 4;
            N.Decimals = 2;
            return N;
        }

        [Fact]
        public void ButtonsAddTheirPlaceValueAndReportIt()
        {
            JNumericValue N = Make();
            N.Value = 0.7;
            List<double> Reported = new List<double>();
            N.ValueChanged += (Sender, NewValue) => Reported.Add(NewValue);

            List<Button> Buttons = Find<Button>(N);
            Buttons[Buttons.Count - 2].PerformClick();   // up on 0.01
            Buttons[3].PerformClick();                   // down on 100

            // Each click adds or subtracts its place value: 0.7 + 0.01 = 0.71, then 0.71 - 100 =
            // -99.29. ValueChanged fires once per click with the new value.
            Assert.Equal(new List<double> { 0.71, -99.29 }, Reported);
            Assert.Equal(-99.29, N.Value);
        }

        [Fact]
        public void ValueIsShownDigitByDigit()
        {
            JNumericValue N = Make();
            N.Value = 0.7;
            Assert.Equal("0000.70", Shown(N));
            N.Value = 0.21;
            Assert.Equal("0000.21", Shown(N));
            N.Value = 123.45;
            Assert.Equal("0123.45", Shown(N));
            N.Value = -0.05;
            Assert.Equal("0000.0-5", Shown(N));
        }

        [Fact]
        public void RebuildShowsTheCurrentValue()
        {
            JNumericValue N = Make();
            N.Value = 12.5;
            // Changing Decimals rebuilds the labels and keeps the value, so 12.5 with one decimal
            // shows as 0012.5; changing Text does the same.
            N.Decimals = 1;
            Assert.Equal("0012.5", Shown(N));
            N.Text = "Speed";
            Assert.Equal("0012.5", Shown(N));
        }

        [Fact]
        public void LayoutFollowsDigitsAndCaption()
        {
            JNumericValue N = Make();
            // With no caption, 4 digits of 9 pixels, 2 pixels for the point and 2 decimals of 9
            // pixels give a width of 56 and a height of 26.
            Assert.Equal(new System.Drawing.Size(4 * 9 + 2 + 2 * 9, 26), N.Size);

            N.Text = "Speed";
            // A caption on the left or right adds only width, while one above or below adds only
            // height and keeps the width at 56.
            N.LabelPos = LabelPosition.Left;
            Assert.Equal(26, N.Height);
            Assert.True(N.Width > 56);

            N.LabelPos = LabelPosition.Down;
            Assert.Equal(56, N.Width);
            Assert.True(N.Height > 26);

            // A caption wider than the digits sits beside them, not over them.
            N.Text = "A caption wider than the digits";
            N.LabelPos = LabelPosition.Right;
            Label Caption = Find<Label>(N).Find(L => L.Text == N.Text);
            Assert.True(Caption.Width > 56);
            // The caption's full width is added to the 56 of the digits.
            Assert.Equal(56 + Caption.Width, N.Width);
        }

        [Fact]
        public void ButtonIconsAreShownWhenAsked()
        {
            JNumericValue N = Make();
            N.ShowButtonIcons = true;

            List<Button> Buttons = Find<Button>(N);
            // 12 buttons: an up and a down for each of the 4 digits and 2 decimals, and each one
            // gets a 9 by 8 image.
            Assert.Equal(12, Buttons.Count);
            foreach (Button B in Buttons)
                Assert.Equal(new System.Drawing.Size(9, 8), B.BackgroundImage.Size);
        }
    }
}
