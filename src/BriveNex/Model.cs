/*
 * Pulls fiscal report files (.pem) from a printer channel, sorts them into folders under the
 * user's Documents directory, and uploads them through AfipCommunication. The constructor creates
 * the folder tree. Downloads land in a temporary folder, and _download_move_files routes each file
 * by the report code in the first five characters of its name. _publish then walks the .pem files
 * in FolderDownload using the _to_upload_* cursor fields: it checks each file, requests a TRA for
 * the CUIT taken from the name, uploads with retries, and either moves the file to the published
 * folder or records the error in a side .xml metadata file. Each printer or AFIP operation loads
 * its own XmlConfig, builds a fresh channel from it, and mostly reports failure through a boolean
 * plus a ref message.
 */
using System;
using System.Collections.Generic;
using System.IO;


using System.Threading;
using System.Windows.Forms;
using System.Xml;



namespace BriveNex {
    /// <summary>
    /// Holds no printer or AFIP connection between calls: each operation below reads XmlConfig
    /// again and builds a new channel, so edited settings apply on the next call without
    /// restarting.
    /// </summary>
    class Model {
        //--------------- CONSTANTES ------------------
        private const string _FOLDER_AFIP_COMMUNICATION = "AfipCommunication";
        /// <summary>
        /// Passed as the third constructor argument of AfipCommunication in both
        /// CheckAfipCustomerKeys and _publish, so the two build their channel with the same value.
        /// </summary>
        private const string _AFIP_COMMUNICATION_TRA_unique_id = "1234554321";
        //
        private const string _FOLDER_REPORTS_DOWNLOADED_TMP = "ReportsDownloadedTMP";
        private const string _FOLDER_REPORTS_DOWNLOADED = "ReportsDownloaded";
        private const string _FOLDER_REPORTS_DOWNLOADED_CTD = "ReportsDownloadedCTD";
        private const string _FOLDER_REPORTS_PUBLISHED = "ReportsSubmit";

        /// <summary>
        /// Date given to both report_date_ini and report_date_end by GetInfoPEMfile when the report
        /// type is not 905, 908 or 909.
        /// </summary>
        private DateTime DATETIME_YEAR2000;

        //---------------  VARIABLES ------------------
        //
        public string FolderMyDocuments = "";
        /// <summary>
        /// Set once by _init_directories. FolderDownloadTMP is deleted and recreated at the start
        /// of each download, so anything left there is lost. FolderDownload receives 905 and 908
        /// reports and is the only folder _publish reads. FolderDownloadCTD receives 909 reports
        /// from both the download sort and the publish loop. FolderPublished receives uploaded
        /// files with their new metadata.
        /// </summary>
        public string FolderDownloadTMP = "";
        public string FolderDownload = "";
        public string FolderDownloadCTD = "";
        public string FolderPublished = "";

        /// <summary>
        /// Read by _publish only after a file fails; when true, the run stops at that file and
        /// returns false. It is set back to false only when the loop finishes normally, so a cancel
        /// that ends a run stays set for the next call.
        /// </summary>
        public Boolean CancelPublish = false;


        /// <summary>
        /// Appended to a .pem path to form the decoded XML path used by IsValidPEMfile and
        /// GetInfoPEMfile. _move_file_to_published_folder deletes that companion by the literal
        /// ".decode.xml", which equals this default.
        /// </summary>
        public string DecodePemFileExtension = ".decode.xml";
        //
        //
        private string _SETTING_CURRENT_PATH = "";
        private string _SETTING_MY_DOCUMENTS_PATH = "";

        /// <summary>
        /// Bare name of the file the publish loop is handling; written at the top of each iteration
        /// and left at the last name when the loop ends.
        /// </summary>
        public string PublishingCurrentFile = "";

        //
        private int _to_upload_counter = 0;
        /// <summary>
        /// Cursor over a snapshot of the .pem files in FolderDownload. _to_upload_start fills the
        /// array and the limit, _to_upload_next_file hands out entries and advances the counter,
        /// and _to_upload_end clears them. Because it is a snapshot, files moved out during the
        /// loop are not listed a second time.
        /// </summary>
        private int _to_upload_counter_limit = 0;
        private DirectoryInfo _to_upload_directory = null;
        private FileInfo[] _to_upload_files_list = null;
        //
        //
        public int UploadRetries = 3;
        /// <summary>
        /// Milliseconds slept after each failed upload attempt. UploadRetries above is overwritten
        /// by _publish from the config before any upload, so its initializer only holds until the
        /// first publish; with N retries a file gets at most N + 1 attempts.
        /// </summary>
        public int UploadRetriesSleep = 5000/* 5 seconds*/;

        

        //
        public string DocCTD_F8010_cod_909_label = "F8010 (Documentos todos)";
        /// <summary>
        /// Descriptions returned by _GetReportTypeDescription for report codes 909, 908 and 905
        /// respectively, and stored in InfoPEMfile.report_type_description.
        /// </summary>
        public string DocCTD_F8012_cod_908_label = "F8012 (Documentos A).";
        public string DocTOT_F8011_cod_905_label = "F8011 (Resumen de totales).";

        //---------------  SUBCLASS -------------------
        //
        public class InfoPEMfile
        {
            /// <summary>
            /// These defaults stand until GetInfoPEMfile overwrites them. A parse that fails midway
            /// leaves the fields set before the failing read, with the rest still at these values.
            /// </summary>
            public string cuit = "Desconocido";
            public string printer_pos = "";
            public string printer_serial = "";
            public int report_type = -1;
            public String report_type_description = "";
            public DateTime report_date_ini;
            public DateTime report_date_end;
        }
        //

        //---------------  CONSTRUCTOR ------------------

        public Model()
        {
            // Creates the Documents subfolders; an I/O exception there is not caught, so it
            // escapes the constructor and no Model is built.
            _init_directories();

        }

        //---------------  FUNCIONES PUBLICAS ------------------

        //--- Descargar -----
        public bool DescargarPeriodoPendiente(ref String error_msg)
        {
            // A pending-period download ignores the range, so from and to are passed as empty
            // strings.
            return _Descargar(ref error_msg, true, "", "");
        }

        public bool DescargarPeriodo(ref String error_msg, String from, String to)
        {
            return _Descargar(ref error_msg, false, from, to);
        }

        public bool ConfirmarDescarga(ref String error_msg, String to)
        {
            // The to value goes unchanged to the printer as the limit of documents to mark; see
            // _Confirmar.
            return _Confirmar(ref error_msg, to);
        }

