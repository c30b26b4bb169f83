/*
 * Keeps the program's settings as public string fields with built-in defaults and moves them to
 * and from an XML file in a per-user documents folder. Load and Save each first call
 * _xml_file_find. That method works out the folder and file path from the running executable's
 * name, creates the folder, copies the manual there when absent, and writes a complete file from
 * the current field values when none exists. Save pushes a fixed subset of fields through
 * XmlSupport.SetValue one tag at a time. Load reads tags back through XmlSupport.GetValue and
 * passes each through a corrector that rewrites folder paths, normalises booleans or falls back to
 * the current field value. All values stay strings, so callers parse them themselves.
 */
using System;

using System.IO;
using System.Windows.Forms;

namespace BriveNex
{
    class XmlConfig
    {
        /// <summary>
        /// Filled by _xml_file_find with the executable's folder; _corrects_path uses it as the
        /// base for folder names that have no directory part, so it must be set before Load
        /// corrects any folder.
        /// </summary>
        private string _SETTING_CURRENT_PATH = "./";
        /// <summary>
        /// Set by _xml_file_find to the Personal special folder joined with the application name;
        /// the XML file, the copied manual and the folders named in a newly created file all sit
        /// under it.
        /// </summary>
        private string _SETTING_MY_DOCUMENTS_PATH = "./";
        private string _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME = "./";

        /// <summary>
        /// Relative placeholder; _xml_file_find replaces it with the full path before any
        /// XmlSupport is built on it.
        /// </summary>
        private string _SETTING_XML_FILE_NAME = "./VelsaRex.xml";
        private string _SETTING_MANUAL_FILE_NAME = "Manual.pdf";

        /// <summary>
        /// Save stores "USB" in any case, with or without surrounding spaces, as "0". Load reads
        /// this field and the baud rate without any correction, so a missing tag leaves them as
        /// empty strings.
        /// </summary>
        public string _SETTING_XML_PRINTER_PORT = "0";
        public string _SETTING_XML_PRINTER_BAUDRATE = "115200";

        /// <summary>
        /// These four boolean-like fields hold the lower-case strings "true" or "false"; Load turns
        /// an absent or unparsable tag into "false", not into the value given here.
        /// </summary>
        public string _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = "true";
        public string _SETTING_XML_LOG_PRINTER_COMMUNICATION = "false";
        public string _SETTING_XML_LOG_AFIP_COMMUNICATION = "false";
        public string _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = "true";
        /// <summary>
        /// From here down to the retry index, Load keeps a field's current value when its tag is
        /// missing or blank, so these initialisers act as defaults for a partial file.
        /// </summary>
        public string _SETTING_XML_CONFIRM_REPORT = "0";
        public string _SETTING_XML_TIMEOUT = "0";

        public string _SETTING_XML_PROXY_ACTIVATE = "false";
        public string _SETTING_XML_PROXY_USER = "";
        public string _SETTING_XML_PROXY_PASSWORD = "";
        public string _SETTING_XML_PROXY_URL = "";
        public string _SETTING_XML_SECURITY_INDEX = "0";
        public string _SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX = "0";

        public string _SETTING_XML_RANGE_TYPES_DOWLOAD = "AFIP";
        public string _SETTING_XML_WEEK_DOWLOAD = "Primera Semana: 01 - 07";
        public string _SETTING_XML_MONTH_DOWLOAD = "Enero";
        public string _SETTING_XML_YEAR_DOWLOAD =  "2022";
        public string _SETTING_XML_DATE_FROM_DOWNLOAD = "viernes, 27 de mayo de 2022";
        public string _SETTING_XML_DATE_TO_DOWNLOAD = "viernes, 27 de mayo de 2022";
        public string _SETTING_XML_Z_NUM_FROM_DOWNLOAD = "1";
        public string _SETTING_XML_Z_NUM_TO_DOWNLOAD = "9999";

