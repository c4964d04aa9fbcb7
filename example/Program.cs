/*
 * Runs a small WinForms demo. Search paths are set up first: Home is moved, and a folder named by
 * the first argument is registered as "Data". The registered folders are logged before the form is
 * built. The form holds a numeric spinner and a button that opens the file dialog at the Home
 * folder. Both controls report their results through J.LOG.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Teltatro;

namespace Example
{
    /// <summary>
    /// Sets up the search paths, then shows a digit spinner and a button that opens the file dialog.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main(string[] Args)
        {
            JSearchPaths.SetHomeFromDebugRelease();
            // AddSearchDir returns false when it can't find the folder; the program only logs this
            // and carries on without a Data folder.
            if (Args.Length > 0 && !JSearchPaths.AddSearchDir("Data", Args[0]))
                J.LOG("Folder " + Args[0] + " not found");
            // Runs after both registrations, so the log shows the final Home and any Data folder.
            JSearchPaths.OutDirectorys();

            JNumericValue Spinner = new JNumericValue();
            Spinner.Digits = 3;
            Spinner.Decimals = 2;
            Spinner.Text = "Value";
            Spinner.LabelPos = LabelPosition.Up;
            Spinner.ShowButtonIcons = true;
            Spinner.Location = new Point(10, 10);
            // ValueChanged passes the new value after each change made with the buttons.
            Spinner.ValueChanged += (Sender, NewValue) => J.LOG("Value: " + NewValue);

            Button Open = new Button();
            Open.Text = "Open file...";
            Open.Location = new Point(10, 70);
            Open.AutoSize = true;
            Open.Click += (Sender, E) =>
            {
                JOpenFileDialog Dialog = new JOpenFileDialog();
                FileFilter[] Filters = { new FileFilter("Text files", "txt"), new FileFilter("Zip archives", "zip") };
                // Home is read when the button is clicked, so it is the folder set by
                // SetHomeFromDebugRelease. StdFilter.AllFiles adds an "All files(*.*)" choice
                // after the two filters.
                if (Dialog.ShowDialog(JSearchPaths.GetDir("Home"), "", Filters, StdFilter.AllFiles) == DialogResult.OK)
                    J.LOG("Chosen: " + Dialog.FileName);
                else
                    J.LOG("Cancelled");
            };

            Form Main = new Form();
            Main.Text = "Teltatro";
            Main.Controls.Add(Spinner);
            Main.Controls.Add(Open);
            // Application.Run blocks until the form is closed; the STAThread attribute on Main is
            // needed for the WinForms dialogs.
            Application.Run(Main);
        }
    }
}
