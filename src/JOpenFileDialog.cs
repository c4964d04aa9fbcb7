/*
 * Shows a WinForms open-file dialog and keeps the chosen path in FileName. The dialog's filter
 * list is built from FileFilter pairs of description and extension, optionally followed by an
 * all-files entry.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Teltatro
{
    public class JOpenFileDialog
    {
        public string FileName = "";

        /// <summary>
        /// FileName changes only on OK. Every other dialog result comes back as Cancel and leaves
        /// the previous value in place.
        /// </summary>
        public DialogResult ShowDialog(string InitDirectory, string InitFileName, FileFilter[] Filters, StdFilter StdFilter)
        {
            OpenFileDialog OF = new OpenFileDialog();
            OF.Filter = FileFilter.GetFilterString(Filters, StdFilter);
            OF.FileName = InitFileName;
            OF.InitialDirectory = InitDirectory;
            if (OF.ShowDialog() == DialogResult.OK)
            {
                FileName = OF.FileName;
                return DialogResult.OK;
            }
            else
            {
                return DialogResult.Cancel;
            }
        }
    }

    public class FileFilter
    {
        private string Description = "";
        private string Ending = "";


        public FileFilter(string Description, string Ending)
        {
            this.Description = Description;
            this.Ending = Ending;
        }

        public override string ToString()
        {
            // ("Images", "png") gives "Images(*.png)|*.png", the description|pattern pair the
            // Filter property expects.
            return Description + "(*." + Ending + ")|*." + Ending;
        }


        /// <summary>
        /// Joins the pairs with "|", and AllFiles appends "All files(*.*)|*.*" last. An empty array
        /// with None gives "", so the dialog shows no filter list.
        /// </summary>
        public static string GetFilterString(FileFilter[] Filters, StdFilter StdFilter)
        { 
            List<string> Parts = new List<string>();
            foreach (FileFilter Filter in Filters)
                Parts.Add(Filter.ToString());
            if (StdFilter == StdFilter.AllFiles)
                Parts.Add(new FileFilter("All files", "*").ToString());
            return string.Join("|", Parts);
        }
    }

    public enum StdFilter { None, AllFiles }
}