        //------------------------------------------------------
        public string _SETTING_XML_FOLDER_AFIP_COMMUNICATION = "AfipCommunication";
        /// <summary>
        /// These folder fields hold bare names here; _xml_file_create writes them into a new file
        /// as full paths under the documents folder, and Load replaces them with the stored paths
        /// after _corrects_path. Save does not write them back.
        /// </summary>
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = "ReportsDownloaded";
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = "ReportsDownloadedCTD";
        public string _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = "ReportsDownloadedTMP";
        public string _SETTING_XML_FOLDER_REPORTS_PUBLISHED = "ReportsSubmit";

        public string _SETTING_XML_CUSTOMER_CUIT = "30000000007";
        public string _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = "20000000001";
        public string _SETTING_XML_CUSTOMER_TRA_unique_id = "1234554321"; // este dato se modifico con el tiempo y hoy tiene que ser este parametro con este valor
        public string _SETTING_XML_CUSTOMER_TRA_private_key_file_name = "clave_privada_demo.rsa";
        public string _SETTING_XML_CUSTOMER_TRA_signer_file_name =  "crt_mivolix_demo.pfx";
        //------------------------------------------------------

        public XmlConfig()
        {
        }

        /// <summary>
        /// The arguments are matched to _xml_setting_save by position only and are all strings, so
        /// a swapped pair would still compile but store values under the wrong tags.
        /// </summary>
        public bool Save()
        {
            bool r = false;

            r = _xml_setting_save(  _SETTING_XML_PRINTER_PORT, _SETTING_XML_PRINTER_BAUDRATE, 
                                    _SETTING_XML_CUSTOMER_CUIT, _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD, _SETTING_XML_CUSTOMER_TRA_private_key_file_name, _SETTING_XML_CUSTOMER_TRA_signer_file_name,
                                    _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS, _SETTING_XML_LOG_PRINTER_COMMUNICATION, _SETTING_XML_LOG_AFIP_COMMUNICATION, _SETTING_XML_AFIP_WEBSERVER_PRODUCTION,
                                    _SETTING_XML_CONFIRM_REPORT, _SETTING_XML_TIMEOUT,
                                    _SETTING_XML_RANGE_TYPES_DOWLOAD, _SETTING_XML_WEEK_DOWLOAD, _SETTING_XML_MONTH_DOWLOAD, _SETTING_XML_YEAR_DOWLOAD, 
									_SETTING_XML_DATE_FROM_DOWNLOAD, _SETTING_XML_DATE_TO_DOWNLOAD, _SETTING_XML_Z_NUM_FROM_DOWNLOAD, _SETTING_XML_Z_NUM_TO_DOWNLOAD,
                                    _SETTING_XML_PROXY_ACTIVATE, _SETTING_XML_PROXY_USER, _SETTING_XML_PROXY_PASSWORD, _SETTING_XML_PROXY_URL, _SETTING_XML_SECURITY_INDEX, _SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX
                                  );

            return r;
        }


