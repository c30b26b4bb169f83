/*
 * xUnit tests of the AFIP side: keeping the list of configured companies, and publishing
 * downloaded reports with success, with failed uploads, and with reports that must not be
 * uploaded. Each test calls TestEnvironment.Reset first, then registers a company and downloads
 * through a Model before publishing. The assertions read the results back from the published and
 * download folders and from each report's .xml file.
 */
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace BriveNex.Tests
{
    public class AfipTests
    {
        [Fact]
        public void CuitListIsKept()
        {
            TestEnvironment.Reset();
            string pfx = TestEnvironment.MakeCertificate("secreto");
            AfipCommunication afip = TestEnvironment.Afip();
            // With no company registered the list is null rather than empty, and CUITsNeekKeys
            // reports that keys are still needed.
            Assert.Null(afip.GetCuitInfoList());
            Assert.True(afip.CUITsNeekKeys());

            TestEnvironment.RegisterCompany(pfx, "secreto");
            List<AfipCommunication.CuitInfo> list = afip.GetCuitInfoList();
            Assert.Single(list);
            Assert.Equal("20123456786", list[0].cuit_afip);
            Assert.Equal("secreto", list[0].signer_file_password);
            // Registration stores the certificate as empresa.pfx inside the company's own folder,
            // together with the password given.
            Assert.Equal(Path.Combine(list[0].folder, "empresa.pfx"), list[0].signer_file_name);
            Assert.True(File.Exists(list[0].signer_file_name));
            Assert.False(afip.CUITsNeekKeys());

            // Deleting the CUIT removes its folder too, and the list goes back to null, not empty.
            afip.DeleteCUITInfo(TestEnvironment.CUIT);
            Assert.Null(afip.GetCuitInfoList());
            Assert.False(Directory.Exists(list[0].folder));
        }

        [Fact]
        public void PublishUploadsTheReportsOfConfiguredCompanies()
        {
            TestEnvironment.Reset();
            // Logging the AFIP exchange lets the test look for the upload's SOAP fields in
            // AfipCommunication.log.
            TestEnvironment.Configure(c => c._SETTING_XML_LOG_AFIP_COMMUNICATION = "true");
            TestEnvironment.RegisterCompany(TestEnvironment.MakeCertificate("secreto"), "secreto");
            Model model = new Model();
            string msg = "";
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);

            Assert.True(model.Publish(ref msg), msg);
            Assert.Equal("Publicación exitosa", msg);
            // A published report leaves the download folder, so a successful run empties it.
            Assert.Empty(Directory.GetFiles(model.FolderDownload));
            string[] published = TestEnvironment.Files(model.FolderPublished);
            Assert.Equal(2, published.Length);
            List<string> transactions = new List<string>();
            foreach (string report in published)
            {
                XmlSupport metadata = new XmlSupport(report + ".xml");
                string transaction = metadata.GetValue("publication_transaction_number");
                Assert.Equal("", metadata.GetValue("publication_error_description"));
                // The stored upload is named after the transaction number and the file name, and
                // it must match the published report byte for byte.
                Assert.Equal(File.ReadAllBytes(report), File.ReadAllBytes(Path.Combine(TestEnvironment.AfipStorage, transaction + "_" + Path.GetFileName(report))));
                transactions.Add(transaction);
            }
            transactions.Sort();
            // The two uploads return transaction numbers 1 and 2. Sorting makes the check
            // independent of the order in which the reports were processed.
            Assert.Equal(new[] { "1", "2" }, transactions);
            string log = File.ReadAllText(Path.Combine(Program.APP_WORKING_PATH, "AfipCommunication.log"));
            Assert.Contains("<representadoCuit>20123456786</representadoCuit>", log);
            Assert.Contains("<return>2</return>", log);
        }

        [Fact]
        public void FailedUploadsStayWithTheirError()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c => c._SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX = "1");
            TestEnvironment.RegisterCompany(TestEnvironment.MakeCertificate("secreto"), "otra");
            Model model = new Model();
            // Zero keeps the retry loop from waiting between attempts.
            model.UploadRetriesSleep = 0;
            string msg = "";
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);

            // The company is registered with password "otra" while the certificate was made with
            // "secreto", so every upload fails with Invalid password and the reports stay in the
            // download folder.
            Assert.False(model.Publish(ref msg));
            Assert.Equal("Publicación fallida, por favor verificar los errores e intente nuevamente", msg);
            Assert.Empty(Directory.GetFiles(model.FolderPublished));
            string error = new XmlSupport(TestEnvironment.Files(model.FolderDownload)[0] + ".xml").GetValue("publication_error_description");
            // Index 1 of the setting: two attempts, each one noted.
            Assert.Equal(2, error.Split(new[] { "Invalid password" }, System.StringSplitOptions.None).Length - 1);

            // A certificate that is gone.
            File.Delete(TestEnvironment.Afip().GetCuitInfoList()[0].signer_file_name);
            // With the certificate file deleted, the error stored for the report names the missing
            // certificate.
            Assert.False(model.Publish(ref msg));
            Assert.Contains("Certificado no encontrado", new XmlSupport(TestEnvironment.Files(model.FolderDownload)[0] + ".xml").GetValue("publication_error_description"));

            // Cancelling ends the run at the first failed upload, with that upload's error.
            model.CancelPublish = true;
            Assert.False(model.Publish(ref msg));
            Assert.Contains("Certificado no encontrado", msg);
        }

        [Fact]
        public void ReportsOfUnknownCompaniesOrBrandsAreNotUploaded()
        {
            TestEnvironment.Reset();
            TestEnvironment.RegisterCompany(TestEnvironment.MakeCertificate("secreto"), "secreto");
            Model model = new Model();
            model.UploadRetriesSleep = 0;
            string msg = "";
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            // A second printer, of a company that is not configured.
            File.WriteAllText(Path.Combine(TestEnvironment.PrinterMemory, "identity.txt"), "cuit=20987654321\nserial=EPEPAA0000000002\npos=00002\n");
            File.Delete(Path.Combine(TestEnvironment.PrinterMemory, "state.txt"));
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);

            Assert.False(model.Publish(ref msg));
            // The configured company's reports are published even though the run returns false
            // because of the others.
            Assert.Equal(2, Directory.GetFiles(model.FolderPublished, "F8*_" + TestEnvironment.CUIT + "_*.pem").Length);
            string[] left = TestEnvironment.Files(model.FolderDownload);
            Assert.Equal(2, left.Length);
            // Both reports left belong to the unknown CUIT, so either one carries this error.
            Assert.Contains("20987654321 imposible de encontrar el CUIT", new XmlSupport(left[0] + ".xml").GetValue("publication_error_description"));

            // A report of another brand.
            File.WriteAllText(Path.Combine(TestEnvironment.PrinterMemory, "identity.txt"), "cuit=" + TestEnvironment.CUIT + "\nserial=XXYYZZ0000000003\npos=00003\n");
            File.Delete(Path.Combine(TestEnvironment.PrinterMemory, "state.txt"));
            Assert.True(model.DescargarPeriodoPendiente(ref msg), msg);
            Assert.False(model.Publish(ref msg));
            // The pattern picks the report from the other brand's serial, which stays in the
            // download folder with its error.
            string other = Directory.GetFiles(model.FolderDownload, "F8011_" + TestEnvironment.CUIT + "_XXYYZZ*.pem")[0];
            Assert.Contains("no pertenecea a una impresora fiscal", new XmlSupport(other + ".xml").GetValue("publication_error_description"));
        }
    }
}
