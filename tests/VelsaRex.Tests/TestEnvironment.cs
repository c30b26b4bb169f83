/*
 * Shared setup for the tests: a fresh application data folder, a simulated printer whose identity
 * and journal are plain text files, and helpers that change settings, make and register a
 * certificate, and list report files. Reset has to run first in each test. The other helpers use
 * PrinterMemory and the folders Reset prepares, and Reset publishes the printer and AFIP storage
 * folders through environment variables.
 */
using System;
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BriveNex.Tests
{
    /// <summary>
    /// Every test starts from an empty data folder (test.runsettings points HOME into the test
    /// output) and a simulated printer whose memory folder the test writes.
    /// </summary>
    static class TestEnvironment
    {
        public const string CUIT = "30712345679";

        public static string PrinterMemory;

        public static void Reset(string serial = "EPEPAA0000000001", params string[] journal)
        {
            if (Directory.Exists(Program.APP_WORKING_PATH))
            {
                Directory.Delete(Program.APP_WORKING_PATH, true);
            }
            Directory.CreateDirectory(Program.APP_WORKING_PATH);

            // Each reset makes a new folder under the temp path, so a test never reads another
            // test's printer files.
            PrinterMemory = Path.Combine(Path.GetTempPath(), "velsarex-printer-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(PrinterMemory);
            File.WriteAllText(Path.Combine(PrinterMemory, "identity.txt"), "cuit=" + CUIT + "\nserial=" + serial + "\npos=00001\n");
            // With no journal given, three closings are written. Each line holds a closing number,
            // a date and a document range that continues the previous one (1-38, 39-71, 72-90).
            if (journal.Length == 0)
            {
                journal = new[] { "1 2026-11-02 1 38", "2 2026-11-03 39 71", "3 2026-11-09 72 90" };
            }
            File.WriteAllText(Path.Combine(PrinterMemory, "journal.txt"), string.Join("\n", journal) + "\n");
            // A variable set on this process is also inherited by child processes started later,
            // such as the silence-mode run.
            Environment.SetEnvironmentVariable("MIVOLIX_PRINTER_MEMORY", PrinterMemory);

            AfipStorage = Path.Combine(PrinterMemory, "afip");
            Directory.CreateDirectory(AfipStorage);
            Environment.SetEnvironmentVariable("MIVOLIX_AFIP_STORAGE", AfipStorage);
        }

        public static string AfipStorage;

        /// <summary>
        /// Makes a PKCS#12 certificate with this password, as AFIP's are.
        /// </summary>
        public static string MakeCertificate(string password)
        {
            string pfx = Path.Combine(PrinterMemory, "empresa.pfx");
            string output = "";
            // Uses openssl in the printer folder to make a self-signed key and certificate, then
            // exports them with the password to empresa.pfx. If the command fails, its output
            // becomes the assertion message.
            Assert.True(Tools.ExecuteCommandInLinux("cd '" + PrinterMemory + "' && openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj '/CN=empresa' -keyout k.pem -out c.pem"
                                                    + " && openssl pkcs12 -export -in c.pem -inkey k.pem -out empresa.pfx -passout pass:" + password, ref output), output);
            return pfx;
        }

        public static AfipCommunication Afip()
        {
            XmlConfig config = new XmlConfig();
            config.Load();
            // Only the production flag and the AFIP folder come from the settings; the other
            // arguments are fixed values.
            return new AfipCommunication(config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION, config._SETTING_XML_FOLDER_AFIP_COMMUNICATION, "1", "", "", "",
                                         "false", "", "", "", "0");
        }

        /// <summary>
        /// Registers the printer's CUIT with a certificate, as Configurar's "+" and Aceptar do.
        /// </summary>
        public static void RegisterCompany(string certificate, string password)
        {
            AfipCommunication.CuitInfo info = new AfipCommunication.CuitInfo();
            info.company = "Empresa";
            info.cuit = CUIT;
            info.cuit_afip = "20123456786";
            info.signer_file_name = certificate;
            info.signer_file_password = password;
            XmlConfig config = new XmlConfig();
            config.Load();
            // The given certificate becomes the signer file, with a target path under the AFIP
            // folder in a subfolder named after the CUIT.
            Afip().UpdateCuitInfo(info, Path.Combine(config._SETTING_XML_FOLDER_AFIP_COMMUNICATION, CUIT, "empresa.pfx"));
        }

        /// <summary>
        /// Loads the settings file (creating it with defaults), applies the change and saves it.
        /// </summary>
        public static void Configure(Action<XmlConfig> change)
        {
            XmlConfig config = new XmlConfig();
            config.Load();
            change(config);
            Assert.True(config.Save());
        }

        public static string[] Files(string folder, string pattern = "*.pem")
        {
            string[] files = Directory.GetFiles(folder, pattern);
            // Directory.GetFiles promises no order, so the list is sorted to let tests pick
            // reports by index.
            Array.Sort(files);
            return files;
        }
    }
}