        /// <summary>
        /// Each SetValue call reloads and resaves the whole file for one tag. Their results are not
        /// checked, so this returns false only when an exception reaches its own catch, for example
        /// from creating the documents folder or from Trim on a null config_port.
        /// </summary>
        private bool _xml_setting_save(string config_port, string config_baudrate, 
                                       string config_cuit, string config_cuit_afip, string config_clave_privada, string config_csr, 
                                       string config_download_custom_periods, string config_log_printer_communication, string config_log_afip_communication, string config_web_server_afip_production,
                                       string config_printer_confirm_report, string config_printer_timeout, 
                                       string config_download_range_type, string config_download_week, string config_download_month, string config_download_year, 
                                       string config_download_date_from, string config_download_date_to, string config_download_z_num_from, string config_download_z_num_to, 
                                       string config_proxy_activate, string config_proxy_user, string config_proxy_password, string config_proxy_url,
                                       string config_security_index, string config_retry_afip_comunication_index

                                      )
        {
            bool r = true;

            try
            {
                // Must come first: it turns _SETTING_XML_FILE_NAME into the full path under the
                // documents folder and writes the file when absent, so the writes below land in
                // the right file.
                _xml_file_find();

                XmlSupport nXML = new XmlSupport(_SETTING_XML_FILE_NAME);

                // Example: " usb " trims and upper-cases to "USB" and is stored as "0"; "COM3" is
                // stored as given. The field itself is left unchanged.
                nXML.SetValue("printer_port", ((config_port.Trim().ToUpper() == "USB")?"0":config_port) );
                nXML.SetValue("printer_baudrate", config_baudrate);

                nXML.SetValue("download_custom_periods", config_download_custom_periods);
                nXML.SetValue("log_printer_communication", config_log_printer_communication);
                nXML.SetValue("log_afip_communication", config_log_afip_communication);
                nXML.SetValue("webserver_afip_production", config_web_server_afip_production);

                nXML.SetValue("printer_confirm_report", config_printer_confirm_report);
                nXML.SetValue("printer_timeout", config_printer_timeout);


                nXML.SetValue("download_range_type", config_download_range_type);
                nXML.SetValue("download_week", config_download_week);
                nXML.SetValue("download_month", config_download_month);
                nXML.SetValue("download_year", config_download_year);
                nXML.SetValue("download_date_from", config_download_date_from);
                nXML.SetValue("download_date_to", config_download_date_to);
                nXML.SetValue("download_z_num_from", config_download_z_num_from);
                nXML.SetValue("download_z_num_to", config_download_z_num_to);

                nXML.SetValue("proxy_activate", config_proxy_activate);
                nXML.SetValue("proxy_user", config_proxy_user);
                nXML.SetValue("proxy_password", config_proxy_password);
                nXML.SetValue("proxy_url", config_proxy_url);


                nXML.SetValue("security_index", config_security_index);

                nXML.SetValue("retry_afip_comunication_index", config_retry_afip_comunication_index);

                nXML = null;
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch 
                {
                }

            }
            catch
            {
                r = false;
            }

            return r;
        }

