using System.Drawing;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// A small window that shows a long text (a file's error history or its transaction) in a
    /// read-only box with scroll bars.
    /// </summary>
    public class DownloadedFullToolTip : Form
    {
        private TextBox text_box;

        public DownloadedFullToolTip(string title, string text)
        {
            this.text_box = new TextBox();
            this.text_box.Multiline = true;
            this.text_box.ReadOnly = true;
            this.text_box.ScrollBars = ScrollBars.Both;
            this.text_box.WordWrap = false;
            this.text_box.Dock = DockStyle.Fill;
            this.text_box.Font = new Font("Lucida Console", 8.25F);
            this.text_box.Text = (text == null) ? "" : text.Replace("\r\n", "\n").Replace("\n", "\r\n");

            this.Text = title;
            this.ClientSize = new Size(600, 200);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Controls.Add(this.text_box);
        }

        public void scroll_to_end()
        {
            this.text_box.SelectionStart = this.text_box.Text.Length;
            this.text_box.SelectionLength = 0;
            this.text_box.ScrollToCaret();
        }
    }
}
