/*
 * Shows a number as a row of single-digit columns, each with an up button, a digit label and a
 * down button, so it can be changed one place at a time. Create throws away and rebuilds every
 * child control whenever Digits, Decimals, ShowButtonIcons, Text or LabelPos is set. It tags each
 * digit label with its place weight and each button with its label. The Value setter splits a
 * number across the weighted labels, and a click shifts Value by that column's weight. CalcValue
 * then reads the labels back into the stored value, and ValueChanged is raised.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

namespace Teltatro
{
	public class JNumericValue : System.Windows.Forms.UserControl
	{
		private double m_Value = 0;
		/// <summary>
		/// Writing this field directly changes nothing on screen until the next rebuild; the
		/// ShowButtonIcons property rebuilds at once.
		/// </summary>
		public bool _ShowButtonIcons = false;
		/// <summary>
		/// Left at its default, the first member Up, so a caption goes above the digits.
		/// </summary>
		private LabelPosition _LabelPos;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Only the default size and colour are applied here, so no digit columns exist until one
		/// of the rebuilding properties is set.
		/// </summary>
		public JNumericValue()
		{
			InitializeComponent();
		}

		public double Value
		{
			get
			{
				return m_Value;
			}
			set
			{
				m_Value = value;
				// Decimal keeps each place exact, where a double remainder would drop a digit.
				decimal val = (decimal)value;
				// Relies on ControlsList holding the digit labels from largest weight to smallest,
				// the order Create adds them; each label takes the whole count of its weight and
				// passes the remainder on, so 1234.56 with weights 1000, 100, 10, 1, 0.1, 0.01
				// shows 1, 2, 3, 4, 5, 6.
				foreach(Control c in ControlsList)
				{
					if (c is Label)
					{
						Label l = (Label)c;
						// The decimal point and caption labels carry no double Tag, so only digit
						// labels are written.
						if (l.Tag is double)
						{
							decimal v = (decimal)(double)l.Tag;
							int n = (int)(val / v);
							l.Text = n.ToString();
							val -= (n * v);
						}
					}
				}
			}
		}

		private int _Digits = 4;
		public int Digits 
		{ 
			get { return _Digits;} 
			set {
				_Digits = value;
				// Every rebuild shows m_Value again in the new digit labels.
				Create();
			}  
		}

		private int _Decimals = 2;
		public int Decimals 
		{ 
			get 
			{ 
				return _Decimals;
			}
			set 
			{
				_Decimals = value;
				Create();
			}  
		}

		/// <summary>
		/// Holds every child control of the current build in creation order, so Create can dispose
		/// them and Value and CalcValue can find the digit labels.
		/// </summary>
		private List<Control> ControlsList = new List<Control>();

		private void Create()
		{
			// Each column is 9 pixels wide, with the up button, label and down button in 8-pixel
			// rows at y 0, 8 and 16 inside a 26-pixel frame.
			int W = 9;
			int Hsmall = 9;
			int H = 8;
			foreach(Control c in ControlsList)
			{
				c.Hide();
				// Old controls are disposed before the list is cleared, so a rebuild leaves no
				// earlier columns or their click handlers behind.
				c.Dispose();
			}
			ControlsList.Clear();

			PictureBox Frame = new PictureBox();
			Frame.BackColor = System.Drawing.Color.Black;
			PictureBox Area = new PictureBox();
			Area.BackColor = System.Drawing.Color.White;
			Frame.Parent = this;
			// Area is a child of Frame, so the (0,0) locations given to Area below are relative to
			// Frame, not to this control.
			Area.Parent  = Frame; 
			ControlsList.Add(Frame);
			ControlsList.Add(Area);

			int x = 0;
			int y = 0;
			double v = 1;
			// Starts v at the weight of the leftmost digit: Digits 4 multiplies three times,
			// giving 1000; with Digits 0, v stays 1 and the first decimal column takes weight 1.
			for (int i=0;i<Digits-1;i++)
			{
				v *= 10.0;
			}

			for (int i=0;i<Digits;i++)
			{
				Button BUp = new Button();
				BUp.Size = new Size(W,H);
				if (ShowButtonIcons)
				{
					BUp.BackgroundImage = Teltatro.Properties.ResourcesB.Up3;
				}
				BUp.BackgroundImageLayout = ImageLayout.Stretch;
				BUp.Text = "";
				BUp.FlatStyle = FlatStyle.Flat;
				BUp.Location = new Point(x,y);
				BUp.Parent = Area;
				ControlsList.Add(BUp);

				Label lb = new Label();
				lb.Text = "0";
				lb.Font = new Font("Microsoft Sans Serif", 6,FontStyle.Regular);
				lb.Size = new Size(Hsmall,H);
				lb.Location = new Point(x, y + H);
				lb.Parent = Area;
				lb.Tag = v;
				ControlsList.Add(lb);

				Button BDn = new Button();
				BDn.Size = new Size(W,H);
				BDn.FlatStyle = FlatStyle.Flat;
				if (ShowButtonIcons)
				{
					BDn.BackgroundImage = Teltatro.Properties.ResourcesB.Dn3;
				}
				BDn.BackgroundImageLayout = ImageLayout.Stretch;
				BDn.Text = "";
				BDn.Location = new Point(x,y+H+H);
				BDn.Parent = Area;
				ControlsList.Add(BDn);

				// Both buttons point at their label, whose Tag supplies the step the click
				// handlers add or subtract.
				BUp.Tag = lb; 
				BDn.Tag = lb;
				BUp.Click += new System.EventHandler(BUp_Click);
				BDn.Click += new System.EventHandler(BDn_Click);

				x += W;
				// After the integer loop v holds 0.1 for the first decimal column, and the decimal
				// loop keeps dividing by 10.
				v = v / 10;
			}
                     
			// The point adds 2 pixels to x, so 4 digits and 2 decimals give a width of 6*9+2 = 56.
			if (Decimals > 0)
			{
				Label lb = new Label();
				lb.Text = ".";
				lb.BackColor = Color.Black;
				lb.Font = new System.Drawing.Font("Microsoft Sans Serif", 16,FontStyle.Bold);
				lb.Size = new Size(2,2);
				lb.Location = new Point(x, y + H + (lb.Font.Height/4));
				lb.Parent = Area;
				ControlsList.Add(lb);
				x +=  2;

				for (int i=0;i<Decimals;i++)
				{
					Button BUp = new Button();
					BUp.Size = new Size(W,H);
					if (ShowButtonIcons)
					{
						BUp.BackgroundImage = Teltatro.Properties.ResourcesB.Up3;
					}
					BUp.BackgroundImageLayout = ImageLayout.Stretch;
					BUp.Text = "";
					BUp.FlatStyle = FlatStyle.Popup;
					BUp.Location = new Point(x,y);
					BUp.Parent = Area;
					ControlsList.Add(BUp);

					Label lbB = new Label();
					lbB.Text = "0";
					lbB.Font = new Font("Microsoft Sans Serif", 6,FontStyle.Regular);
					lbB.Size = new Size(Hsmall,H);
					lbB.Location = new Point(x, y + H);
					lbB.Parent = Area;
					lbB.Tag = v;
					ControlsList.Add(lbB);

					Button BDn = new Button();
					BDn.Size = new Size(W,H);
					if (ShowButtonIcons)
					{
						BDn.BackgroundImage = Teltatro.Properties.ResourcesB.Dn3;
					}
					BDn.BackgroundImageLayout = ImageLayout.Stretch;
					BDn.Text = "";
					BDn.FlatStyle = FlatStyle.Popup;
					BDn.Location = new Point(x,y+H+H);
					BDn.Parent = Area;
					ControlsList.Add(BDn);

					BUp.Tag = lbB; 
					BDn.Tag = lbB;
					BUp.Click += new System.EventHandler(BUp_Click);
					BDn.Click += new System.EventHandler(BDn_Click);

					x += W;
					v = v / 10;
				}
			}

			Label Label = new Label();
            if (Text != "")
            {
                Label.Text = Text;
                Graphics g = CreateGraphics();
                try
                {
                    // Measure the size of Text using the Label's Font
                    SizeF s = g.MeasureString(Label.Text, Label.Font, 495);
                    // MeasureString wraps at 495 pixels, so a long caption grows taller rather
                    // than wider than that.
                    Label.Height = (int)Math.Ceiling(s.Height) + 1;
                    Label.Width = (int)Math.Ceiling(s.Width) + 1;
                }
                finally
                {
                    g.Dispose();
                }

                ControlsList.Add(Label);

                // In every layout the digits keep the 26-pixel height; Up and Down add the
                // caption's height, Left and Right its width.
                switch (LabelPos)
                {
                    case LabelPosition.Up:
                        this.Size = new Size(x, 26 + Label.Height);
                        Label.Location = new Point(-2, 0);
                        Area.Size = new Size(x, 26);
                        Frame.Size = new Size(x, 26);
                        Area.Location = new Point(0, 0);
                        Frame.Location = new Point(0, Label.Height);
                        break;
                    case LabelPosition.Down:
                        this.Size = new Size(x, 26 + Label.Height);
                        Area.Size = new Size(x, 26);
                        Frame.Size = new Size(x, 26);
                        Frame.Location = new Point(0, 0);
                        Area.Location = new Point(0, 0);
                        Label.Location = new Point(-2, Frame.Height);
                        break;
                    case LabelPosition.Left:
                        this.Size = new Size(x + Label.Width, 26);
                        Area.Size = new Size(x, 26);
                        Frame.Size = new Size(x, 26);
                        Area.Location = new Point(0, 0);
                        Label.Location = new Point(0, 0);
                        Frame.Location = new Point(Label.Width, 0);
                        break;
                    case LabelPosition.Right:
                        this.Size = new Size(x + Label.Width, 26);
                        Area.Size = new Size(x, 26);
                        Frame.Size = new Size(x, 26);
                        Area.Location = new Point(0, 0);
                        Frame.Location = new Point(0, 0);
                        Label.Location = new Point(Frame.Width, 0);
                        break;
                }
                Label.Parent = this;
                Label.Show();
                // A caption wider than the digits widens the control so it is not cut off.
                if (Label.Width > this.Width) this.Size = new Size(Label.Width, this.Size.Height);
            }
            else
            {
                this.Size = new Size(x, 26);
                Area.Size = new Size(x, 26);
                Frame.Size = new Size(x, 26);
                Frame.Location = new Point(0, 0);
                Area.Location = new Point(0, 0);
            }
			// Runs last, once every new digit label is in ControlsList with its weight.
			Value = m_Value;
		}

		private void BUp_Click(object sender, System.EventArgs e)
		{
			Button B = (Button)sender;
			Label Label = (Label)B.Tag;
			double v = (double)Label.Tag;
			// Adding the weight and re-splitting carries between columns: with 1239 in four
			// digits, up on the ones column gives 1240.
			this.Value = this.Value + v;
			// CalcValue rebuilds the number from the label texts and stores it in m_Value, so
			// listeners get what the columns show.
			OnValueChanged(this,CalcValue());
		}

		private void BDn_Click(object sender, System.EventArgs e)
		{
			Button B = (Button)sender;
			Label Label = (Label)B.Tag;
			double v = (double)Label.Tag;
			this.Value = this.Value - v;
			OnValueChanged(this,CalcValue());
		}

		private double CalcValue()
		{
			// Sums weight times shown digit over the digit labels; int.Parse gets integer text
			// here because only Create and the Value setter write these labels, as "0" or an int.
			decimal val = 0;
			foreach(Control c in ControlsList)
			{
				if (c is Label)
				{
					Label l = (Label)c;
					if (l.Tag is double)
					{
						decimal v = (decimal)(double)l.Tag;
						string s = l.Text;
						int n = int.Parse(s);
						val += (v * n);
					}
				}
			}
			m_Value = (double)val;
			return m_Value;
		}

		public bool ShowButtonIcons
		{
			get
			{
				return _ShowButtonIcons;
			}
			set
			{
				_ShowButtonIcons = value;
				Create();
			}
		}

		private string _Text = "";
		public string Text
		{
			get
			{
				return(_Text);
			}
			set
			{
				// An empty string means no caption; any other text is measured and placed by
				// LabelPos in Create.
				_Text = value;
				Create();
			}
		}

		public LabelPosition LabelPos
		{
			get
			{
				return _LabelPos;
			}
			set
			{
				_LabelPos = value;
				Create();
			}
		}

		public delegate void ValueChangedEventHandler(object sender, double NewValue);
		public event ValueChangedEventHandler ValueChanged;
		/// <summary>
		/// Within this class it is raised only after a button click; assigning Value does not raise
		/// it.
		/// </summary>
		protected void OnValueChanged(object sender, double NewValue)
		{
			if (ValueChanged!=null) ValueChanged(sender,NewValue);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.Color.Silver;
			this.Name = "JNumericValue";
			this.Size = new System.Drawing.Size(83, 58);
			this.ResumeLayout(false);
		}
	}

	/// <summary>
	/// Chooses which side of the digit frame Create puts the caption on; it has no effect while
	/// Text is empty.
	/// </summary>
	public enum LabelPosition { Up, Down, Left, Right }
}
