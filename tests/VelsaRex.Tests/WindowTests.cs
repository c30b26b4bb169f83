/*
 * Presses the main window's buttons and fills the config panel the way a user does, against the
 * simulated printer. The tests check the status text, the downloaded list and the printer's
 * state.txt. Open shows the form and handles its queued messages once before anything is clicked,
 * and Status and State read the outcome. Settings saved through TestEnvironment.Configure reach an
 * open form at download time. For the custom range, they take effect only after the config panel
 * is opened and closed again. The last test starts the program as a separate process in silence
 * mode.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace BriveNex.Tests
{
    /// <summary>
    /// The main window's jobs, run as a user runs them (needs a display: Xvfb in .ci/run).
    /// </summary>
    public class WindowTests
    {
        private static WinFormMain Open()
        {
            WinFormMain form = new WinFormMain();
            form.Show();
            // DoEvents lets the form handle the messages queued by Show before the test continues.
            Application.DoEvents();
            return form;
        }

        private static string Status(WinFormMain form)
        {
            // Find searches child controls at every depth; indexing [0] throws if the text box is
            // missing.
            return form.Controls.Find("error_description_text_box", true)[0].Text;
        }

        private static string State()
        {
            // state.txt holds one line per closing: its number, then a flag that is 0 after
            // download and 1 once confirmed.
            return File.ReadAllText(Path.Combine(TestEnvironment.PrinterMemory, "state.txt"));
        }

        [Fact]
        public void DownloadThenConfirm()
        {
            TestEnvironment.Reset();
            // With custom periods off, Descargar takes the pending period.
            TestEnvironment.Configure(c => { c._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = "false"; c._SETTING_XML_CONFIRM_REPORT = "1"; });
            WinFormMain form = Open();

            form.btn_download.PerformClick();
            Assert.Equal("Descarga sastifactoria.", Status(form));
            Assert.Equal(2, form.list_downloaded.Items.Count);
            // The first row gives closing 1's date, then the day of closing 3, then the month name
            // in the current culture.
            Assert.Equal("2026/11/02 - 09 (" + System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.GetMonthName(11) + ")", form.list_downloaded.Items[0].SubItems[0].Text);
            // The settings ask for the confirmation after the download.
            Assert.Equal("1 1\n2 1\n3 1\n", State());

            form.btn_download.PerformClick();
            Assert.Equal("Usted se encuentra al día (Descargas)", Status(form));

            // Closing 4 is appended and automatic confirmation is turned off. The next download
            // follows that setting without the panel being reopened.
            File.AppendAllText(Path.Combine(TestEnvironment.PrinterMemory, "journal.txt"), "4 2026-11-10 91 120\n");
            TestEnvironment.Configure(c => c._SETTING_XML_CONFIRM_REPORT = "0");
            // The CTD list stays listed after the download.
            ((ComboBox)form.Controls.Find("reports_combo_box", true)[0]).SelectedIndex = 1;
            // Index 1 of reports_combo_box shows the CTD folder, so the third column of each row
            // names an F8010 file.
            form.btn_download.PerformClick();
            // Closing 4 is downloaded but keeps flag 0 until btn_confirm sets it to 1.
            Assert.EndsWith("4 0\n", State());
            Assert.All(form.list_downloaded.Items.Cast<ListViewItem>(), i => Assert.StartsWith("F8010_", i.SubItems[2].Text));
            form.btn_confirm.PerformClick();
            Assert.Equal("Confirmación sastifactoria.", Status(form));
            Assert.EndsWith("4 1\n", State());
            form.Close();
        }

        [Fact]
        public void OnlyReportsOfAnEarlierMonthAreOverdue()
        {
            DateTime earlier = DateTime.Today.AddMonths(-1);
            // The journal starts with a single closing dated a month back. A second closing dated
            // today is appended after the first download.
            TestEnvironment.Reset("EPEPAA0000000001", "1 " + earlier.ToString("yyyy-MM-dd") + " 1 38");
            TestEnvironment.Configure(c => { c._SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = "false"; c._SETTING_XML_CONFIRM_REPORT = "1"; });
            WinFormMain form = Open();
            form.btn_download.PerformClick();
            File.AppendAllText(Path.Combine(TestEnvironment.PrinterMemory, "journal.txt"), "2 " + DateTime.Today.ToString("yyyy-MM-dd") + " 39 50\n");
            form.btn_download.PerformClick();

            ListViewItem[] rows = form.list_downloaded.Items.Cast<ListViewItem>().ToArray();
            // Each of the two downloads adds two rows.
            Assert.Equal(4, rows.Length);
            // Red: a period of the month before, of this year (none in January), after day 5; never one that ends today.
            foreach (ListViewItem row in rows)
            {
                // InvariantCulture keeps the slashes literal instead of using the current
                // culture's date separator, so the prefix matches the row text.
                bool of_earlier_month = row.SubItems[0].Text.StartsWith(earlier.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
                Assert.Equal(of_earlier_month && earlier.Year == DateTime.Today.Year && DateTime.Today.Day > 5, row.ForeColor == Color.Red);
            }
            form.Close();
        }

        [Fact]
        public void CustomPeriodsFollowTheSettings()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c =>
            {
                c._SETTING_XML_RANGE_TYPES_DOWLOAD = "AFIP";
                c._SETTING_XML_WEEK_DOWLOAD = "Segunda Semana: 08 - 14";
                c._SETTING_XML_MONTH_DOWLOAD = "Noviembre";
                c._SETTING_XML_YEAR_DOWLOAD = "2026";
            });
            WinFormMain form = Open();
            Model model = new Model();

            form.btn_download.PerformClick();
            Assert.Equal("Descarga sastifactoria.", Status(form));
            // Of the default closings, only closing 3 falls within days 08 to 14 of the chosen
            // month. The F8011 file is therefore marked 3-3, and its period starts on the 8th.
            Assert.Equal("Desde: 081126", File.ReadAllLines(Directory.GetFiles(model.FolderDownload, "F8011*_3-3_*.pem.txt")[0])[1]);

            TestEnvironment.Configure(c => { c._SETTING_XML_RANGE_TYPES_DOWLOAD = "Cierre Z"; c._SETTING_XML_Z_NUM_FROM_DOWNLOAD = "1"; c._SETTING_XML_Z_NUM_TO_DOWNLOAD = "2"; });
            // Opening and closing the config panel makes the form take up the new Cierre Z range
            // before the next download.
            form.btn_config.PerformClick();
            form.btn_config.PerformClick();
            form.btn_download.PerformClick();
            // Z numbers 1 to 2 produce one F8010 file marked 1-2 and a row labelled with the
            // zero-padded range, not shown in red.
            Assert.Single(Directory.GetFiles(model.FolderDownloadCTD, "F8010*_1-2_*.pem"));
            Assert.Contains(form.list_downloaded.Items.Cast<ListViewItem>(), i => i.SubItems[0].Text == "  ( 0001 z - 0002 z )" && i.ForeColor != Color.Red);

            TestEnvironment.Configure(c => c._SETTING_XML_RANGE_TYPES_DOWLOAD = "Pendiente");
            form.btn_config.PerformClick();
            form.btn_config.PerformClick();
            // The AFIP week has taken closing 3 and the Z range closings 1 and 2, and the pending
            // mode then reports being up to date.
            form.btn_download.PerformClick();
            Assert.Equal("Usted se encuentra al día (Descargas)", Status(form));
            form.Close();
        }

        [Fact]
        public void CommandsRunAgainAfterPresentarIsCancelled()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c => c._SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX = "5");
            // The company is registered with a password other than the one the certificate was
            // exported with.
            TestEnvironment.RegisterCompany(TestEnvironment.MakeCertificate("secreto"), "otra");
            string msg = "";
            // A pending download comes first, so Presentar has reports to send.
            Assert.True(new Model().DescargarPeriodoPendiente(ref msg), msg);
            WinFormMain form = Open();

            // Cancelar is pressed at the first turn of the wait: the failed uploads sleep 5 s between retries.
            Timer cancel = new Timer { Interval = 1 };
            // A Windows Forms timer ticks on the UI thread, so it fires only while Presentar's
            // wait lets messages through. A disabled btn_publish shows that Presentar is running,
            // and the timer stops itself so Cancelar is pressed once.
            cancel.Tick += (s, e) => { if (!form.btn_publish.Enabled) { cancel.Stop(); form.btn_cancel.PerformClick(); } };
            cancel.Start();
            form.btn_publish.PerformClick();
            Assert.Equal("Cancelado", Status(form));

            // After the cancel, the form accepts a new command and the printer answers it.
            form.btn_check_conection.PerformClick();
            Assert.Equal("Impresora conectada", Status(form));
            form.Close();
        }

        [Fact]
        public void ConfigurarAddsChangesAndRemovesACompany()
        {
            TestEnvironment.Reset();
            string pfx = TestEnvironment.MakeCertificate("secreto");
            WinFormMain form = Open();
            // With no company registered, Presentar is hidden.
            Assert.False(form.btn_publish.Visible);

            form.btn_config.PerformClick();
            UserControlConfig panel = form.panel_config;
            Assert.True(panel.Visible);
            panel.config_company.Text = "Empresa";
            panel.config_cuit.Text = TestEnvironment.CUIT;
            panel.config_cuit_afip.Text = "20123456786";
            // A certificate picked inside the AFIP folder shows as its bare name.
            Directory.CreateDirectory(panel._path_folder_afip);
            File.Copy(pfx, Path.Combine(panel._path_folder_afip, "empresa.pfx"));
            panel.config_csr.Text = "empresa.pfx";
            panel.config_csr_password.Text = "secreto";
            // The test expects button1 to show when config_csr names the certificate: as a bare
            // name in the AFIP folder here, or later as a full path, but not as a path root.
            Assert.True(panel.Controls.Find("button1", true)[0].Visible);
            panel.ConfigAppendInfo();
            // ConfigAppendInfo adds the typed row, and clicking Configurar again closes the panel
            // and stores the list.
            form.btn_config.PerformClick();

            AfipCommunication.CuitInfo saved = TestEnvironment.Afip().GetCuitInfoList()[0];
            Assert.Equal("20123456786", saved.cuit_afip);
            // The stored signer file name points at a file that exists.
            Assert.True(File.Exists(saved.signer_file_name));
            Assert.True(form.btn_publish.Visible);

            form.btn_config.PerformClick();
            Assert.Single(panel.config_list_cuit.Items);
            panel.config_list_cuit.Items[0].Selected = true;
            // Selecting a row fills the fields from it, and closing the panel saves the edited
            // company name.
            Assert.Equal(TestEnvironment.CUIT, panel.config_cuit.Text);
            panel.config_company.Text = "Empresa S.A.";
            form.btn_config.PerformClick();
            Assert.Equal("Empresa S.A.", TestEnvironment.Afip().GetCuitInfoList()[0].company);

            // A CUIT changed and typed back is kept; a row does not take another row's CUIT.
            form.btn_config.PerformClick();
            panel.config_list_cuit.Items[0].Selected = true;
            // Typing another CUIT and then the row's own again leaves the row as it was.
            panel.config_cuit.Text = "20111111112";
            panel.config_cuit.Text = TestEnvironment.CUIT;
            panel.config_list_cuit.Items[0].Selected = false;
            panel.config_company.Text = "Otra";
            // With no row selected, the fields describe a new company under another CUIT.
            panel.config_cuit.Text = "20111111112";
            panel.config_cuit_afip.Text = "20123456786";
            // The first key of a typed path, a root, is not a certificate.
            panel.config_csr.Text = Path.GetPathRoot(pfx);
            Assert.False(panel.Controls.Find("button1", true)[0].Visible);
            panel.config_csr.Text = pfx;
            Assert.True(panel.Controls.Find("button1", true)[0].Visible);
            panel.ConfigAppendInfo();
            panel.config_list_cuit.Items[1].Selected = true;
            panel.config_cuit.Text = TestEnvironment.CUIT;
            // While row 1 is selected, typing row 0's CUIT does not change row 1. Typing its own
            // CUIT back lets ConfigRemoveInfo remove it.
            Assert.Equal("20111111112", panel.config_list_cuit.Items[1].SubItems[1].Text);
            panel.config_cuit.Text = "20111111112";
            panel.ConfigRemoveInfo();
            form.btn_config.PerformClick();
            // After row 1 is removed and the panel is closed, only the first company remains
            // stored.
            Assert.Equal(TestEnvironment.CUIT, Assert.Single(TestEnvironment.Afip().GetCuitInfoList()).cuit);

            form.btn_config.PerformClick();
            panel.config_list_cuit.Items[0].Selected = true;
            panel.ConfigRemoveInfo();
            form.btn_config.PerformClick();
            // Removing the last row makes GetCuitInfoList return null, and Presentar is hidden
            // again.
            Assert.Null(TestEnvironment.Afip().GetCuitInfoList());
            Assert.False(form.btn_publish.Visible);
            form.Close();
        }

        [Fact]
        public void AboutAndDocumentBrowserShowTheirContent()
        {
            TestEnvironment.Reset();
            string msg = "";
            Assert.True(new Model().DescargarPeriodoPendiente(ref msg), msg);
            WinFormMain form = Open();

            form.btn_about.PerformClick();
            Assert.True(form.panel_about.Visible);
            // Clicking Configurar hides the About panel.
            form.btn_config.PerformClick();
            Assert.False(form.panel_about.Visible);

            DocumentBrowser browser = new DocumentBrowser();
            browser.Show();
            // The pending download left three report files across the two folders, and the browser
            // lists all three.
            Assert.Equal(3, browser.list_files.Items.Count);
            browser.list_files.Items[0].Selected = true;
            // Selecting a row shows the report's content, here XML carrying the issuer CUIT.
            Assert.Contains("<cuitEmisor>" + TestEnvironment.CUIT + "</cuitEmisor>", browser.text_content.Text);
            browser.Close();
            // Close leaves the browser undisposed; only Finish disposes it.
            Assert.False(browser.IsDisposed);
            browser.Finish();
            Assert.True(browser.IsDisposed);
            form.Close();
        }

        [Fact]
        public void OnlyShowDisablesWhatChangesData()
        {
            TestEnvironment.Reset();
            WinFormMain form = Open();
            form.SetModeOnlyShow(true);
            form.ActiveThisForm_AfterOtherActivity();
            // In show-only mode, the buttons that download, publish, confirm or talk to the
            // printer are disabled, while Configurar stays usable.
            Assert.False(form.btn_download.Enabled);
            Assert.False(form.btn_publish.Enabled);
            Assert.False(form.btn_confirm.Enabled);
            Assert.False(form.btn_check_conection.Enabled);
            Assert.True(form.btn_config.Enabled);
            form.Close();
        }

        [Fact]
        public void SilenceModeDownloadsPublishesAndConfirms()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c => c._SETTING_XML_CONFIRM_REPORT = "1");
            TestEnvironment.RegisterCompany(TestEnvironment.MakeCertificate("secreto"), "secreto");

            // The program runs as a separate process under mono. It inherits the environment
            // variables set by Reset, so it uses the same simulated printer and AFIP storage.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "VelsaRex.exe -silence");
            psi.UseShellExecute = false;
            using (Process p = Process.Start(psi))
            {
                // WaitForExit returns false after 120 seconds, which fails the test if the run has
                // not ended.
                Assert.True(p.WaitForExit(120000));
            }

            Model model = new Model();
            // The two reports from the download folder end up published, F8010 stays in the CTD
            // folder, and every closing is confirmed.
            Assert.Equal(2, Directory.GetFiles(model.FolderPublished, "*.pem").Length);
            Assert.Single(Directory.GetFiles(model.FolderDownloadCTD, "*.pem"));
            Assert.Empty(Directory.GetFiles(model.FolderDownload, "*.pem"));
            Assert.Equal("1 1\n2 1\n3 1\n", State());
        }
    }
}
