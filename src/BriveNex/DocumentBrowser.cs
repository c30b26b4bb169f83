/*
 * A window that lists the *.pem reports of three folders taken from its own Model and shows the
 * text of the selected one. Each time the window becomes visible the list is rebuilt, so reports
 * added while it was hidden appear on the next show. Selecting an entry asks the model to decode
 * the file and reads the result from the path it returns. A close by the user only hides the
 * window; Finish sets the flag that lets the next close through.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// Lists the report files (*.pem) of the downloaded, CTD and published folders and shows the
    /// decoded XML of the selected one. Closing the window only hides it; Finish() closes it for good.
    /// </summary>
    public class DocumentBrowser : Form
    {
        /// <summary>
        /// Created in the constructor and used both for the folder paths and to decode the selected
        /// report.
        /// </summary>
        private Model model = null;
        private bool _finish = false;
        public ListView list_files;
        public TextBox text_content;

        public DocumentBrowser()
        {
            this.model = new Model();

            this.list_files = new ListView();
            this.list_files.View = View.Details;
            this.list_files.FullRowSelect = true;
            this.list_files.GridLines = true;
            this.list_files.MultiSelect = false;
            this.list_files.HideSelection = false;
            this.list_files.Dock = DockStyle.Fill;
            this.list_files.Columns.Add("Carpeta", 160);
            this.list_files.Columns.Add("Archivo", 480);
            this.list_files.SelectedIndexChanged += new EventHandler(this.list_files_SelectedIndexChanged);

            this.text_content = new TextBox();
            this.text_content.Multiline = true;
            this.text_content.ReadOnly = true;
            this.text_content.ScrollBars = ScrollBars.Both;
            this.text_content.WordWrap = false;
            this.text_content.Dock = DockStyle.Fill;
            this.text_content.Font = new Font("Lucida Console", 8.25F);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            split.Panel1.Controls.Add(this.list_files);
            split.Panel2.Controls.Add(this.text_content);

            this.Text = "Visualizar Comprobantes";
            this.ClientSize = new Size(900, 600);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Controls.Add(split);
            split.SplitterDistance = 180;
            this.VisibleChanged += new EventHandler(this.DocumentBrowser_VisibleChanged);
            this.FormClosing += new FormClosingEventHandler(this.DocumentBrowser_FormClosing);
        }

        public void Finish()
        {
            this._finish = true;
            this.Close();
        }

        public void UpdateList()
        {
            // Clearing the text as well keeps the old report from showing beside a list that no
            // longer selects it.
            this.list_files.Items.Clear();
            this.text_content.Text = "";
            _add_folder(this.model.FolderDownload);
            _add_folder(this.model.FolderDownloadCTD);
            _add_folder(this.model.FolderPublished);
        }

        /// <summary>
        /// Each folder has its own try, so a missing or unreadable folder is logged and the others
        /// are still listed.
        /// </summary>
        private void _add_folder(string folder)
        {
            try
            {
                foreach (FileInfo f in new DirectoryInfo(folder).GetFiles("*.pem"))
                {
                    ListViewItem lvi = new ListViewItem(new string[] { Path.GetFileName(folder), f.Name });
                    // The full path travels in Tag, since the second column holds only the file
                    // name.
                    lvi.Tag = f.FullName;
                    this.list_files.Items.Add(lvi);
                }
            }
            catch (Exception ex)
            {
                DebugLog.Write("DocumentBrowser.cs - _add_folder() - Folder: " + folder + " - Error: " + ex.Message);
            }
        }

        private void list_files_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event also fires when the selection is cleared, as when moving from one row to
            // another, so an empty selection is ignored and the current text is kept.
            if (this.list_files.SelectedItems.Count == 0)
            {
                return;
            }

            string decoded = "";
            if (this.model.IsValidPEMfile((string)this.list_files.SelectedItems[0].Tag, ref decoded) == false)
            {
                this.text_content.Text = "No se pudo decodificar el archivo.";
                return;
            }
            // decoded comes back as the path of the decoded file. Line ends are normalised in two
            // steps, so "a\nb\r\nc" becomes "a\r\nb\r\nc". Replacing \n directly would turn the
            // existing \r\n into \r\r\n, and the TextBox breaks lines only at \r\n.
            this.text_content.Text = File.ReadAllText(decoded).Replace("\r\n", "\n").Replace("\n", "\r\n");
        }

        private void DocumentBrowser_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.UpdateList();
            }
        }

        private void DocumentBrowser_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into a hide. Closes for other reasons, such as
            // application exit, go through, as does any close after Finish.
            if (!this._finish && e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
