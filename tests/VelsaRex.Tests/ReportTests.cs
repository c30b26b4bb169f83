/*
 * Decodes the signed reports that Model downloads and checks how Model judges the brand of a
 * report. DownloadTotals resets the environment with a given printer serial and runs a pending
 * download. It then returns the first F8011 file, which the tests pass to GetInfoPEMfile or
 * IsPEManMivolixMachine.
 */
using System;
using System.IO;
using Xunit;

namespace BriveNex.Tests
{
    public class ReportTests
    {
        private static string DownloadTotals(string serial)
        {
            TestEnvironment.Reset(serial);
            Model model = new Model();
            string msg = "";
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            return TestEnvironment.Files(model.FolderDownload, "F8011*.pem")[0];
        }

        [Fact]
        public void SignedReportIsDecodedAndRead()
        {
            string report = DownloadTotals("EPEPAA0000000001");
            Model model = new Model();
            Model.InfoPEMfile info = new Model.InfoPEMfile();

            // The decoded report carries the CUIT, serial and point of sale written to
            // identity.txt, and report type 905. Its period runs from the first closing's date to
            // the last one's in the default journal.
            Assert.True(model.GetInfoPEMfile(report, ref info));
            Assert.Equal(TestEnvironment.CUIT, info.cuit);
            Assert.Equal("EPEPAA0000000001", info.printer_serial);
            Assert.Equal("00001", info.printer_pos);
            Assert.Equal(905, info.report_type);
            Assert.Equal(model.DocTOT_F8011_cod_905_label, info.report_type_description);
            Assert.Equal(new DateTime(2026, 11, 2), info.report_date_ini);
            Assert.Equal(new DateTime(2026, 11, 9), info.report_date_end);
            Assert.True(model.IsPEManMivolixMachine(report));
        }

        [Fact]
        public void ReportOfAnotherBrandIsRefused()
        {
            string report = DownloadTotals("XXYYZZ0000000007");
            // The same download made with a serial unlike the default one is refused.
            Assert.False(new Model().IsPEManMivolixMachine(report));
        }

        [Fact]
        public void FileThatIsNotASignedMessageIsNotDecoded()
        {
            TestEnvironment.Reset();
            string file = Path.Combine(Program.APP_WORKING_PATH, "F8011_" + TestEnvironment.CUIT + "_EPEPAA0000000001_20261213.pem");
            // The file gets a report-style name but a PEM-armoured body that the test expects not
            // to decode.
            File.WriteAllText(file, "-----BEGIN CMS-----\nbm90IGEgc2lnbmVkIG1lc3NhZ2U=\n-----END CMS-----\n");
            Model model = new Model();
            Model.InfoPEMfile info = new Model.InfoPEMfile();

            // Decoding a file that does not exist returns false.
            Assert.False(Tools.DecodePEMfile(file + ".missing", file + ".out"));
            Assert.False(model.GetInfoPEMfile(file, ref info));
            // Without a readable report the brand comes from the serial in the file name.
            Assert.True(model.IsPEManMivolixMachine(file));
        }
    }
}
