/*
 * Drives Model against the simulated printer that TestEnvironment.Reset prepares: the connection
 * check, downloads of the pending period or of a chosen range, and the question whether downloaded
 * reports must be confirmed. Between calls on the same Model, the tests change settings or append
 * closings to the printer's journal. The assertions show that each call reads the settings and the
 * printer memory again rather than reusing earlier results.
 */
using System;
using System.IO;
using Xunit;

namespace BriveNex.Tests
{
    public class PrinterTests
    {
        [Fact]
        public void ConnectionFollowsThePortAndThePrinter()
        {
            TestEnvironment.Reset();
            Model model = new Model();
            string msg = "";

            Assert.True(model.ObtenerEstadoConexion(ref msg));
            Assert.Equal("Impresora conectada", msg);

            // The same Model instance takes up the LAN port. With logging on, each printer call is
            // written to PrinterCommunication.log with its result code.
            TestEnvironment.Configure(c => { c._SETTING_XML_PRINTER_PORT = "lan:127.0.0.1"; c._SETTING_XML_LOG_PRINTER_COMMUNICATION = "true"; });
            Assert.True(model.ObtenerEstadoConexion(ref msg));
            Assert.Contains("SetPort(lan:127.0.0.1)  ->  0x00000000", File.ReadAllText(Path.Combine(Program.APP_WORKING_PATH, "PrinterCommunication.log")));

            // A LAN port with nothing after the colon fails the check.
            TestEnvironment.Configure(c => c._SETTING_XML_PRINTER_PORT = "lan:");
            Assert.False(model.ObtenerEstadoConexion(ref msg));

            TestEnvironment.Configure(c => c._SETTING_XML_PRINTER_PORT = "3");
            // Once the printer memory folder is deleted, no printer answers on port 3 and the
            // message changes accordingly.
            Directory.Delete(TestEnvironment.PrinterMemory, true);
            Assert.False(model.ObtenerEstadoConexion(ref msg));
            Assert.Equal("Impresora no conectada", msg);
        }

        [Fact]
        public void PendingDownloadSortsTheReportsThenIsUpToDate()
        {
            TestEnvironment.Reset();
            Model model = new Model();
            string msg = "";

            // The default journal holds closings 1 to 3. One pending download yields F8011 and
            // F8012 in the download folder and F8010 in the CTD folder, and Files returns them
            // sorted by name.
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            string[] afip = TestEnvironment.Files(model.FolderDownload);
            string[] ctd = TestEnvironment.Files(model.FolderDownloadCTD);
            Assert.Equal(2, afip.Length);
            // The F8011 name joins the CUIT, the serial and today's date, not the dates of the
            // closings.
            Assert.StartsWith("F8011_" + TestEnvironment.CUIT + "_EPEPAA0000000001_" + DateTime.Today.ToString("yyyyMMdd"), Path.GetFileName(afip[0]));
            Assert.StartsWith("F8012", Path.GetFileName(afip[1]));
            Assert.StartsWith("F8010", Path.GetFileName(ctd[0]));
            // The .txt beside each report gives its period as ddMMyy: 021126 is closing 1's date
            // and 091126 is closing 3's.
            string[] period = File.ReadAllLines(afip[0] + ".txt");
            Assert.Equal("Desde: 021126", period[1]);
            Assert.Equal("Hasta: 091126", period[2]);
            // Nothing is left in the temporary folder once the download ends.
            Assert.Empty(Directory.GetFiles(model.FolderDownloadTMP));

            // With every closing already downloaded, a second pending call fails and its message
            // carries this code.
            Assert.False(model.DescargarPeriodoPendiente(ref msg));
            Assert.Contains("0x05000051", msg);

            // A closing added to the journal is pending again.
            File.AppendAllText(Path.Combine(TestEnvironment.PrinterMemory, "journal.txt"), "4 2026-11-10 91 120\n");
            // By name order, the new F8011 sorts after the first one, so index 1 is the report
            // that starts on closing 4's date, 101126.
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            Assert.Equal("Desde: 101126", File.ReadAllLines(TestEnvironment.Files(model.FolderDownload)[1] + ".txt")[1]);
        }

        [Fact]
        public void RangesDownloadOnlyTheirClosings()
        {
            TestEnvironment.Reset();
            Model model = new Model();
            string msg = "";
            Model.InfoPEMfile info = new Model.InfoPEMfile();

            // Both arguments are closing numbers here. A range of 2 to 3 yields an F8012 spanning
            // closing 2's date to closing 3's date.
            Assert.True(model.DescargarPeriodo(ref msg, "2", "3"), msg);
            Assert.True(model.GetInfoPEMfile(TestEnvironment.Files(model.FolderDownload, "F8012*.pem")[0], ref info));
            Assert.Equal(new DateTime(2026, 11, 3), info.report_date_ini);
            Assert.Equal(new DateTime(2026, 11, 9), info.report_date_end);

            // Both arguments are ddMMyy dates here. The span 011126 to 021126 holds only closing
            // 1, which the file name marks as 1-1.
            Assert.True(model.DescargarPeriodo(ref msg, "011126", "021126"), msg);
            string f8010 = TestEnvironment.Files(model.FolderDownloadCTD, "F8010*_1-1_*.pem")[0];
            Assert.True(model.GetInfoPEMfile(f8010, ref info));
            Assert.Equal(909, info.report_type);
            Assert.Equal(new DateTime(2026, 11, 2), info.report_date_end);

            // No closings numbered 4 to 9 exist, so the call fails. A closing number mixed with a
            // date fails with a different code.
            Assert.False(model.DescargarPeriodo(ref msg, "4", "9"));
            Assert.Contains("0x05000051", msg);
            Assert.False(model.DescargarPeriodo(ref msg, "1", "021126"));
            Assert.Contains("0x05000003", msg);
        }

        [Fact]
        public void ConfirmationAnswersTheStartQuestion()
        {
            // 1 + 160 documents: more than 150 downloaded and not confirmed.
            TestEnvironment.Reset("EPEPAA0000000001", "1 " + DateTime.Today.ToString("yyyy-MM-dd") + " 1 160");
            Model model = new Model();
            string msg = "";

            // Nothing has been downloaded yet, so nothing waits for confirmation.
            Assert.False(model.IsThereReportsDonwloadedPendingToDelete());
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            Assert.True(model.IsThereReportsDonwloadedPendingToDelete());
            // Marking the downloaded reports succeeds and clears the question.
            Assert.True(model.MarksDownloadedPendingToDelete());
            Assert.False(model.IsThereReportsDonwloadedPendingToDelete());

            // Few documents, but the oldest unconfirmed closing is more than 180 days old.
            File.AppendAllText(Path.Combine(TestEnvironment.PrinterMemory, "journal.txt"), "2 " + DateTime.Today.AddDays(-200).ToString("yyyy-MM-dd") + " 161 170\n");
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            Assert.True(model.IsThereReportsDonwloadedPendingToDelete());
            // Closing 2 is numbered after closing 1 but dated 200 days back. Confirming "1" leaves
            // closing 2 unconfirmed, so the question stays. "9999", above every closing number
            // here, confirms both and clears it.
            Assert.True(model.ConfirmarDescarga(ref msg, "1"), msg);
            Assert.True(model.IsThereReportsDonwloadedPendingToDelete());
            Assert.True(model.ConfirmarDescarga(ref msg, "9999"), msg);
            Assert.False(model.IsThereReportsDonwloadedPendingToDelete());
        }
    }
}
