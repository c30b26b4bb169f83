using System;
using System.IO;
using System.Windows.Forms;

namespace BriveNex
{
    static class Program
    {
        /// <summary>
        /// The program's version, written into every XML file it creates and shown in the main window.
        /// </summary>
        public static string APP_VERSION = "1.0.0";

        /// <summary>
        /// The program's data folder: a folder named after the program under the user's documents
        /// folder, the same one Model and XmlConfig use.
        /// </summary>
        public static string APP_WORKING_PATH = _working_path();

        private static string _working_path()
        {
            string app_name = Path.ChangeExtension(AppDomain.CurrentDomain.FriendlyName, null);
            app_name = app_name.Replace(".vshost", "").Trim();
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), app_name);
            try
            {
                Directory.CreateDirectory(path);
            }
            catch
            {
            }
            return path;
        }

        /// <summary>
        /// Switches: -silence runs download, publish and the configured confirmation without
        /// showing the window; -onlyshow lists the reports and disables what changes data.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            bool silence = Array.IndexOf(args, "-silence") >= 0;
            bool only_show = Array.IndexOf(args, "-onlyshow") >= 0;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            WinFormMain form = new WinFormMain();
            form.lbl_app_version.Text += APP_VERSION;

            if (silence)
            {
                form.ProcessSilenceMode();
                return;
            }

            if (only_show)
            {
                form.SetModeOnlyShow(true);
            }

            form.Shown += delegate
            {
                form.MessageOfFuncionality();

                if (!only_show && form.GetInfoAboutDownloadedReports())
                {
                    DialogResult answer = MessageBox.Show("Hay muchos comprobantes descargados sin confirmar en la impresora fiscal."
                                                          + System.Environment.NewLine
                                                          + System.Environment.NewLine
                                                          + "¿Desea confirmar las descargas ahora?",
                                                          "MIVOLIX - Confirmación de descargas",
                                                          MessageBoxButtons.YesNo,
                                                          MessageBoxIcon.Question);
                    if (answer == DialogResult.Yes)
                    {
                        form.MarkDownloadedReports();
                    }
                }
            };

            Application.Run(form);
        }
    }
}
