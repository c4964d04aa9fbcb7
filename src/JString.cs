using System;
using System.Drawing;
using System.Windows.Forms;

namespace Teltatro
{
	/// <summary>
	/// Summary description for JString.
	/// </summary>
	public class JString
	{
		public static string RemoveNonPrintableCaracters(string s)
		{//Elimina '\r','\t', caracteres non imprimibles
			string nova="";
			// Concatenation builds a new string per kept character, so cost grows quadratically
			// with length.
			for(int i=0;i<s.Length;i++)
			{
				// Removes carriage return, tab, backspace (8), bell (7), form feed (12) and
				// vertical tab (11); newline is kept here.
				if (	(s[i] != '\r') && (s[i] != '\t') && (s[i] != 8)&&(s[i] != 7)&&(s[i] != 12)&&(s[i] != 11))
				{nova=nova + s[i];}
			}    
			return nova;
		}

		public static string RemoveNonPrintableCaractersAndNewlines(string s)
		{//Elimina '\r','\t', caracteres non imprimibles
			string nova="";
			for(int i=0;i<s.Length;i++)
			{
				if (	(s[i] != '\r') && (s[i] != '\n') && (s[i] != '\t') && (s[i] != 8)&&(s[i] != 7)&&(s[i] != 12)&&(s[i] != 11))
				{nova=nova + s[i];}
			}    
			return nova;
		}

		public static string ReverseString(string text)
		{
			if (string.IsNullOrEmpty(text) || text.Length == 1)
			{return text;}  
			char[] Chars = text.ToCharArray();
			Array.Reverse(Chars);
			return new string(Chars);
		}

		
		public static Size MeassureString(string S,Font F)//O Graphics dun Picture non ten Meassure String, co q creamnos un Label para medir o que necesitemos para o J3DViewer
			{
			// The label needs a parent for AutoSize to give its measured size; the form is never
			// shown.
			Form TmpForm=new Form();

			//NewLabel dinamico
			Label TargetTmpLabel=new Label();
			TargetTmpLabel.Font=F;
			TargetTmpLabel.Text=S;
			TargetTmpLabel.AutoSize=true;
			TargetTmpLabel.Parent=TmpForm;
			TargetTmpLabel.Location=new Point(10,10);
			
			Size Measured = TargetTmpLabel.Size;
			TmpForm.Dispose();
			return Measured;
		}
	}
}