        //--- Publicar -----
        public bool Publish(ref String error_msg)
        {
            // Runs one upload pass over FolderDownload; error_msg ends with either a summary or
            // the message of the file that stopped the run.
            return _publish(ref error_msg);
        }

        public bool CheckAfipCustomerKeys()
        {
            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    return false;
                }
                else
                {                    
                    // Load failures are caught below and reported only as false, with no message,
                    // since this method has no error parameter.
                    config.Load();
                }
            }
            catch
            {
                config = null;
                return false;
            }


            try
            {
                // Three constructor arguments are passed as empty strings; the proxy and security
                // settings come from the config, as in _publish.
                AfipCommunication c = new AfipCommunication(
                                            config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION,
                                            config._SETTING_XML_FOLDER_AFIP_COMMUNICATION,
                                            _AFIP_COMMUNICATION_TRA_unique_id,
                                            "", "", "",
                                            config._SETTING_XML_PROXY_ACTIVATE,
                                            config._SETTING_XML_PROXY_USER,
                                            config._SETTING_XML_PROXY_PASSWORD,
                                            config._SETTING_XML_PROXY_URL,
                                            config._SETTING_XML_SECURITY_INDEX
                                        );

            
                // The result of CUITsNeekKeys is returned as is; any exception from the
                // constructor or the call falls through to the final false.
                return c.CUITsNeekKeys();

            }
            catch
            {
            }

