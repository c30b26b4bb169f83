/*
 * Builds a panel of labels and a link in a one-column table, and opens the manual when the link is
 * clicked. The constructor derives the manual's path once from the data folder. SetWindowParent is
 * optional; when it has been called, the main window is reactivated after every click, whatever
 * its outcome. Errors while opening are logged, not shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// The "Acerca de" panel: the program's name and version, its data folder, and a link that
    /// opens the manual kept in that folder.
    /// </summary>
    public class About : UserControl
    {
        /// <summary>
        /// Null until SetWindowParent is called; the click handler checks it before use.
        /// </summary>
        private WinFormMain _ParentForm = null;
        private string _manual_file_name = "";
        public LinkLabel link_manual;

        public About(string folder, string separator)
        {
            // Trailing separator characters are trimmed before one is added, so "C:\Datos\" and
            // "C:\Datos" with separator "\" both give "C:\Datos\Manual.pdf".
            this._manual_file_name = folder.TrimEnd(separator.ToCharArray()) + separator + "Manual.pdf";

            TableLayoutPanel table = new TableLayoutPanel();
            table.Dock = DockStyle.Fill;
            table.ColumnCount = 1;
            table.Padding = new Padding(20);

            Label name = new Label();
            name.AutoSize = true;
            name.Font = new Font("Lucida Console", 14F, FontStyle.Bold);
            name.Text = "VelsaRex";

            Label version = new Label();
            version.AutoSize = true;
            version.Text = "Versión: " + Program.APP_VERSION;

            Label data = new Label();
            data.AutoSize = true;
            data.Text = "Carpeta de datos: " + folder;

            this.link_manual = new LinkLabel();
            this.link_manual.AutoSize = true;
            this.link_manual.Text = "Manual de usuario (Manual.pdf)";
            this.link_manual.LinkClicked += new LinkLabelLinkClickedEventHandler(this.link_manual_LinkClicked);

            table.Controls.Add(name);
            table.Controls.Add(version);
            table.Controls.Add(data);
            table.Controls.Add(this.link_manual);
            this.Controls.Add(table);
        }

        public void SetWindowParent(WinFormMain parent)
        {
            _ParentForm = parent;
        }

        private void link_manual_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The manual opens in the system's viewer for its type.
            try
            {
                // The existence check lets a missing file produce a message naming the path it
                // looked for. Other failures, such as no program registered for the type, fall to
                // the catch and are only logged.
                if (File.Exists(this._manual_file_name))
                {
                    System.Diagnostics.Process.Start(this._manual_file_name);
                }
                else
                {
                    MessageBox.Show("No se encontró el manual: " + this._manual_file_name, "MIVOLIX - Manual", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Write("About.cs - link_manual_LinkClicked() - Error: " + ex.Message);
            }

            if (_ParentForm != null)
                _ParentForm.ActiveThisForm_AfterOtherActivity();
        }
    }
}
