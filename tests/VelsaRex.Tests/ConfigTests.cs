/*
 * Checks that XmlConfig settings saved through TestEnvironment.Configure come back from a fresh
 * Load, and what Load gives for values it cannot use. Each test resets the data folder, saves its
 * changes, then reads them with a new XmlConfig instance, so nothing carries over in memory.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace BriveNex.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SettingsAreSavedAndReadBack()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c =>
            {
                c._SETTING_XML_PRINTER_PORT = " usb ";
                c._SETTING_XML_PRINTER_BAUDRATE = "9600";
                c._SETTING_XML_CONFIRM_REPORT = "1";
                c._SETTING_XML_RANGE_TYPES_DOWLOAD = "Cierre Z";
                c._SETTING_XML_PROXY_URL = "http://127.0.0.1:3128";
            });

            XmlConfig read = new XmlConfig();
            read.Load();
            // A port saved as " usb " comes back as "0", so Load neither keeps nor trims it.
            Assert.Equal("0", read._SETTING_XML_PRINTER_PORT);
            Assert.Equal("9600", read._SETTING_XML_PRINTER_BAUDRATE);
            Assert.Equal("1", read._SETTING_XML_CONFIRM_REPORT);
            Assert.Equal("Cierre Z", read._SETTING_XML_RANGE_TYPES_DOWLOAD);
            Assert.Equal("http://127.0.0.1:3128", read._SETTING_XML_PROXY_URL);
            // The AFIP folder is never set here, yet it still gets a default path ending in
            // AfipCommunication.
            Assert.EndsWith("AfipCommunication", read._SETTING_XML_FOLDER_AFIP_COMMUNICATION);
        }

        [Fact]
        public void BlankOrUnreadableValuesFallBack()
        {
            TestEnvironment.Reset();
            TestEnvironment.Configure(c =>
            {
                c._SETTING_XML_TIMEOUT = "  ";
                c._SETTING_XML_LOG_PRINTER_COMMUNICATION = "yes";
                c._SETTING_XML_PROXY_PASSWORD = "clave";
            });
            // An empty value written as a self-closing element.
            string file = Path.Combine(Program.APP_WORKING_PATH, Path.GetFileName(Program.APP_WORKING_PATH) + ".xml");
            // The settings file sits inside the working folder and is named after that folder plus
            // ".xml". Only the proxy_user element is rewritten.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), @"<proxy_user>\s*</proxy_user>", "<proxy_user />"));

            XmlConfig read = new XmlConfig();
            read.Load();
            // A whitespace-only timeout reads back as "0", and a log flag of "yes" reads back as
            // "false".
            Assert.Equal("0", read._SETTING_XML_TIMEOUT);
            Assert.Equal("false", read._SETTING_XML_LOG_PRINTER_COMMUNICATION);
            Assert.Equal("", read._SETTING_XML_PROXY_USER);
        }
    }
}