            return false;
        }

        

        //--- Test ------
        //
        public bool IsPEManMivolixMachine(String file_full_name)
        {
            String printer_serial = "";

            InfoPEMfile info = new Model.InfoPEMfile();

            // The decoded XML is tried first; when decoding or parsing fails, the serial is taken
            // from the file name instead.
            if (GetInfoPEMfile(file_full_name, ref info))
            {
                //
                printer_serial = info.printer_serial;
                //
                try
                {
                    // A serial shorter than 6 characters throws, becomes "", and is then rejected
                    // by IsSERIALanMivolixMachine.
                    printer_serial = printer_serial.Substring(0, 6);
                }
                catch
                {
                    printer_serial = "";
                }
            }
            else
            {

                // Intento obtener el número de serie del nombre del archivo
                String s = "";
                try
                {
                    // GetFileName strips any folder, so a bare name and a full path give the same
                    // result.
                    s = Path.GetFileName(file_full_name); // para ser consistentes aun si han mandado name y no fullname
                }
                catch
                {
                    s = "";
                }

                // An empty or all-blank name cannot hold a serial, so it is rejected before the
                // substring.
                s = s.Trim();
                if (s.Trim() == "")
                { 
                    return false; 
                }


                try
                {
                    // Takes the six characters at indexes 18 to 23 of the name. A name shorter
                    // than 24 characters throws, which leaves the serial empty, and the final
                    // check then rejects it.
                    printer_serial = s.Substring(18, 6);
                }
                catch
                {
                    printer_serial = "";
                }
            }

            // Both branches end with either an empty string or a six-character one, which is
            // judged by its prefix alone.
            return IsSERIALanMivolixMachine(printer_serial);

        }

        




        /// <summary>
        /// Fills target from the decoded report and returns true only when decoding, every field
        /// read and every conversion succeed. XmlSupport opens the decoded path produced by
        /// IsValidPEMfile; _move_file_to_published_folder later deletes that companion after a
        /// successful upload.
        /// </summary>
        public bool GetInfoPEMfile(String file_full_name, ref InfoPEMfile target)
        {
            string report_xml = "";
            string printer_serial_temp = "";
            string printer_serial = "";
            string aux = "";

            // report_xml receives the decoded path even when decoding fails, but it is used only
            // on success.
            if (IsValidPEMfile(file_full_name, ref report_xml) ==false)
            {
                return false;
            }

            try
            {
                // Any missing element or failed conversion below throws into the catch, so target
                // may be partly filled when false is returned.
                XmlSupport x = new XmlSupport(report_xml);

                //
                printer_serial_temp = x.GetValue("numeroSerieCF");               
                
                // --------------------------------------------------------------------------
                aux = x.GetValue("codigoFabricaCF");
                // The printer serial is built as factory code + brand code + model code + serial
                // number; for example the values A, B, C and 123 give "ABC123".
                // IsSERIALanMivolixMachine checks the first six characters of this string.
                printer_serial = aux;
                //
                aux = x.GetValue("codigoMarcaCF");
                printer_serial += aux;
                //
                aux = x.GetValue("codigoModeloCF");
                printer_serial += aux;
                //
                printer_serial += printer_serial_temp;
                //
                target.printer_serial = printer_serial;
                // --------------------------------------------------------------------------
                //
                target.printer_pos = x.GetValue("numeroPuntoVenta");
                //
                target.cuit = x.GetValue("cuitEmisor");
                //
                aux = x.GetValue("codigoTipoInfRep");
                // Non-numeric text, an empty string included, makes Convert.ToInt32 throw and ends
                // the parse with false.
                target.report_type = Convert.ToInt32(aux);
                target.report_type_description = _GetReportTypeDescription(target.report_type);
                //
                switch (target.report_type)
                {
                    // For 905 the dates are read as fechaZDesde and fechaZHasta, passing
                    // rangoEncontrado as the second GetValue argument.
                    case 905:
                        //
                        aux = x.GetValue("fechaZDesde", "rangoEncontrado");
                        target.report_date_ini = Convert.ToDateTime(aux);
                        //
                        aux = x.GetValue("fechaZHasta", "rangoEncontrado");
                        target.report_date_end = Convert.ToDateTime(aux);
                        //
                        break;
                    // 908 and 909 share one layout, with plain fechaDesde and fechaHasta elements.
                    case 908:
                    case 909:
                        //
                        aux = x.GetValue("fechaDesde");
                        target.report_date_ini = Convert.ToDateTime(aux);
                        //
                        aux = x.GetValue("fechaHasta");
                        target.report_date_end = Convert.ToDateTime(aux);
                        //
                        break;
                    // Unknown codes still parse successfully, with DATETIME_YEAR2000 as both dates
                    // and an empty description.
                    default:
                        target.report_date_ini = DATETIME_YEAR2000;
                        target.report_date_end = DATETIME_YEAR2000;
                        break;
                }

                //
                x = null;
            }
            catch
            {
                return false;
            }

            return true;
        }

        public bool IsSERIALanMivolixMachine(String serial_number)
        {
            try
            {
                // Substring throws for null or for strings shorter than six characters, and the
                // catch turns both into false.
                String x = serial_number.Substring(0, 6);

                // Only these two exact, case-sensitive prefixes are accepted.
                if (x == "EPEPAA")
                {
                    return true;
                }

                if (x == "EPSONN")
                {
                    return true;
                }
            }
            catch
            {

            }

            return false;
        }

        public Boolean IsValidPEMfile(String source, ref String target)
        {
            // target is set before decoding, so callers always get the derived path; for example
            // "C:\r\F.pem" becomes "C:\r\F.pem.decode.xml".
            target = source + DecodePemFileExtension;
            if (Tools.DecodePEMfile(source, target) == false)
            {
                return false;
            }

            return true;
        }


        //---------------------------------------
        //
        public Boolean IsThereReportsDonwloadedPendingToDelete()
        {       
            Boolean ret;

            // Procedimiento:
            // Obtengo externamente: 
            //      el numero de documento (que sera igual a la cantidad de documentos descargados en impresora)
            //      La fecha mas antigua de impresiones descargadas sin  confirmar
            // ( En la impresora se puede preguntar por la fecha mayor del ultimo doc descargado, pero hay que implementar 
            // eso en la controladora, asumo que esta fecha puede ser la del dia en que se opero)
            //
            // Si la cantidad de comprobantes descargados no confirmada sea mayor a 150 documentos, 
            // entonces recomendamos hacer una confirmacion…
            // O,
            // Sí la diferencia en días entre la fecha mayor fecha de un informe descargado, que ya se guardó en la compu donde se está operando y la fecha de la última máquina es superior a 180 días, se recomendará confirmar
            //

            String msg = "";
            // Both counters start at 0 and both dates at now. The printer queries below overwrite
            // them, and a failed query ends the method before any comparison.
            int impresora_last_document_number = 0;
            int impresora_last_downloaded_document = 0;
            //

            DateTime impresora_last_downloaded_document_date = DateTime.Now;
            DateTime impresora_last_RTC_datetime = DateTime.Now;
            //

            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                config = null;
                return false;
            }


            try
            {
                PrinterCommunication c = new PrinterCommunication(
                                            config._SETTING_XML_PRINTER_PORT,
                                            config._SETTING_XML_PRINTER_BAUDRATE,
                                            config._SETTING_XML_TIMEOUT,
                                            config._SETTING_XML_LOG_PRINTER_COMMUNICATION
                                        );

                // The three queries run in order, each only when the previous one succeeded; msg
                // collects the printer's error text but is never returned.
                ret = c.GetDownloadedWithoutMarked(ref msg, ref impresora_last_downloaded_document_date, ref impresora_last_downloaded_document);
                //
                if (ret == true)
                {
                    ret = c.GetRTC(ref msg, ref impresora_last_RTC_datetime);
                }
                //
                if (ret == true)
                {
                    // Asks the printer for its last document number, passing the type code "80".
                    ret = c.GetLastDocNumber(ref msg, "80", ref impresora_last_document_number);
                }
                //
                if (ret == true)
                {

                    Boolean critir1 = false;
                    // ------------------- Primer criterio --------------------
                    int diference = impresora_last_document_number - impresora_last_downloaded_document;
                    // Absolute value, so the order of the two numbers does not matter: a last
                    // number of 400 and a downloaded number of 220 give 180, which is above 150,
                    // so the first criterion holds.
                    diference = Math.Abs(diference);
                    //
                    if (diference > 150)
                    {
                        // Tienen más de 150 comprobantes pendientes para ser confirmados
                        critir1 = true;
                    }
                    //

                    // ------------------- Segundo criterio --------------------
                    Boolean critir2 = false;
                    //
                    double days = (impresora_last_RTC_datetime - impresora_last_downloaded_document_date).TotalDays;
                    // Whole and fractional days between the printer clock and the date returned by
                    // GetDownloadedWithoutMarked, in either direction; 181.5 passes, while exactly
                    // 180 does not.
                    days = Math.Abs(days);                    
                    if (days > 180)
                    {
                        // Pasó el tiempo para que el Organismo te recomiende hacer una confirmación.
                        critir2 = true;
                    }

                    // --------------- En definitiva -------
                    if ((critir1 == false) && (critir2 == false))
                    {
                        // When neither criterion holds, this exception is caught below and the
                        // method returns false. It returns true only when all three queries
                        // succeed and at least one criterion holds.
                        throw new Exception("Sin Recomendaciones respecto de confirmacion de descargas. (Ok!)");
                    }



                }
            }
            catch
            {
                return false;
            }

            // Reached with false when a printer query returned false, or with true when a
            // criterion matched.
            return ret;
        }


        public Boolean MarksDownloadedPendingToDelete()
        {
            Boolean ret;
            // Le decimos a la controladora que todos los que vienen hasta el 9999 (ultimo) los marque para eliminar
            // Idealmente se debiera pasar el 30 o 2000 (dependiendo de la que utilice el Banco y Finanzas)
            // pero bueno es igual, y ademas asi no hacemos otra confirmacion.

            String msg = "";

            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                config = null;
                return false;
            }


            try
            {
                PrinterCommunication c = new PrinterCommunication(
                                        config._SETTING_XML_PRINTER_PORT,
                                        config._SETTING_XML_PRINTER_BAUDRATE,
                                        config._SETTING_XML_TIMEOUT,
                                        config._SETTING_XML_LOG_PRINTER_COMMUNICATION
                                     );

                
                // Marks every downloaded document up to "9999" in a single call; an exception from
                // building the channel or from the call yields false.
                ret = c.MarkDownloadedToDelete(ref msg, "9999");

            }
            catch
            {
                ret = false;
            }

            return ret;
        }





        public Boolean ObtenerEstadoConexion(ref String error_msg)
        {
            Boolean ret;
            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    error_msg = "Error #010 - No se pudo crear el archivo de configuracion";
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                error_msg = "Error #030 - No se pudo cargar el archivo de configuracion";
                config = null;
                return false;
            }


            try
            {
                PrinterCommunication c = new PrinterCommunication(
                                                config._SETTING_XML_PRINTER_PORT,
                                                config._SETTING_XML_PRINTER_BAUDRATE,
                                                config._SETTING_XML_TIMEOUT,
                                                config._SETTING_XML_LOG_PRINTER_COMMUNICATION
                                             );
                //
                ret = c.GetStatusConection(ref error_msg);
                //
                if (ret == true)
                {
                    // The message from GetStatusConection is replaced with fixed status text in
                    // both cases, so callers only see connected or not connected.
                    error_msg = "Impresora conectada";
                }
                else
                {
                    error_msg = "Impresora no conectada";
                }


            }
            catch (Exception ex)
            {
                // Only an exception from the channel gets a numbered error; a plain false result
                // gets the status text above.
                error_msg = "ERROR #070 - " + ex.Message;
                ret = false;
            }

            return ret;
        }


        //---------------  FUNCIONES PRIVADAS ------------------

        //--- Descargar -----

        private string _GetReportTypeDescription(int report_type)
        {
            switch (report_type)
            {
                case 905:
                    return DocTOT_F8011_cod_905_label;
                case 909:
                    return DocCTD_F8010_cod_909_label;
                case 908:
                    return DocCTD_F8012_cod_908_label;
                default:
                    // Any other code yields an empty description.
                    return ""; 
            }
        }


        /// <summary>
        /// Order of work: load the config, build the printer channel, empty the temp folder,
        /// download into it, then sort the .pem files into FolderDownload or FolderDownloadCTD.
        /// Each stage returns false with a numbered message on failure; files sorted by earlier
        /// calls are not touched.
        /// </summary>
        private Boolean _Descargar(ref String error_msg, Boolean period_pending, String from, String to)
        {
            error_msg = "";

            //
            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    error_msg = "Error #310 - No se pudo crear el archivo de configuracion";
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                config = null;
                error_msg = "Error #330 - No se pudo cargar el archivo de configuracion";
                return false;
            }

            // Built outside any try, so an exception from the constructor leaves this method
            // instead of becoming an error message.
            PrinterCommunication printer_channel = new PrinterCommunication(
                                            config._SETTING_XML_PRINTER_PORT,
                                            config._SETTING_XML_PRINTER_BAUDRATE,
                                            config._SETTING_XML_TIMEOUT,
                                            config._SETTING_XML_LOG_PRINTER_COMMUNICATION
                                        );

            // The config is dropped once the channel exists; the later stages use only the folder
            // fields.
            config = null;


            //---------

            //---------

            try
            {
                // The recursive delete wipes files left by the previous download, including report
                // types the sort did not move. A missing folder or a locked file is ignored, and
                // the next step recreates the folder.
                Directory.Delete(FolderDownloadTMP, true);
            }
            catch
            {
            }

            try
            {
                // This is the only folder error the download reports; the create only runs if the
                // delete above removed the folder.
                if (Directory.Exists(FolderDownloadTMP) == false)
                {
                    Directory.CreateDirectory(FolderDownloadTMP);
                }                
            }
            catch
            {
                error_msg = "Imposible crear directorio temporal para descargas";
                return false;
            }



            //---------

            try
            {

                Boolean ret;

                // Both download calls write into FolderDownloadTMP; from and to are passed only
                // for a range download.
                if (period_pending)
                {
                    ret = printer_channel.DownloadPendingPeriod(
                                                ref error_msg,
                                                FolderDownloadTMP
                                            );
                }
                else
                {
                    ret = printer_channel.DownloadRange(
                                                ref error_msg,
                                                FolderDownloadTMP,
                                                from,
                                                to
                                            );
                }

                //
                if (ret == false)
                {
                    // error_msg already holds the channel's text, and the code is put in front of
                    // it, giving "ERROR #350. - " followed by that text.
                    error_msg = "ERROR #350. - " + error_msg;
                    return false;
                }
                //
            }
            catch (Exception ex)
            {
                error_msg = "ERROR #370. - " + ex.Message;
                return false;
            }

            //-------------



            //-------------

            try
            {
                // Failed moves inside the sort are swallowed there. Only an error listing the temp
                // folder, or taking the type code from a short name, reaches this catch.
                _download_move_files(FolderDownloadTMP, FolderDownload, FolderDownloadCTD);
            }
            catch (Exception ex)
            {
                error_msg = "ERROR #390. - " + ex.Message;
                return false;
            }

            //-------------

            error_msg = "Descarga sastifactoria.";

            // Success is reported even if some files could not be moved and stayed in the temp
            // folder.
            return true;
        }


        private Boolean _Confirmar(ref String error_msg, String to)
        {
            Boolean ret = false;

            //
            error_msg = "";

            //
            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    error_msg = "Error #710 - No se pudo crear el archivo de configuracion";
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                config = null;
                error_msg = "Error #730 - No se pudo cargar el archivo de configuracion";
                return false;
            }


            //----------
            try
            {

                PrinterCommunication printer_channel = new PrinterCommunication(
                                            config._SETTING_XML_PRINTER_PORT,
                                            config._SETTING_XML_PRINTER_BAUDRATE,
                                            config._SETTING_XML_TIMEOUT,
                                            config._SETTING_XML_LOG_PRINTER_COMMUNICATION
                                          );



                // to is passed through unchanged as the limit of documents to mark; a false result
                // keeps the channel's text behind the code prefix.
                ret = printer_channel.MarkDownloadedToDelete(ref error_msg, to);
                //
                if (ret == false)
                {
                    error_msg = "ERROR #750. - " + error_msg;
                    return false;
                }
                //
            }
            catch (Exception ex)
            {
                error_msg = "ERROR #770. - " + ex.Message;
                return false;
            }



            //-------------

           
            //-------------

            error_msg = "Confirmación sastifactoria.";

            return true;
        }



        //--- Init -----

        private void _init_directories()
        {
            String app_name = "";

            app_name = AppDomain.CurrentDomain.FriendlyName;
            // For example "App.vshost.exe" becomes "App.vshost" after ChangeExtension and "App"
            // after the Replace below, so both forms of the executable name map to one folder.
            app_name = Path.ChangeExtension(app_name, null); // remove the extension ".exe"
            // puede venir con el .vshost
            // remove the extension "vshost"
            app_name = app_name.Replace(".vshost", "");
            //
            app_name = app_name.Trim();


            //-----------------

            // Current executable path
            _SETTING_CURRENT_PATH = Path.GetDirectoryName(Application.ExecutablePath);
            
            // The application folder sits under the user's Personal (Documents) folder and is
            // named after the executable.
            _SETTING_MY_DOCUMENTS_PATH = Path.Combine(Path.Combine(
                                           System.Environment.GetFolderPath(Environment.SpecialFolder.Personal),
                                           app_name
                                        ));
            //
            // Folder Creating for my Documents if doesn't exist.
            if (Directory.Exists(_SETTING_MY_DOCUMENTS_PATH) == false)
            {
                Directory.CreateDirectory(_SETTING_MY_DOCUMENTS_PATH);
            }
            //
            FolderMyDocuments = _SETTING_MY_DOCUMENTS_PATH;
            //
            FolderDownloadTMP = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED_TMP);
            // Each subfolder is created only if missing, so existing contents are kept across
            // runs.
            if (Directory.Exists(FolderDownloadTMP) == false)
            {
                Directory.CreateDirectory(FolderDownloadTMP);
            }
            //
            FolderDownload = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED);
            if (Directory.Exists(FolderDownload) == false)
            {
                Directory.CreateDirectory(FolderDownload);
            }
            //
            FolderDownloadCTD = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_DOWNLOADED_CTD);
            if (Directory.Exists(FolderDownloadCTD) == false)
            {
                Directory.CreateDirectory(FolderDownloadCTD);
            }
            //
            FolderPublished = Path.Combine(_SETTING_MY_DOCUMENTS_PATH, _FOLDER_REPORTS_PUBLISHED);
            if (Directory.Exists(FolderPublished) == false)
            {
                Directory.CreateDirectory(FolderPublished);
            }           
 
        }


        /// <summary>
        /// Lists first and moves afterwards: the full names are copied into a list, so the folder
        /// can change while the loop runs. Only .pem files are listed, and each one's .txt
        /// companion is moved with it; other files stay in dfrom.
        /// </summary>
        private void _download_move_files(String dfrom, String dto, String dto_ctd)
        {
            DirectoryInfo directory = null;
            FileInfo[] files_list = null;

            List<String> files_list_string = null;

            // recorre carpeta
            directory = new DirectoryInfo(@dfrom);
            files_list = directory.GetFiles("*.pem");

            // Enumera archivos
            files_list_string = new List<string>();
            for (int i = 0; i < files_list.Length; i++)
            {
                files_list_string.Add(files_list[i].FullName);
            }
            //
            files_list = null;
            directory = null;

            // limpia memoria .net
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }


            //
            // Cicla archivos
            int doc_type = 0;
            String f1 = "";
            String f_full = "";
            String f_2 = "";
            //
            for (int i = 0; i < files_list_string.Count; i++)
            {
                //
                f_full = files_list_string[i];

                // Obtencion del Tipo de Docuemnto en base al PEM
                doc_type = _to_upload_get_doc_type_by_filename(f_full);

                //
                try
                {
                    f1 = Path.GetFileName(f_full); // para ser consistentes aun si han mandado name y no fullname
                }
                catch
                {
                    f1 = "";
                }



                // Mueve a una nueva carpeta segun tipo de doc
                switch (doc_type)
                {
                    // 905 and 908 go to dto (FolderDownload), where _publish picks them up, and
                    // 909 goes to dto_ctd. Other codes, including 0 for unrecognized names, leave
                    // the file in dfrom, which the next download empties.
                    case 905:
                    case 908:
                        // mueve a carpeta dto
                        f_2 = Path.Combine(dto, f1);
                        try
                        {                            
                            // A report of the same name already in the target folder is replaced,
                            // so the new one does not stay in the temp folder, which the next
                            // download empties.
                            File.Delete(f_2);
                            File.Move(f_full, f_2);

                        }
                        catch 
                        {
                        }
                        // mueve archivo de metadata, no hay test ya fallamos en mover el pem
                        try
                        {                            
                            // The .txt companion is moved in its own try, so it is attempted even
                            // when the .pem move failed; a missing companion is simply skipped.
                            File.Delete(f_2 + ".txt");
                            File.Move(f_full + ".txt", f_2 + ".txt");

                        }
                        catch
                        {
                        }
                        break;
                    //
                    case 909:
                        // mueve a carpeta dto ctd
                        f_2 = Path.Combine(dto_ctd, f1);
                        try
                        {
                            File.Delete(f_2);
                            File.Move(f_full, f_2);

                        }
                        catch
                        {
                        }
                        // mueve archivo de metadata, no hay test ya fallamos en mover el pem
                        try
                        {
                            File.Delete(f_2 + ".txt");
                            File.Move(f_full + ".txt", f_2 + ".txt");

                        }
                        catch
                        {
                        }                       
                        break;
                }
            }

            //
            files_list_string = null;
        }


        /// <summary>
        /// Maps the first five characters of the file name to a report code: F8010 to 909, F8011 to
        /// 905, F8012 to 908, and anything else to 0. For example "F8011_....pem" yields 905.
        /// </summary>
        private int _to_upload_get_doc_type_by_filename(String file_full_name)
        {
            String filename = "";
            try
            {
                filename = Path.GetFileName(file_full_name); // para ser consistentes aun si han mandado name y no fullname
            }
            catch
            {
                filename = "";
            }
            //

            if (file_full_name.Trim() == "") { 
                // Only an empty or blank argument returns 0 early; the test is made on the
                // argument, not on the extracted name.
                return 0; 
            }

            // Substring throws for names shorter than five characters; that exception is not
            // caught here and reaches the caller.
            String t = filename.Substring(0, 5).Trim();

            if (t == "F8010")
            {
                return 909;
            }
            else
                if (t == "F8011")
                {
                    return 905;
                }
                else
                    if (t == "F8012")
                    {
                        return 908;
                    }
                    else
                    
                        return 0;
        }

        //--- Publicar -----

        public Boolean _publish(ref String error_msg)
        {

            // retries_index first holds the retry count read from the config, then is reused as
            // the attempt counter for each file.
            int retries_index=0;
            Boolean upload_ok=false;

            //
            Boolean anyone_failed = false;

            String msg="";
            String upload_transactionnumber = "";
            String customer_cuit = "";
            String customer_cuit_to_upload = "";
            String customer_file_name = "";
            String customer_file_full_name = "";


            //
            String date;
            String time;




            //
            error_msg = "";

            //
            XmlConfig config = null;

            try
            {
                config = new XmlConfig();
                if (config == null)
                {
                    error_msg = "Error #910 - No se pudo crear el archivo de configuracion";
                    return false;
                }
                else
                {
                    config.Load();
                }
            }
            catch
            {
                config = null;
                error_msg = "Error #930 - No se pudo cargar el archivo de configuracion";
                return false;
            }



            //------------------------------------------------------
            // Verificacion de carpeta de almacenamiento de archivos ya publicados
            try
            {
                // The published folder is created again here in case it was removed after
                // construction.
                if (Directory.Exists(FolderPublished) == false)
                {
                    Directory.CreateDirectory(FolderPublished);
                }
            }
            catch
            {
                error_msg = "Imposible crear directorio para presentaciones";
                return false;
            }

            //
            retries_index = 0;
            try
            {
                // A missing or non-numeric retry setting gives 0 retries, which means one attempt
                // per file.
                retries_index = Convert.ToInt32(config._SETTING_XML_RETRY_AFIP_COMUNICATION_INDEX);
            }
            catch
            {
                retries_index = 0;
            }
            //
            UploadRetries = retries_index;




            // crear canal de comunicaciones a la AFIP, comun a todos los uploads

            AfipCommunication afip_channel = new AfipCommunication(
                                                    config._SETTING_XML_AFIP_WEBSERVER_PRODUCTION,
                                                    config._SETTING_XML_FOLDER_AFIP_COMMUNICATION,
                                                    _AFIP_COMMUNICATION_TRA_unique_id,
                                                    "", "", "",
                                                    config._SETTING_XML_PROXY_ACTIVATE,
                                                    config._SETTING_XML_PROXY_USER,
                                                    config._SETTING_XML_PROXY_PASSWORD,
                                                    config._SETTING_XML_PROXY_URL,
                                                    config._SETTING_XML_SECURITY_INDEX
                                                );



            bool _log = false;
            try
            {
                // Logging is on only when the setting parses as a boolean true; anything else
                // turns it off.
                _log = System.Convert.ToBoolean(config._SETTING_XML_LOG_AFIP_COMMUNICATION);

            }
            catch
            {
                _log = false;
            }

            afip_channel.SetLog(_log);

            // borrar puntero a configuracion, ya no se usa mas, se recuperaran los valores puntuales correspondientes
            config = null;


            //
            // Alenation para no bloquear AFIP
            upload_ok = false;
            retries_index = 0;
            // anyone_failed turns true on any file failure and decides the final message and
            // return value. _to_upload_start then snapshots FolderDownload; if listing fails, the
            // limit stays 0 and the loop body never runs.
            anyone_failed = false;
            //
            // Inicio para ciclar archivos a subir
            _to_upload_start();
            //
            while (_to_upload_next_file(ref customer_file_name, ref customer_file_full_name))
            {
                // Current File...
                PublishingCurrentFile = customer_file_name;

                // Salteo, porque los de Consumidor final no se suben
                int doc_ntype = _to_upload_get_doc_type_by_filename(customer_file_full_name);
                // 909 reports are not uploaded. They are moved to FolderDownloadCTD, with a random
                // suffix if the name is taken, so later runs do not list them, and no metadata is
                // written for them.
                if (doc_ntype == 909)
                {
                    // mueve para poder seguir trabajando   - como no lo suben queda el archivo publicado para siempre ahi -                     
                    _move_file_to_particular_folder(customer_file_full_name, FolderDownloadCTD);

                    // Salteamos al otro archivo

                    continue;
                }
                //
                

                // Verificar si PEM fiscal es correcto. return msg
                date = _get_date();
                time = _get_time();
                // Checks the printer serial prefix from the decoded report or, failing that, from
                // the file name. A rejected file stays in FolderDownload and is tried again on the
                // next run.
                if (IsPEManMivolixMachine(customer_file_full_name) == false)
                {
                    // El archivo del cliente que estamos intentando subir
                    // NO es un archivo pem de máquina mivolix.
                    anyone_failed = true;
                    //
                    msg = "El archivo .pem no pertenecea a una impresora fiscal marca MIVOLIX.";
                    // Errors go into a .xml beside the .pem, for example "X.pem.xml", appended to
                    // any earlier errors for that file.
                    _xml_metadata_create_log_error_description(customer_file_name, customer_file_full_name + ".xml", msg, date + " " + time);

                    // CancelPublish is only consulted after a failure, so a cancel request takes
                    // effect at the next failing file, not immediately.
                    if (CancelPublish == true)
                    {
                        // El usuario no desea seguir subiendo comprobantes
                        error_msg = msg;
                        return false;
                    }

                    // Salteamos al otro archivo
                    continue;
                }
                //



                // Iniciar canal de comunicaciones con entidad gubernamental
                //
                upload_ok = false;
                customer_cuit_to_upload = "";
                // customer_file_name is the bare name, so the CUIT is its characters at indexes 6
                // to 16.
                customer_cuit = _to_upload_get_cuit_by_filename(customer_file_name);
                // A failed TRA marks the run as failed, logs, and skips the file: the channel still
                // holds the settings of the last CUIT found, which must not upload this file.
                upload_ok = afip_channel.TRA(ref msg, ref customer_cuit_to_upload, customer_cuit);
                if (upload_ok == false)
                {
                    anyone_failed = true;

                    //
                    _xml_metadata_create_log_error_description(customer_file_name, customer_file_full_name + ".xml", msg, date + " " + time);
                    //
                    if (CancelPublish == true)
                    {
                        // El usuario no desea seguir subiendo comprobantes
                        error_msg = msg;
                        return false;
                    }

                    // Salteamos al otro archivo
                    continue;
                }





                //
                // Cargar comprobantes fiscales electronicos

                // Carga comprobantes con N reintentos
                retries_index = 0;
                upload_ok = false;


                // Attempts run while retries_index <= UploadRetries, and the counter is
                // incremented before each one. With UploadRetries at 3, the attempts are numbered
                // 1 to 4, so a file gets UploadRetries + 1 tries.
                while (((retries_index <= UploadRetries)) && (upload_ok == false))
                {
                    // Incremento reintentos
                    retries_index++;

                    // Cargar archivo, problemas de conexion
                    date = _get_date();
                    time = _get_time();
                    // date and time are refreshed before each attempt, so the published metadata
                    // and the error entries carry that attempt's own timestamp.
                    upload_ok = afip_channel.UPLOAD(ref msg, ref upload_transactionnumber, customer_cuit_to_upload, customer_file_name, customer_file_full_name);
                    //
                    if (upload_ok == false)
                    {
                        // Intentamos otra vez
                        // No interesa registrar cada intento fallido
                        // En el caso de tener cargas parciales medio incompletas
                        // se cargará en cada nueva ronda, y en tr_number se guardará el último                        
                       
                        // Dormir un poco este thread, para no estar bombardeando el servidor en modo loco
                        Thread.Sleep(UploadRetriesSleep);
                    }




                    // Every failed attempt, not only the last, appends an error entry and sets
                    // anyone_failed, and the sleep above also follows the final failed attempt. If
                    // a later attempt succeeds, the file is moved, but the run still reports
                    // failure.
                    if (upload_ok == true)
                    {
                        // Mueve archivo a carpeta de historico
                         _move_file_to_published_folder(customer_file_full_name, upload_transactionnumber, date);
                    }
                    else
                    {
                        // Error al cargar comprobantes.
                        anyone_failed = true;

                        // Save Metadata Xml  (combinacion de error)
                        //  
                        _xml_metadata_create_log_error_description(customer_file_name, customer_file_full_name + ".xml", msg, date + " " + time);

                        // Returning here skips _to_upload_end, so the cursor fields keep their
                        // values until the next _to_upload_start resets them; the error is also
                        // written to DebugLog.
                        if (CancelPublish == true)
                        {
                            // El usuario no desea seguir subiendo comprobantes
                            error_msg = msg;

                            string m2 = "- Error en archivo: " + customer_file_name  + Environment.NewLine + Environment.NewLine;
                            m2 += "- Detalle: " + msg;
                            DebugLog.Write(m2);

                            // As on the other failure paths, the whole run ends here, with this
                            // file's error as the message.
                            return false;
                        }

                    }
                } // end do while >>> retry, going back if fail

                //                

            } // Fin para ciclar archivos a subir
            //
            _to_upload_end();



            //------------------------------------------------------

            if (anyone_failed)
            {
                error_msg = "Publicación fallida, por favor verificar los errores e intente nuevamente";
            }
            else
            {
                error_msg = "Publicación exitosa";
            }

            //
            CancelPublish = false;
            // Returns true only when no file failed at any step; skipped 909 files do not count as
            // failures.
            return !(anyone_failed);
            //
        }

        private String _get_date()
        {
            String msg;

            // Obtiene fecha y hora correcta
            msg = " " + DateTime.Today.Year.ToString("D4") + "/" + DateTime.Today.Month.ToString("D2") + "/" + DateTime.Today.Day.ToString("D2");
            // The leading space is trimmed off, leaving a four-digit year, then a two-digit month
            // and a two-digit day, all joined by slashes.
            msg = msg.Trim();
            //
            return msg;
        }

        private String _get_time()
        {
            String msg;

            // 24-hour clock with seconds; callers join it to _get_date with a space.
            msg = " " + DateTime.Now.ToString("HH:mm:ss");
            msg = msg.Trim();
            //
            return msg;
        }


        private void _to_upload_start()
        {
            // The counters are reset first, so a failed listing leaves the limit at 0 and the
            // first _to_upload_next_file call returns false.
            _to_upload_counter = 0;
            _to_upload_counter_limit = 0;

            try
            {

                _to_upload_directory = new DirectoryInfo(@FolderDownload);
                // GetFiles fixes the list at this moment: files added later wait for the next run,
                // and files removed later can still be handed out.
                _to_upload_files_list = _to_upload_directory.GetFiles("*.pem");
                _to_upload_counter_limit = _to_upload_files_list.Length;



            }
            catch (Exception)
            {
                // Clears everything on failure, which also leaves the limit at 0.
                _to_upload_end();
            }

        }
        private void _to_upload_end()
        {
            //
            try
            {
                _to_upload_counter = 0;
                _to_upload_counter_limit = 0;
                _to_upload_files_list = null;
                _to_upload_directory = null;
            }
            catch
            {
            }

            //
            try
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }

        private Boolean _to_upload_next_file(ref String customer_file_name, ref String customer_file_full_name)
        {


            // Running out of files clears the cursor here, so the second _to_upload_end call from
            // _publish finds nothing left to clear.
            if (_to_upload_counter >= _to_upload_counter_limit)
            {
                _to_upload_end();
                return false;
            }

            try
            {
                // The bare name feeds the error metadata and the CUIT lookup, and the full name
                // feeds decoding, upload and moves; the counter advances only after both are read.
                customer_file_name = _to_upload_files_list[_to_upload_counter].Name;
                customer_file_full_name = _to_upload_files_list[_to_upload_counter].FullName;
                _to_upload_counter++;
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        private String _to_upload_get_cuit_by_filename(String file_full_name)
        {
            String filename = "";
            try
            {
                filename = Path.GetFileName(file_full_name); // para ser consistentes aun si han mandado name y no fullname
            }
            catch
            {
                filename = "";
            }
            //

            if (file_full_name.Trim() == "") { return ""; }

            try
            {
                // Takes 11 characters starting at index 6 of the argument as passed, trimmed. A
                // string shorter than 17 characters throws and yields "".
                return file_full_name.Substring(6, 11).Trim();
            }
            catch (Exception)
            {
                return "";
            }
        }

        //----- XML Metadata Helper
        private void _xml_metadata_create_log_error_description(String file_name, String file_full_name, String error_new, String datetime)
        {
            //
            String tmp = "";
            String tn = "";
            String ped = "";
            String pd = "";
            String p = "";

            // Only the existing error description is used; the other values read are discarded. A
            // missing or unreadable file leaves ped as "".
            _xml_metadata_file_get_info(file_full_name, ref tn, ref ped, ref pd, ref p);
            // Builds the new description by appending. With no earlier text, the result is " - D
            // T.- msg", where D T is the datetime passed in; with earlier text E, it is E, a
            // newline, then that same line.
            tmp = ped + (ped.Trim().Length > 0 ? Environment.NewLine : "") + " - " + datetime + ".- " + error_new;
            // Passes null for the other fields; when the file exists the update path leaves those
            // fields as they are, while a new file stores "".
            _xml_metadata_file_create(file_name, file_full_name, null, tmp, null, null);

        }

        private void _xml_metadata_file_get_info(String file_full_name, ref String transaction_number, ref String publication_error_description, ref String publication_date, ref String period)
        {

            // Only transaction_number is cleared up front and on failure; if loading fails, the
            // other ref values keep whatever the caller passed.
            transaction_number = "";

            XmlSupport xml = null;

            try
            {
                xml = new XmlSupport(file_full_name);
                transaction_number = xml.GetValue("publication_transaction_number");
                publication_error_description = xml.GetValue("publication_error_description");
                publication_date = xml.GetValue("publication_date");
                period = xml.GetValue("period");
                //
                xml = null;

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
                transaction_number = "";
            }
        }


        private void _xml_metadata_file_create(String file_name, String file_full_name, String publication_transaction_number, String publication_error_description, String publication_date, String period)
        {
            DebugLog.Write("debug5");
            try
            {
                XmlSupport xml = null;

                // Creation and update share this one entry point, so callers never check for the
                // file themselves.
                if (File.Exists(file_full_name))
                {                    
                    _xml_metadata_file_update(file_name, file_full_name, publication_transaction_number, publication_error_description, publication_date, period);
                    return;
                }

                //
                //
                DebugLog.Write("debug6");
                // file_name is stored too, so a new metadata file records the .pem name it belongs
                // to.
                xml = new XmlSupport(file_full_name);
                xml.SetValue("file_name", (file_name == null) ? ("") : (file_name));
                xml.SetValue("publication_transaction_number", (publication_transaction_number == null) ? ("") : (publication_transaction_number));
                xml.SetValue("publication_error_description", (publication_error_description == null) ? ("") : (publication_error_description));
                xml.SetValue("publication_date", (publication_date == null) ? ("") : (publication_date));
                xml.SetValue("period", (period == null) ? ("") : (period));
                //
                DebugLog.Write("debug7");
                //
                try
                {
                    xml = null;
                    GC.Collect();
                    GC.WaitForPendingFinalizers();
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_create() - Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes all five keys through SetValue, passing nulls on to XmlSupport unchanged. Any
        /// exception is logged and swallowed, so callers cannot tell whether the update happened.
        /// </summary>
        private void _xml_metadata_file_update(String file_name, String file_full_name, String publication_transaction_number, String publication_error_description, String publication_date, String period)
        {
            XmlSupport xml = null;

            // Each incoming value is logged before writing, directly after its key name with no
            // separator.
            DebugLog.Write("file_name" + file_name);
            DebugLog.Write("publication_transaction_number" + publication_transaction_number);
            DebugLog.Write("publication_error_description" + publication_error_description);
            DebugLog.Write("publication_date" + publication_date);
            DebugLog.Write("period" + period);


            try
            {
                //
                xml = new XmlSupport(file_full_name);
                xml.SetValue("file_name", file_name);
                xml.SetValue("publication_transaction_number", publication_transaction_number);
                xml.SetValue("publication_error_description", publication_error_description);
                xml.SetValue("publication_date", publication_date);
                xml.SetValue("period", period);
                //
                xml = null;
            }
            catch (Exception ex)
            {
                DebugLog.Write("_xml_metadata_file_update() - Error: " + ex.Message);
            }
            //
            //
            try
            {
                xml = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
            }
        }

        private void _move_file_to_particular_folder(String from_file_full_name, String target_folder)
        {

            String name = "";
            String ext = "";

            String overwrite_target_file = "";

            //
            name = Path.GetFileName(from_file_full_name);
            // ext is the source's extension, reused in a collision name so the name still ends
            // with it.
            ext = Path.GetExtension(from_file_full_name);
            //

            overwrite_target_file = Path.Combine(target_folder, name);

            try
            {
                if (File.Exists(overwrite_target_file))
                {
                    // Random number to avoid primary key collision
                    Random r = new Random();
                    int my_id = r.Next();
                    // If "X.pem" exists and r.Next() returns 42, the target becomes
                    // "X.pem.collision.random.42.pem"; a new Random is made on each call.
                    overwrite_target_file = overwrite_target_file + ".collision.random." + my_id.ToString() + ext;
                }

                // Any failure is swallowed and the file stays where it was; in _publish, a 909
                // file left in FolderDownload is handled again on the next run.
                File.Move(from_file_full_name, overwrite_target_file);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads the period from the temporary metadata, deletes the .xml, .txt and .decode.xml
        /// companions, picks a free target name, moves the .pem, then writes fresh metadata beside
        /// the moved file. Any exception is logged and swallowed, so _publish treats the upload as
        /// done even if the move failed.
        /// </summary>
        private void _move_file_to_published_folder(String customer_file_full_name, String customer_file_transaction_number, String publication_date)
        {

            String file_name = "";
            String file_ext = "";
            String error_ = "";
            String period = "";
            String file_target_full_name = "";
            //
            try
            {                
                file_name = Path.GetFileName(customer_file_full_name);
                file_ext = Path.GetExtension(customer_file_full_name);
                file_target_full_name = Path.Combine(FolderPublished, file_name);

                // Metadatos, datos
                String metadata_file = customer_file_full_name + ".xml";
                // One variable receives the transaction number, error and date and is then
                // discarded; only the period is carried into the new metadata.
                _xml_metadata_file_get_info(metadata_file, ref error_, ref error_, ref error_, ref period);
                // remove temporal metadata
                try
                {
                    // The earlier error history for the file is dropped with this metadata once
                    // the upload has succeeded.
                    System.IO.File.Delete(metadata_file);
                }
                catch
                {

                }


                // Metadatos, imagenes ajuntas
                //
                
                // F8080 - DID00000000000ID9999D..._999999999999_... .pem.txt
                String t = customer_file_full_name + ".txt";
                try
                {
                    System.IO.File.Delete(t);
                }
                catch
                {
                }
                

                // Decode PEM file subproduct
                String pem_decode_subproduct = customer_file_full_name + ".decode.xml";
                try
                {
                    System.IO.File.Delete(pem_decode_subproduct);
                }
                catch
                {
                }



                // Uses the same collision naming as _move_file_to_particular_folder, for example
                // "X.pem.collision.random.42.pem".
                if (File.Exists(file_target_full_name))
                {
                    // Random number to avoid primary key collision
                    System.Random r = new Random();
                    int my_id = r.Next();
                    file_target_full_name = file_target_full_name + ".collision.random." + my_id.ToString() + file_ext;
                }


                // PEM file
                System.IO.File.Move(customer_file_full_name, file_target_full_name);
                // The new metadata is named after the final target, any collision suffix included.
                // It holds the transaction number, an empty error and the upload's date without a
                // time.
                _xml_metadata_file_create(file_name, file_target_full_name + ".xml", customer_file_transaction_number, "", publication_date, period);
                //
            }
            catch (Exception ex)
            {
                // Both source and target paths are logged, so a file left behind in FolderDownload
                // can be traced.
                DebugLog.Write("_move_file_to_published_folder() - FileFrom: " + customer_file_full_name + " - FileTo: " + file_target_full_name + " - Error: " + ex.Message);
            }

        }
    }
}