        /// <summary>
        /// Reads the tags into their fields in a fixed order. Any exception, such as one from a
        /// malformed file, stops the reading silently: fields assigned before it keep their new
        /// values, the rest keep their old ones, and nothing reaches the caller.
        /// </summary>
        public void Load()
        {
            string sValue = "";

            try
            {
                _xml_file_find();

                XmlSupport nXML = new XmlSupport(_SETTING_XML_FILE_NAME);

                // Taken as read, with no fallback.
                _SETTING_XML_PRINTER_PORT = nXML.GetValue("printer_port");
                _SETTING_XML_PRINTER_BAUDRATE = nXML.GetValue("printer_baudrate");

                //------------------------------------------------------
                _SETTING_XML_FOLDER_AFIP_COMMUNICATION = nXML.GetValue("folder_afip_communication");
                // Example on Windows: a stored "reports" has no folder part and becomes the
                // executable's folder joined with "reports"; a full path such as one written by
                // _xml_file_create keeps its folder part and only has its separators normalised.
                _SETTING_XML_FOLDER_AFIP_COMMUNICATION = _corrects_path(_SETTING_XML_FOLDER_AFIP_COMMUNICATION);
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = nXML.GetValue("folder_reports_downloaded");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED);
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = nXML.GetValue("folder_reports_downloaded_ctd");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD);
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = nXML.GetValue("folder_reports_downloaded_tmp");
                _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP = _corrects_path(_SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP);
                _SETTING_XML_FOLDER_REPORTS_PUBLISHED = nXML.GetValue("folder_reports_submit");
                _SETTING_XML_FOLDER_REPORTS_PUBLISHED = _corrects_path(_SETTING_XML_FOLDER_REPORTS_PUBLISHED);
                //------------------------------------------------------
                _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = nXML.GetValue("download_custom_periods");
                // A missing tag reads as "", which Convert.ToBoolean rejects, so the field becomes
                // "false" even where its initialiser was "true".
                _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS = _corrects_value_to_xml_boolean(_SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS);
                _SETTING_XML_LOG_PRINTER_COMMUNICATION = nXML.GetValue("log_printer_communication");
                _SETTING_XML_LOG_PRINTER_COMMUNICATION = _corrects_value_to_xml_boolean(_SETTING_XML_LOG_PRINTER_COMMUNICATION);
                _SETTING_XML_LOG_AFIP_COMMUNICATION = nXML.GetValue("log_afip_communication");
                _SETTING_XML_LOG_AFIP_COMMUNICATION = _corrects_value_to_xml_boolean(_SETTING_XML_LOG_AFIP_COMMUNICATION);
                _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = nXML.GetValue("webserver_afip_production");
                _SETTING_XML_AFIP_WEBSERVER_PRODUCTION = _corrects_value_to_xml_boolean(_SETTING_XML_AFIP_WEBSERVER_PRODUCTION);
                //------------------------------------------------------
                sValue = nXML.GetValue("printer_confirm_report");
                // The current field value is the fallback, so a blank or missing tag leaves the
                // field unchanged.
                _SETTING_XML_CONFIRM_REPORT = _corrects_value_to_xml_default(sValue, _SETTING_XML_CONFIRM_REPORT);
                sValue = nXML.GetValue("printer_timeout");
                _SETTING_XML_TIMEOUT = _corrects_value_to_xml_default(sValue, _SETTING_XML_TIMEOUT);
                //------------------------------------------------------
                sValue = nXML.GetValue("download_range_type");
                _SETTING_XML_RANGE_TYPES_DOWLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_RANGE_TYPES_DOWLOAD);
                sValue = nXML.GetValue("download_week");
                _SETTING_XML_WEEK_DOWLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_WEEK_DOWLOAD);
                sValue = nXML.GetValue("download_month");
                _SETTING_XML_MONTH_DOWLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_MONTH_DOWLOAD);
                sValue = nXML.GetValue("download_year");
                _SETTING_XML_YEAR_DOWLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_YEAR_DOWLOAD);
                sValue = nXML.GetValue("download_date_from");
                _SETTING_XML_DATE_FROM_DOWNLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_DATE_FROM_DOWNLOAD);
                sValue = nXML.GetValue("download_date_to");
                _SETTING_XML_DATE_TO_DOWNLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_DATE_TO_DOWNLOAD);
                sValue = nXML.GetValue("download_z_num_from");
                _SETTING_XML_Z_NUM_FROM_DOWNLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_Z_NUM_FROM_DOWNLOAD);
                sValue = nXML.GetValue("download_z_num_to");
                _SETTING_XML_Z_NUM_TO_DOWNLOAD = _corrects_value_to_xml_default(sValue, _SETTING_XML_Z_NUM_TO_DOWNLOAD);
                //------------------------------------------------------
                sValue = nXML.GetValue("proxy_activate");
                _SETTING_XML_PROXY_ACTIVATE = _corrects_value_to_xml_default(sValue, _SETTING_XML_PROXY_ACTIVATE);
                sValue = nXML.GetValue("proxy_user");
                _SETTING_XML_PROXY_USER = _corrects_value_to_xml_default(sValue, _SETTING_XML_PROXY_USER);
                sValue = nXML.GetValue("proxy_password");
                _SETTING_XML_PROXY_PASSWORD = _corrects_value_to_xml_default(sValue, _SETTING_XML_PROXY_PASSWORD);
                sValue = nXML.GetValue("proxy_url");
                _SETTING_XML_PROXY_URL = _corrects_value_to_xml_default(sValue, _SETTING_XML_PROXY_URL);
                //------------------------------------------------------
                sValue = nXML.GetValue("security_index");
                _SETTING_XML_SECURITY_INDEX = _corrects_value_to_xml_default(sValue, _SETTING_XML_SECURITY_INDEX);
                //------------------------------------------------------
                sValue = nXML.GetValue("retry_afip_comunication_index");
                _SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX = _corrects_value_to_xml_default(sValue, _SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX);

                nXML = null;
                try
                {
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                }

            }
            catch
            {
            }
        }

        //file, folders manager
        private void _xml_file_find()
        {
            // Derives every path from the executable's name, so renaming the executable points the
            // program at a different folder and file. It runs at the start of both Load and Save
            // and repeats the folder, manual and file checks each time.
            String sAppName = "";
            String tmpPath = "";

            sAppName = AppDomain.CurrentDomain.FriendlyName;
            // For example, "VelsaRex.vshost.exe" becomes "VelsaRex.vshost" and then "VelsaRex". That
            // way a run under the debugger host uses the same folder and file as a normal run.
            sAppName = Path.ChangeExtension(sAppName, null);
            sAppName = sAppName.Replace(".vshost","");
            sAppName = sAppName.Trim();

            _SETTING_CURRENT_PATH = Path.GetDirectoryName(Application.ExecutablePath);
            tmpPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            _SETTING_MY_DOCUMENTS_PATH = Path.Combine( Path.Combine(tmpPath, sAppName));

            // Example: for an executable named App.exe the settings file is the Personal folder
            // joined with "App" and then "App.xml".
            _SETTING_XML_FILE_NAME = sAppName + ".xml";
            _SETTING_XML_FILE_NAME = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FILE_NAME);

            // A failure to create the folder is not caught here; it propagates to Load, which
            // ignores it, or to _xml_setting_save, which then returns false.
            if (!Directory.Exists(_SETTING_MY_DOCUMENTS_PATH))
            {
                Directory.CreateDirectory(_SETTING_MY_DOCUMENTS_PATH);
            }

            try
            {
                // The manual is copied from the executable's folder only when no copy exists yet,
                // so an existing copy is never overwritten; a missing source or any copy error is
                // ignored.
                _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME = Path.Combine( _SETTING_MY_DOCUMENTS_PATH, _SETTING_MANUAL_FILE_NAME);
                if (!File.Exists(_SETTING_MY_DOCUMENTS_MANUAL_FULLNAME))
                {
                    String sSourceFileName = Path.Combine(_SETTING_CURRENT_PATH, _SETTING_MANUAL_FILE_NAME);
                    File.Copy(sSourceFileName, _SETTING_MY_DOCUMENTS_MANUAL_FULLNAME);
                }
            }
            catch
            {
            }

            // An existing file is never rewritten here, even when it lacks tags; SetValue appends
            // a missing tag when a value for it is saved.
            if (!File.Exists(_SETTING_XML_FILE_NAME))
            {
                _xml_file_create();
            }
        }

        //file manager
        private void _xml_head(ref StreamWriter file)
        {
            // Writes the declaration, opens the root element and adds a version element with the
            // trimmed application version; _xml_tail must follow to close the root. The helper of
            // the same name in XmlSupport writes no version element.
            file.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            file.WriteLine("<VelsaRex>");

            String sVersion = Program.APP_VERSION;
            sVersion = sVersion.Trim();
            file.WriteLine("  <version>" + sVersion + "</version>");
        }

        private void _xml_tail(ref StreamWriter file)
        {
            file.WriteLine("</VelsaRex>");
        }


        private void _xml_file_create()
        {
            // Writes a complete settings file from the current field values in one pass, replacing
            // anything at that path. Because the folder tags get full paths, a later Load finds a
            // folder part in them and _corrects_path keeps them where they are.
            StreamWriter file = null;

            string sFolderAfipCommunication = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_AFIP_COMMUNICATION);
            string sFolderReportsDownloaded = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED);
            string sFolderReportsDownloadedCTD = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_CTD);
            string sFolderReportsDownloadedTMP = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_DOWNLOADED_TMP);
            string sFolderReportsSubmit = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _SETTING_XML_FOLDER_REPORTS_PUBLISHED);

            string sCompaniaCuit = (_SETTING_XML_CUSTOMER_CUIT + " (Mivolix Demo)");
            string sFolderExampleAfip = Path.Combine(sFolderAfipCommunication, sCompaniaCuit);
            string sNameFileClave = Path.Combine(sFolderExampleAfip, _SETTING_XML_CUSTOMER_TRA_private_key_file_name);
            string sNameFileCrt = Path.Combine(sFolderExampleAfip, _SETTING_XML_CUSTOMER_TRA_signer_file_name);


            // StreamWriter writes UTF-8 by default, which matches the encoding named in the
            // declaration.
            using (file = new StreamWriter(_SETTING_XML_FILE_NAME))
            {
                _xml_head(ref file);
                file.WriteLine("  <printer_port>" + _SETTING_XML_PRINTER_PORT + "</printer_port>");
                file.WriteLine("  <printer_baudrate>" + _SETTING_XML_PRINTER_BAUDRATE + "</printer_baudrate>");
                file.WriteLine(" ");
                file.WriteLine("  <folder_afip_communication>" + sFolderAfipCommunication + "</folder_afip_communication>");
                file.WriteLine("  <folder_reports_downloaded>" + sFolderReportsDownloaded + "</folder_reports_downloaded>");
                file.WriteLine("  <folder_reports_downloaded_ctd>" + sFolderReportsDownloadedCTD + "</folder_reports_downloaded_ctd>");
                file.WriteLine("  <folder_reports_downloaded_tmp>" + sFolderReportsDownloadedTMP + "</folder_reports_downloaded_tmp>");
                file.WriteLine("  <folder_reports_submit>" + sFolderReportsSubmit + "</folder_reports_submit>");
                file.WriteLine(" ");
                file.WriteLine("  <download_custom_periods>" + _SETTING_XML_DOWNLOAD_CUSTOMS_PERIODS + "</download_custom_periods>");
                file.WriteLine("  <log_printer_communication>" + _SETTING_XML_LOG_PRINTER_COMMUNICATION + "</log_printer_communication>");
                file.WriteLine(" <log_afip_communication>" + _SETTING_XML_LOG_AFIP_COMMUNICATION + "</log_afip_communication>");
                file.WriteLine("  <webserver_afip_production>" + _SETTING_XML_AFIP_WEBSERVER_PRODUCTION + "</webserver_afip_production>");
                file.WriteLine("  <printer_confirm_report>" + _SETTING_XML_CONFIRM_REPORT + "</printer_confirm_report>");
                file.WriteLine("  <printer_timeout>" + _SETTING_XML_TIMEOUT + "</printer_timeout>");
                file.WriteLine("  <download_range_type>" + _SETTING_XML_RANGE_TYPES_DOWLOAD + "</download_range_type>");
                file.WriteLine("  <download_week>" + _SETTING_XML_WEEK_DOWLOAD + "</download_week>");
                file.WriteLine("  <download_month>" + _SETTING_XML_MONTH_DOWLOAD + "</download_month>");
                file.WriteLine("  <download_year>" + _SETTING_XML_YEAR_DOWLOAD + "</download_year>");
                file.WriteLine("  <download_date_from>" + _SETTING_XML_DATE_FROM_DOWNLOAD + "</download_date_from>");
                file.WriteLine("  <download_date_to>" + _SETTING_XML_DATE_TO_DOWNLOAD + "</download_date_to>");
                file.WriteLine("  <download_z_num_from>" + _SETTING_XML_Z_NUM_FROM_DOWNLOAD + "</download_z_num_from>");
                file.WriteLine("  <download_z_num_to>" + _SETTING_XML_Z_NUM_TO_DOWNLOAD + "</download_z_num_to>");
                file.WriteLine("  <proxy_activate>" + _SETTING_XML_PROXY_ACTIVATE + "</proxy_activate>");
                file.WriteLine("  <proxy_user>" + _SETTING_XML_PROXY_USER + "</proxy_user>");
                file.WriteLine("  <proxy_password>" + _SETTING_XML_PROXY_PASSWORD + "</proxy_password>");
                file.WriteLine("  <proxy_url>" + _SETTING_XML_PROXY_URL + "</proxy_url>");
                file.WriteLine("  <security_index>" + _SETTING_XML_SECURITY_INDEX + "</security_index>");
                file.WriteLine("  <retry_afip_comunication_index>" + _SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX + "</retry_afip_comunication_index>");
                _xml_tail(ref file);
                file.Flush();
            }

            try
            {
                file = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }

        }


        //value corrects manager
        private string _corrects_path(string folder_name)
        {
            // Normalises a stored folder path to the running platform's separators and anchors a
            // bare folder name to the executable's folder. A null becomes "", which ends as the
            // executable's folder itself, since Path.Combine with an empty second part returns the
            // first.
            if (folder_name == null)
            {
                folder_name = "";
            }

            if (Tools.Runtime_OS_is_linux())
            {
                // Example: "dir\sub" becomes "dir/sub", and a doubled "//" is collapsed once.
                folder_name = folder_name.Replace("\\", "/");
                folder_name = folder_name.Replace("//", "/");
            }
            else
            {
                folder_name = folder_name.Replace("/", "\\");
                // Only one pass is made, so "a\\\\\\b" (three separators) still keeps two. The
                // leading "\\\\" of a UNC path is put back after the pass.
                bool is_unc = folder_name.StartsWith("\\\\");
                folder_name = folder_name.Replace("\\\\", "\\");
                if (is_unc) { folder_name = "\\" + folder_name; }
            }

            string dir;
            try
            {
                // GetDirectoryName returns null for a root such as "C:\". A root is kept as it
                // is, as any other path with a folder part.
                dir = Path.GetDirectoryName(folder_name) ?? folder_name;
            }
            catch
            {
                // An invalid path makes GetDirectoryName throw; the empty dir then sends the name
                // to the executable's folder below.
                dir = "";
            }

            string file;
            try
            {
                file = Path.GetFileName(folder_name);
            }
            catch
            {
                // If this also throws, file stays empty and the result is the executable's folder
                // alone.
                file = "";
            }

            dir = dir.Trim(); 
            // Example on Windows: ".\reports" has directory "." and becomes the executable's
            // folder joined with "reports"; "C:\data\reports" has directory "C:\data" and is
            // returned as normalised.
            if (dir.Trim() == "" || dir == ".")
            {
                folder_name = Path.Combine(_SETTING_CURRENT_PATH, file);
            }

            return folder_name;
        }

        /// <summary>
        /// Maps any text to "true" or "false". Convert.ToBoolean accepts "true" or "false" in any
        /// case with surrounding spaces and gives false for null; anything else, such as "1" or "",
        /// throws and yields "false". Example: " TRUE " gives "true".
        /// </summary>
        private string _corrects_value_to_xml_boolean(string str_boolean)
        {
            bool r = false;

            try
            {
                r = Convert.ToBoolean(str_boolean);
            }
            catch
            {
                r = false;
            }

            return r.ToString().ToLower();
        }


        /// <summary>
        /// Returns str_value untouched, spaces included, unless it is empty or whitespace only, in
        /// which case str_default is returned; a null str_value throws on Trim and also yields
        /// str_default.
        /// </summary>
        private string _corrects_value_to_xml_default(string str_value, string str_default)
        {
            string r;

            try
            {
                if (str_value.Trim() == "")
                {
                    r = str_default;
                }
                else
                {
                    r = str_value;
                }
            }
            catch
            {
                r = str_default;
            }

            return r;
        }
    }
}
