/*
 * Keeps per-CUIT signing settings as subfolders of a base communication folder and uploads files
 * through an external AFIP driver. Each subfolder holds a cuit_info.xml with a company, its CUIT,
 * the CUIT to upload under, and a certificate path and password. GetCuitInfoList reads these
 * files, UpdateCuitInfo and DeleteCUITInfo write and remove them, and SetCUIT (also reached
 * through TRA) copies one entry into instance fields. UPLOAD reads those fields and passes them to
 * the driver's PublishReport. The private ticket path builds a login request XML, signs it as CMS
 * (openssl on Linux, SignedCms on Windows), exchanges it at the login service and caches the reply
 * in TokenSign.xml, reusing it until its expirationTime passes; every one of those files lives in
 * the working folder that SetCUIT selects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ServiceModel;
using System.IO;
using System.Xml;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography.Pkcs;
using System.ServiceModel.Channels;
using BriveNex.AFIP_wsdl;
using BriveNex.AFIP_wsdl_test;
using System.Windows.Forms;

namespace BriveNex
{
    /// <summary>
    /// One instance holds the settings of a single selected CUIT at a time; SetCUIT overwrites
    /// them, so each later signing or upload step uses whichever CUIT was selected last.
    /// </summary>
    class AfipCommunication
    {
        /// <summary>
        /// Uploads are published through the AFIP driver library.
        /// </summary>
        private const bool USES_MIVOLIX_AFIP_DRIVER_DLL = true;

        /// <summary>
        ///  Default provided 
        /// </summary>
        public struct CuitInfo
        {
            public string company; // Name Company linked to the CUIT
            public string cuit;  // CUIT (declared into the file name customer.cuit)
            public string cuit_afip; // CUIT to publish on Mivolix Conect
            public string signer_file_name; // Path... company_signer.pfx
            public string signer_file_password;
            public string folder; // Path... C:\ProgramData\Mivolix\VelsaRex\afip_communication\20111111111
        }
        /// <summary>
        /// Default provided 
        /// </summary>
        private const string TRA_FNAME = "LoginTicketRequest.xml";        
        /// <summary>
        /// Both signing paths leave the signed request base64-encoded in this file, and manage_TRA
        /// reads it back from here, so the login step does not depend on the platform.
        /// </summary>
        private const string TRA_FNAME_SIGN_B64 = "LoginTicketRequest.xml.cms.b64";
        /// <summary>
        /// Caches the login service reply; is_TRA_expired reads expirationTime from it and
        /// manage_TRA reads token and sign from it.
        /// </summary>
        private const string TOKEN_SIGN_FNAME = "TokenSign.xml"; 
        /// <summary>
        /// Holds the binary DER output of the openssl signing step on Linux, which the following
        /// base64 step turns into the .b64 file.
        /// </summary>
        private const string TRA_FNAME_SIGN = "LoginTicketRequest.xml.cms";
        /// <summary>
        /// Hour offsets added to the current local time in create_TRA: generationTime goes one hour
        /// back and expirationTime twelve hours ahead.
        /// </summary>
        private const int CONFIG_XML_TRA_gen_time_hours_adjust = -1; 
        private const int CONFIG_XML_TRA_exp_time_hours_adjust = 12; 
        /// <summary>
        /// Written as the service element through WriteNmToken, which requires a valid XML name
        /// token.
        /// </summary>
        private const string CONFIG_XML_TRA_service = "djprocessorcontribuyente_cf";
        /// <summary>
        /// Base folder; each CUIT has its own subfolder below it, and GetCuitInfoList scans only
        /// those subfolders.
        /// </summary>
        private string _SETTING_XML_FOLDER_AFIP_COMMUNICATION = "";        
        private string _SETTING_XML_TRA_unique_id = "";
        /// <summary>
        /// Read only by sign_TRA_linux, where it is passed to openssl as the -inkey file.
        /// </summary>
        private string _SETTING_XML_TRA_private_key_file_name = "";
        private string _SETTING_XML_TRA_signer_file_name = "";
        /// <summary>
        /// The constructor takes no password, so this is filled only by SetCUIT; loading the PFX on
        /// Windows and publishing both read it.
        /// </summary>
        private string _SETTING_XML_TRA_signer_file_password = "";
        private string _SETTING_XML_CUSTOMER_CUIT = "";
        /// <summary>
        /// The CUIT handed to the driver as the upload CUIT; SetCUIT replaces it with the entry's
        /// cuit_afip.
        /// </summary>
        private string _SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = "";
        /// <summary>
        /// Working folder for LoginTicketRequest files and TokenSign.xml; the constructor sets base
        /// folder plus CUIT, and SetCUIT replaces it with the directory the entry was read from.
        /// </summary>
        private string _SETTING_XML_CUSTOMER_CUIT_FOLDER = "";
        /// <summary>
        /// token and sign are filled by manage_TRA from TokenSign.xml and passed on by UPLOAD.
        /// </summary>
        private string token;
        private string sign;
        /// <summary>
        /// Selects the production or test service clients and the PRODUCCION or DEMO label in
        /// messages.
        /// </summary>
        private bool _WEBSERVER_PRODUCTION = true;
        private bool _SETTING_PROXY_ACTIVATE = false;
        private string _SETTING_PROXY_USER = "";
        private string _SETTING_PROXY_PASSWORD = "";
        private string _SETTING_PROXY_URL = "";
        /// <summary>
        /// Parsed from security_level and passed unchanged to the driver.
        /// </summary>
        private int _SETTING_SECURITY_INDEX = 0;
        /// <summary>
        /// Passed to the driver as its log flag on each upload.
        /// </summary>
        private bool _COMMUNICATION_LOG = false;

        /// <summary>
        /// Default provided !   
        /// </summary>
        /// <param name="werbserver_production"></param>
        /// <param name="folder_afip_communication"></param>
        /// <param name="TRA_unique_id"></param>
        /// <param name="TRA_signer_file_name"></param>
        /// <param name="cuit"></param>
        /// <param name="cuit_to_upload"></param>
        public AfipCommunication(
            string werbserver_production,
            string folder_afip_communication, 
            string TRA_unique_id, 
            string TRA_signer_file_name, 
            string cuit, 
            string cuit_to_upload,
            string proxy_is_actived,
            string proxy_user,
            string proxy_pass,
            string proxy_url,
            string security_level
            )
        {
            // --------------------------------------
            // Read setup
            // --------------------------------------
            this._SETTING_XML_FOLDER_AFIP_COMMUNICATION = folder_afip_communication;        
                 this._SETTING_XML_TRA_unique_id = TRA_unique_id;
            this._SETTING_XML_TRA_signer_file_name = TRA_signer_file_name;        
        this._SETTING_XML_CUSTOMER_CUIT = cuit;
        this._SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = cuit_to_upload;
              // Path.Combine uses the CUIT text as a subfolder name; SetCUIT later replaces this
              // with the folder actually found on disk.
              this._SETTING_XML_CUSTOMER_CUIT_FOLDER = System.IO.Path.Combine(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION, cuit);

             // Proxy credentials are cleared first so they stay empty unless the activation flag
             // parses as true.
             this._SETTING_PROXY_USER = "";
             this._SETTING_PROXY_PASSWORD = "";
             this._SETTING_PROXY_URL = "";

             bool bis;            
             try {
                 // Convert.ToBoolean accepts "true" or "false" in any letter case and turns null
                 // into false; any other text throws, and the catch leaves the proxy off.
                 bis = Convert.ToBoolean(proxy_is_actived);
             } catch {
                 bis = false;
             }
             this._SETTING_PROXY_ACTIVATE = bis;
             if (this._SETTING_PROXY_ACTIVATE)
             {
                 this._SETTING_PROXY_USER = proxy_user;
                 this._SETTING_PROXY_PASSWORD = proxy_pass;
                 this._SETTING_PROXY_URL = proxy_url;
             }

             int isecu;
             try {
                 // Non-numeric text throws and falls back to 0; null converts to 0 without
                 // throwing.
                 isecu = Convert.ToInt32(security_level);
             } catch  {
                 isecu = 0;
             }
             this._SETTING_SECURITY_INDEX = isecu;
        

                bool bweb;
                try
                {
                    // Only a string that cannot be parsed, such as "yes", reaches the catch and
                    // selects production; null converts to false and selects the test service.
                    bweb = Convert.ToBoolean(werbserver_production);
                }
                catch
                {
                    bweb = true;
                }
                this._WEBSERVER_PRODUCTION = bweb;


            // A failure to create the base folder is ignored; GetCuitInfoList and SetCUIT then
            // find no folder and report no entries.
            if (!Directory.Exists(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                    try {
                        Directory.CreateDirectory(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION);
                    } catch {
                    }
            }

                  if (this._WEBSERVER_PRODUCTION)
                  { 
                      DebugLog.Write("AfipCommunication.cs    AfipCommunication()    _WEBSERVER_PRODUCTION = True   ¡¡¡¡WEBSERVER AFIP PRODUCTION!!!!"); 
                  }
                  else
                  {
                      DebugLog.Write("AfipCommunication.cs    AfipCommunication()    _WEBSERVER_PRODUCTION = False   ¡¡¡¡WEBSERVER AFIP DEMO!!!!");
                  }
        }

        /// <summary>
        /// Default provided 
        /// Activate or deactivate (enable) XML logs on communication process
        /// </summary>
        /// <param name="enable"></param>
        public void SetLog(bool enable)
        {
            // manage_UPLOAD reads this field at call time, so the change applies from the next
            // upload on.
            this._COMMUNICATION_LOG = enable;
        }

        /// <summary>
        /// Default provided !   
        /// </summary>
        /// <returns></returns>
        public bool CUITsNeekKeys()
        {
            // A null list means the base folder is missing or has no subfolder with a usable
            // cuit_info.xml.
            List<CuitInfo> cuit_info_list = GetCuitInfoList(); // If not throw

            if (cuit_info_list == null)
            {
                return true;
            } 

            for (int it = 0; it < cuit_info_list.Count; it++)
            {
                // Returns false at the first entry whose signer file exists, so true comes back
                // only when every listed entry lacks its file; for two entries where only the
                // second has a file, the result is false.
                if (File.Exists(cuit_info_list[it].signer_file_name)) { return false; }
                }

            return true;
        }

        /// <summary>
        /// Return list with structures CUIT info
        /// </summary>
        /// <returns></returns>
        public List<CuitInfo>GetCuitInfoList()
        {
            string cuit;
            string folder;
            string filename;
            XmlSupport xs = null;
            
            List<CuitInfo> cuit_list;
            CuitInfo info;

            // --------------------
            // Check base filder
            // --------------------

            if (!Directory.Exists(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                // A missing base folder gives null instead of an empty list, and so do a folder
                // without subfolders and a scan that finds no usable entry.
                return null;
            }
            string[] listFolder = Directory.GetDirectories(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION);
            if (listFolder.Length == 0)
            {
                return null;
            }
            cuit_list = new List<CuitInfo>();
            for (int it = 0; it < listFolder.Length; it++)
            {
                try {
                    folder = Path.GetFileName(listFolder[it]);
                    // A subfolder name shorter than 11 characters, such as "tmp", makes Substring
                    // throw, and the outer catch skips that folder.
                    cuit = folder.Substring(0, 11);
                    filename = Path.Combine(listFolder[it], "cuit_info.xml");
                    // Subfolders without cuit_info.xml are passed over silently.
                    if (File.Exists(filename))
                    {
                        // --------------------
                        // File exists
                        // --------------------
                        xs = new XmlSupport(filename);

                        info = new CuitInfo();
                        info.company = xs.GetValue("company");
                        info.cuit = xs.GetValue("cuit");
                        info.cuit_afip = xs.GetValue("cuit_afip");
                        info.signer_file_name = xs.GetValue("signer_file_name");
                        info.signer_file_password = xs.GetValue("signer_file_password");
                        // folder comes from the directory that was scanned, not from the folder
                        // value stored in the XML.
                        info.folder = listFolder[it];

                        // Entries with a blank cuit are left out of the list, so SetCUIT can never
                        // select them.
                        if (info.cuit.Trim() != "")
                        {
                            cuit_list.Add(info);
                           } else
                        {
                            // No está completo => No la incluye en la lista
                           }

                        xs = null;
                        try
                        {
                            // Forces a collection and waits for pending finalizers before the next
                            // folder is read, so anything the dropped XmlSupport left for
                            // finalization is processed first.
                            System.GC.Collect();
                            System.GC.WaitForPendingFinalizers();
                        }
                        catch { };
                    }
                } catch {
                    // Any failure while reading one folder only skips that folder; the loop
                    // continues with the rest.
                    xs = null;
                    try
                    {
                        System.GC.Collect();
                        System.GC.WaitForPendingFinalizers();
                    }
                    catch { };
                }
                }
            listFolder = null;
            // Callers test only for null, so an empty result is turned into null as well.
            if (cuit_list.Count == 0)
            {
                cuit_list = null;
                return null;
            }
                return cuit_list;
            
        }

        /// <summary>
        /// Default provided !   
        /// </summary>
        /// <param name="info"></param>
        /// <param name="new_signer_file_name"></param>
        public void UpdateCuitInfo(CuitInfo info, string new_signer_file_name)
        {
            XmlSupport xs = null;
            // The list is read before anything is written, so it reflects the certificate path
            // stored before this update.
            List<CuitInfo> current_cuit_list = this.GetCuitInfoList();
            string current_signer_file_name = "";
            string cuit_folder;
            
            // --------------------
            // Check base filder
            // --------------------
            if (!Directory.Exists(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                // Unlike the constructor, a failure to create the base folder here propagates to
                // the caller.
                Directory.CreateDirectory(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION);                
            }
            cuit_folder = Path.Combine(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION, info.cuit);
            try {
               // Creating a folder that already exists is not an error; any other failure is
               // swallowed, and the XML write below then fails silently.
               Directory.CreateDirectory(cuit_folder);
            }
            catch{ 

            } 

             if (current_cuit_list != null)
             {  
                   // Find on a list of structs returns a default CuitInfo when nothing matches, so
                   // for a new CUIT this name is null, and deleting it below throws and is
                   // swallowed.
                   current_signer_file_name = current_cuit_list.Find(x => x.cuit == info.cuit).signer_file_name;
             }

             // Different paths mean a new certificate source: the target and the previously stored
             // file are removed, then the source is copied to the target path.
             if (new_signer_file_name != info.signer_file_name)
             {
                try
                {
                    // File.Copy does not overwrite, so an existing target must be removed first or
                    // the copy would fail.
                    File.Delete(new_signer_file_name);
                }
                catch{};

                try 
                { 
                    File.Delete(current_signer_file_name);
                }
                catch{}; 

                 try 
                { 
                    File.Copy(info.signer_file_name, new_signer_file_name);
                } catch 
                {
                    // A failed copy stores an empty certificate name, which CUITsNeekKeys then
                    // sees as a missing file.
                    new_signer_file_name = "";
                } 
             } else
             {
                // When source and target are the same path, the name is kept only if that file
                // exists.
                if (!File.Exists(new_signer_file_name)) { new_signer_file_name = ""; }
             }
             // info is a struct passed by value, so this changes only the local copy that is
             // written below; the caller's value keeps the old path.
             info.signer_file_name = new_signer_file_name;

            try {
                // Errors while writing the XML are swallowed, so the caller gets no sign of a
                // failed save.
                string cuit_info_file = Path.Combine(cuit_folder, "cuit_info.xml");
                xs = new XmlSupport(cuit_info_file);
                xs.SetValue("company", info.company);
                xs.SetValue("cuit", info.cuit);
                xs.SetValue("cuit_afip", info.cuit_afip);
                xs.SetValue("signer_file_name", info.signer_file_name);
                xs.SetValue("signer_file_password", info.signer_file_password);
                // The stored folder is the path built here; GetCuitInfoList ignores it and uses
                // the scanned directory instead.
                xs.SetValue("folder", cuit_folder);
            } catch{}

            xs = null;
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch { };
        }

        /// <summary>
        /// Default provided 
        /// </summary>
        /// <param name="cuit"></param>
        public void DeleteCUITInfo(string cuit)
        {
            // The list is read before cuit_info.xml is deleted, because afterwards this CUIT would
            // no longer be listed and its certificate path would be lost.
            List<CuitInfo> current_cuit_list = this.GetCuitInfoList();
            string cuit_folder = Path.Combine(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION, cuit);
                      
            string cuit_info_file = Path.Combine(cuit_folder, "cuit_info.xml");
            try {
                // A missing file or folder here is ignored.
                File.Delete(cuit_info_file);
            } catch { 
            };

            try {
                // Directory.Delete without recursion fails while the folder still holds files. The
                // catch then removes the stored certificate, when the CUIT was listed with one, and
                // retries once. A second failure propagates to the caller.
                Directory.Delete(cuit_folder);
            } catch { 
                // If the CUIT is not listed, Find returns a default entry whose name is null, and
                // a null list gives null through ?., so in both cases no retry happens and the
                // failure is swallowed.
                string signer_file_name = current_cuit_list?.Find(x => x.cuit == cuit).signer_file_name;
                if (signer_file_name != null)
                {
                    File.Delete(signer_file_name);
                    Directory.Delete(cuit_folder);
                }
            }
        }

        /// <summary>
        /// Default provided !   
        /// </summary>
        /// <param name="cuit"></param>
        /// <param name="cuit_to_AFIP"></param>
        /// <returns></returns>
        public bool SetCUIT(string cuit, ref string cuit_to_AFIP)
        {
            if (!Directory.Exists(this._SETTING_XML_FOLDER_AFIP_COMMUNICATION))
            {
                return false;
            }
            List<CuitInfo> cuit_info_list = GetCuitInfoList();
            if (cuit_info_list == null)
            { 
                return false;
            }
            for (int it = 0; it < cuit_info_list.Count; it ++)
            {
                // Exact string comparison; the first matching entry wins and later duplicates are
                // ignored.
                if (cuit_info_list[it].cuit == cuit)
                {
                    // All later signing, ticket and upload steps read these fields, so they follow
                    // the entry selected here.
                    this._SETTING_XML_CUSTOMER_CUIT = cuit_info_list[it].cuit;
                    this._SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD = cuit_info_list[it].cuit_afip;
                    this._SETTING_XML_TRA_signer_file_name = cuit_info_list[it].signer_file_name;
                    this._SETTING_XML_TRA_signer_file_password = cuit_info_list[it].signer_file_password;
                    this._SETTING_XML_CUSTOMER_CUIT_FOLDER = cuit_info_list[it].folder;
                    // The ref output is set only on a match; when false is returned it keeps the
                    // caller's value.
                    cuit_to_AFIP = cuit_info_list[it].cuit_afip;
                    return true;
                }
            }
            return false;            
        }

     
       /// <summary>
       /// Default provided 
       /// </summary>
       /// <param name="result_description"></param>
       /// <param name="customer_to_upload_cuit"></param>
       /// <param name="customer_from_file_name_cuit"></param>
       /// <returns></returns>
        public bool TRA( 
            ref string result_description, 
            ref string customer_to_upload_cuit,
            string customer_from_file_name_cuit
            ) 
        { 
            bool bres = false; 
            result_description = "";
             
            // Only selects the CUIT through SetCUIT and requests no ticket itself; on success
            // customer_to_upload_cuit receives the entry's cuit_afip.
            bres = this.SetCUIT(customer_from_file_name_cuit, ref customer_to_upload_cuit);

            if (!bres)
            {                
                result_description = "ERROR - CUIT: " + customer_from_file_name_cuit + " imposible de encontrar el CUIT en la base de datos.";
                DebugLog.Write(result_description);
                return false;
            }

            return true;
        }

       /// <summary>
        /// Default provided 
       /// </summary>
       /// <param name="result_description"></param>
       /// <param name="transaction_number"></param>
       /// <param name="cuit"></param>
       /// <param name="file_name"></param>
       /// <param name="file"></param>
       /// <returns></returns> 
        public bool UPLOAD(ref string result_description, ref string transaction_number, string cuit, string file_name, string file)
        {
            bool bres = false;

            try
            {
                // Uses the token and sign fields as left by manage_TRA, with the certificate,
                // password and upload CUIT copied by SetCUIT, so TRA or SetCUIT has to run first.
                bres = manage_UPLOAD(ref result_description, ref transaction_number, this.token, this.sign, cuit, file_name, file);
            } catch (System.Exception ex)
            {
                // Any exception becomes a false result with its message, so callers never see a
                // throw from the upload.
                result_description = "UPLOAD() Error: " + ex.Message;
                DebugLog.Write(result_description);
                return false;
            }
            if (bres)
            {
                DebugLog.Write("UPLOAD() OK!. File: " + file);
                DebugLog.Write("UPLOAD() OK!. File Transaction n.: " + transaction_number);
            }
            else
            {
                DebugLog.Write("UPLOAD() Faild. File: " + file);
                DebugLog.Write("UPLOAD() Faild.  Msg: " + result_description);
            }
            return bres;
        }


        // --------------------------
        // Manage Certificate 
        // --------------------------
        private bool manage_TRA(ref string result_description)
        {
            string  tra_in, tra_out;
            // Prefixed to every error message so the log shows which service failed.
            string websrv_type_label = (this._WEBSERVER_PRODUCTION) ? " (PRODUCCION) " : " (DEMO) ";

            result_description = "";

            // Comming
            DebugLog.Write("_WEBSERVER_PRODUCTION: " + this._WEBSERVER_PRODUCTION.ToString());
            // Chequear el token: si expiró o no está, genera un TRA firmado y genera el token
            if (this.is_TRA_expired())
            {
                // Reached when TokenSign.xml is missing, unreadable or past its expirationTime;
                // the steps run in order create, sign, read, login, save, and each stops with
                // false and a message on failure.
                DebugLog.Write("create_TRA()");
                // Create the TRA standard XML and write it
                try {
                    this.create_TRA();
                } catch (System.Exception ex)
                {
                    result_description = websrv_type_label + "create_TRA() Error: " + ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }

                DebugLog.Write("sign_TRA()");
                // sign the TRA XML
                try {
                    this.sign_TRA();
                } catch (System.Exception ex)
                {
                    result_description = websrv_type_label + "sign_TRA() Error: " + ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }


                // read the signed TRA XML
                try {
                    // Reads the .b64 file that either signing path wrote into the current CUIT
                    // folder.
                    string tra_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN_B64);                 
                    using (StreamReader sr = new StreamReader(tra_fname)) 
                    {
                        tra_in = sr.ReadToEnd();
                    }
                    // openssl base64 wraps its output over several lines; removing the newlines
                    // gives the single string loginCms expects, and the Windows output has none to
                    // remove.
                    tra_in = tra_in.Replace("\n", "");
                } catch (System.Exception ex)
                {
                    result_description = websrv_type_label + "tra_in.Replace() Error: " + ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }


                // getTokenAndSign(in0)
                try {
                    // On Linux the request goes to a Python script; elsewhere the generated SOAP
                    // client for production or test is used.
                    if ( Tools.Runtime_OS_is_linux())
                    {
                        DebugLog.Write("loginCms_linux()");
                        tra_out = loginCms_linux(tra_in);
                    } else
                    {                        
                        DebugLog.Write("loginCms_windows()");
                        AFIP_wsaa.LoginCMSClient login_cms = null;
                        AFIP_wsaa_test.LoginCMSClient login_cms_test = null;
                         
                        if (this._WEBSERVER_PRODUCTION)
                        {
                            login_cms = new AFIP_wsaa.LoginCMSClient();
                            tra_out = login_cms.loginCms(tra_in);
                        }
                        else
                        {
                            login_cms_test = new AFIP_wsaa_test.LoginCMSClient();
                            tra_out = login_cms_test.loginCms(tra_in);
                        }
                    }
                } catch (System.Exception ex)
                {
                    result_description = websrv_type_label + "login_cms.loginCms() Error: " + ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }

                // write the new token-sign XML
                try {
                    // Overwrites the cached reply, and the next is_TRA_expired check reads its
                    // expirationTime.
                    string tokensign_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);
                    using (StreamWriter sw = new StreamWriter(tokensign_fname))
                    {
                        sw.Write(tra_out);
                        sw.Flush();
                    }
                } catch (System.Exception ex)
                {
                    result_description = websrv_type_label + "Save xml writer.Write(tra_out) Error: " + ex.Message;
                    DebugLog.Write(result_description);
                    return false;
                }
            }

            // read token an sign from token-sign XML
            this.token = this.read_value_from_tokensign("token");
            this.sign = this.read_value_from_tokensign("sign");

            DebugLog.Write("Token -> OK");
            DebugLog.Write("Sign  -> OK");

            return true;
        }

        private string loginCms_linux(string in0)
        {  
            string result = "";
            string str_error;
            // The script path is relative, so it is resolved against the process's current working
            // directory.
            string cmd_line = "python ./Tools/wsaalogin.py";
            cmd_line += "  ";
            // The whole signed request goes as one single-quoted argument.
            cmd_line += ShellQuote(in0);            

             DebugLog.Write("loginCms_linux(): cmd_line: " + cmd_line);

            // Failures here throw, and manage_TRA turns the exception into false with its message.
            if (!Tools.ExecuteCommandInLinux(cmd_line, ref result ) )
            {
                str_error = "Error 1302: Al ejecutar login wsaa: " + cmd_line;
                DebugLog.Write(str_error);
                throw new System.Exception(str_error);
            }
            // Analise output
            // And retrive the TRA output
             
            if (result.Contains("PYTHON-WSAALOGIN-ERROR"))
            {
                // The error marker is checked before the success marker, so output holding both is
                // treated as an error.
                str_error = "Error 1320: Al ejecutar login wsaa: Contiene texto 'PYTHON-WSAALOGIN-ERROR'"
                    + "Detalles: " + result;
                DebugLog.Write(str_error);
                throw new System.Exception(str_error);
            }

            if (!result.Contains("PYTHON-WSAALOGIN-OK"))
            {
                str_error = "Error 1340: Al ejecutar login wsaa: Punto nunca alcanzable. "
                    + "Consola: " + result;
                DebugLog.Write(str_error);
                throw new System.Exception(str_error);
            }

            int iBegin = 0;
            int iEnd = 0;
            // Takes the text between the two markers. If the END marker is missing, IndexOf gives
            // -1, the length turns negative, Substring throws, and error 1330 is raised.
            iBegin = result.IndexOf("PYTHON-WSAALOGIN-TRA_OUT-BEGIN:") + "PYTHON-WSAALOGIN-TRA_OUT-BEGIN:".Length;
            iEnd = result.IndexOf("PYTHON-WSAALOGIN-TRA_OUT-END.");
            try
            {
                result = result.Substring(iBegin, iEnd - iBegin);
                // Trim drops the whitespace and line breaks the script prints around the XML.
                result = result.Trim();
            }
            catch 
            { 
                str_error = "Error 1330: Al ejecutar login wsaa: TAG del número de transacción mal calculado";
                DebugLog.Write(str_error);
                throw new System.Exception(str_error);                 
            }
            return result;
        }

        // ------------------------------------------
        // is_TRA_expired
        // ------------------------------------------
        private bool is_TRA_expired()
        {      
            try {
                string tokensign_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);
                if (File.Exists(tokensign_fname))
                {
                    string sexpiration_time = this.read_value_from_tokensign("expirationTime");
                    // DateTime.Parse uses the current culture and converts a value with a UTC
                    // offset to local time, so it can be compared with Now; an empty value from a
                    // failed read throws FormatException.
                    System.DateTime expiration_time = System.DateTime.Parse(sexpiration_time);

                    System.DateTime now_time   = System.DateTime.Now;  // La hora actual                    
                    // With expiration 22:00, a check at 21:59 keeps the ticket, while one at 22:00
                    // treats it as expired.
                    if (now_time < expiration_time)
                    {
                        // El token está vigente o no ha caducado 
                        return false;
                    } else
                    {
                        return true;
                    }                
                } else
                {
                    // Fichero no existente => Caducado
                    return true;
                }

            } catch { 
            }
            // Every exception counts as expired, so a damaged cache forces a new ticket instead of
            // failing.
            return true;
        }

        // ------------------------------------------
        // create_TRA
        // ------------------------------------------
        private void create_TRA()
        {
            try {
                string tra_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME);
                // File.Delete does nothing when the file is absent but throws when the CUIT folder
                // is missing, which surfaces as a create_TRA error.
                File.Delete(tra_fname);
                // UTF8Encoding(false) writes no byte order mark, so the signed bytes begin with
                // the XML declaration.
                using (System.Xml.XmlTextWriter xml_writer = new System.Xml.XmlTextWriter(tra_fname, new System.Text.UTF8Encoding(false)))
                {  // Avoid the BOM file !!!!

                    // Called at 10:00, this gives generationTime 09:00 and expirationTime 22:00;
                    // the two values come from separate reads of Now.
                    System.DateTime generation_time = DateTime.Now.AddHours(CONFIG_XML_TRA_gen_time_hours_adjust);
                    System.DateTime expiration_time = DateTime.Now.AddHours(CONFIG_XML_TRA_exp_time_hours_adjust);

                    xml_writer.WriteStartDocument();
                    xml_writer.WriteStartElement("loginTicketRequest");
                    xml_writer.WriteAttributeString("version", "1.0");
                    xml_writer.WriteStartElement("header");
                    // The unique id is the constructor's TRA_unique_id and is the same on every
                    // call.
                    xml_writer.WriteElementString("uniqueId", this._SETTING_XML_TRA_unique_id);
                    // The "s" format writes yyyy-MM-ddTHH:mm:ss with no offset.
                    xml_writer.WriteElementString("generationTime", generation_time.ToString("s"));
                    xml_writer.WriteElementString("expirationTime", expiration_time.ToString("s"));
                    xml_writer.WriteEndElement();
                    xml_writer.WriteStartElement("service");
                    xml_writer.WriteNmToken(CONFIG_XML_TRA_service);
                    xml_writer.WriteEndElement();
                    xml_writer.WriteEndElement();
                    xml_writer.WriteEndDocument();
                    xml_writer.Flush(); 
                }
            }
            catch (System.Exception ex)
            {                
                try
                {
                    System.GC.Collect();
                    System.GC.WaitForPendingFinalizers();
                }
                catch { };
                throw ex;
            }
        }

        // ------------------------------------------
        // sign_TRA
        // ------------------------------------------
        private void sign_TRA()
        {
            // Both paths finish with the base64 file in the CUIT folder, which manage_TRA then
            // reads.
            if (Tools.Runtime_OS_is_linux())
            {
                DebugLog.Write("sign_TRA_linux()");
                this.sign_TRA_linux();
            } else
            {
                DebugLog.Write("sign_TRA_windows");
                this.sign_TRA_windows();
            }
        }

        private void sign_TRA_linux()
        {
            string openssl_pkcs12;
            string openssl_pk;
            string tra_fname;
            string tra_signed;
            string tra_b64;
            string cmd_line;
            string result = "";
 
            openssl_pkcs12 = this._SETTING_XML_TRA_signer_file_name;
            openssl_pk = this._SETTING_XML_TRA_private_key_file_name;             
            tra_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME);
            tra_signed = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN);
            tra_b64 = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN_B64);

            // smime 
            cmd_line = "'/usr/bin/openssl' smime -sign -outform DER -nodetach ";
            // -nodetach embeds the request inside the signature and -outform DER writes binary
            // output to the .cms file; -signer names the certificate file and -inkey the private
            // key file.
            cmd_line += "-signer ";
            cmd_line += ShellQuote(openssl_pkcs12);
            cmd_line += " -inkey ";
            cmd_line += ShellQuote(openssl_pk);
            cmd_line += " -in ";
            cmd_line += ShellQuote(tra_fname);
            cmd_line += " -out ";
            cmd_line += ShellQuote(tra_signed);
            // A failed command throws, and manage_TRA reports it as a sign_TRA error.
            if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
            {
                string str_error = "Error 902: Al firmar TRA con Openssl."
                    + " Comando: " + cmd_line;
                DebugLog.Write(str_error); 
                throw new System.Exception(str_error); 
            }

            // base64 tool 
            cmd_line = "'/usr/bin/openssl' base64 -in ";
            // Converts the DER signature into base64 text in the .b64 file.
            cmd_line += ShellQuote(tra_signed);
            cmd_line += " -out ";
            cmd_line += ShellQuote(tra_b64);

            if (!Tools.ExecuteCommandInLinux(cmd_line, ref result))
            {
                string str_error = "Error 912: Al firmar TRA con Openssl."
                    + " Comando: " + cmd_line;
                DebugLog.Write(str_error);
                throw new System.Exception(str_error); 
            } 
        }


        private void sign_TRA_windows()
        {
            try {
                string cert_file_name = this._SETTING_XML_TRA_signer_file_name;
                string tra_file_name = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME);
                string output_file_name = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TRA_FNAME_SIGN_B64);
                
                // Loads the PFX with the password copied by SetCUIT; a wrong password or missing
                // file throws.
                X509Certificate2 pfx = new X509Certificate2(cert_file_name, this._SETTING_XML_TRA_signer_file_password);

                string xml_tra_file;
                using (StreamReader sr = new StreamReader(tra_file_name)) 
                {
                    xml_tra_file = sr.ReadToEnd();
                }

                // The signed content is the UTF-8 bytes of the request exactly as create_TRA wrote
                // it.
                ContentInfo infoContent = new ContentInfo(System.Text.Encoding.UTF8.GetBytes(xml_tra_file));
                // Built from content alone, SignedCms is not detached, so the request is embedded
                // as with openssl's -nodetach.
                SignedCms signed = new SignedCms(infoContent);
                CmsSigner cmsSigner = new CmsSigner(pfx);
                // EndCertOnly puts only the signer certificate into the message, without its
                // chain.
                cmsSigner.IncludeOption = X509IncludeOption.EndCertOnly;
                try
                {
                    signed.ComputeSignature(cmsSigner);
                }
                catch (System.Exception ex)
                {
                    string str_error1 = @"Error: Al firmar TRA. (signed.ComputeSignature). Message: " + ex.Message;
                    DebugLog.Write(str_error1);
                    throw new System.Exception(str_error1); 
                }

                // Convert.ToBase64String inserts no line breaks, so this output needs no newline
                // stripping.
                string result = Convert.ToBase64String(signed.Encode());

                // Same .b64 path the Linux path writes, so the reader in manage_TRA does not
                // depend on the platform.
                using (StreamWriter sw = new StreamWriter(output_file_name))
                {
                    sw.Write(result);                     
                }

            } catch (System.Exception ex)
            {
                throw ex;
            }

            }

        private string read_value_from_tokensign(string element)
        {
            string value = "";

            try {
                string tokensign_fname = Path.Combine(this._SETTING_XML_CUSTOMER_CUIT_FOLDER, TOKEN_SIGN_FNAME);
                XmlSupport xs = new XmlSupport(tokensign_fname);
                // Looks up the named element through XmlSupport; any failure gives an empty string
                // and a log line.
                value = xs.GetValue(element);
                xs = null;
            } catch (System.Exception ex)
            {
                value = "";
                DebugLog.Write("read_value_from_tokensign() - Error: " + ex.Message);
            }
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch { };

            // An empty string stands for a missing or unreadable value, and is_TRA_expired treats
            // it as expired when parsing fails.
            return value;
        }

        // ------------------------
        // Manage Upload
        // ------------------------
        private bool manage_UPLOAD(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
        {
            bool result = false;
            // Copies the settings at call time, so a SetCUIT or SetLog call after this does not
            // change the running upload.
            string cert = this._SETTING_XML_TRA_signer_file_name;
            string cert_pass = this._SETTING_XML_TRA_signer_file_password;
            string upload_cuit = this._SETTING_XML_CUSTOMER_CUIT_TO_UPLOAD;
            bool webserver_prod = this._WEBSERVER_PRODUCTION;
            bool is_proxy_acctive = this._SETTING_PROXY_ACTIVATE;
            string proxy_user = this._SETTING_PROXY_USER;
            string proxy_pass = this._SETTING_PROXY_PASSWORD;
            string proxy_url = this._SETTING_PROXY_URL;
            int sec_idx = this._SETTING_SECURITY_INDEX;
            bool  log = this._COMMUNICATION_LOG;
                // The driver returns success and fills result_description and transaction_number
                // through ref; both the caller's cuit and the entry's upload CUIT are passed, and
                // exceptions go up to UPLOAD's catch.
                result = MivolixAFIPDriver.PublishReport( ref  result_description,
                                                        ref  transaction_number,                            
                                                        cuit,         
                                                        upload_cuit,  
                                                        file_name,   
                                                        file,
                                                        cert,        
                                                        cert_pass,
                                                        webserver_prod,
                                                        is_proxy_acctive, 
                                                        proxy_user,
                                                        proxy_pass,
                                                        proxy_url,
                                                        sec_idx,
                                                        log 
                                                        );
            return result;

        }

        private bool manage_UPLOAD_linux(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
        {           
               string result = "";
            
            // Both outputs are cleared first, so a failed call leaves the transaction number empty
            // and only the description set.
            result_description = "";
            transaction_number = "";

            string cmd_line = "python ./Tools/presentar.py";
            cmd_line += "  ";
            // Each argument is single-quoted through ShellQuote, in the order token, sign, cuit,
            // file name, file path.
            cmd_line += ShellQuote(token);
            cmd_line += "  ";
            cmd_line += ShellQuote(sign);
            cmd_line += "  ";
            cmd_line += ShellQuote(cuit);
            cmd_line += "  ";
            cmd_line += ShellQuote(file_name);
            cmd_line += "  ";
            cmd_line += ShellQuote(file);            

            DebugLog.Write("manage_UPLOAD_linux(): cmd_line: " + cmd_line);

            if (!Tools.ExecuteCommandInLinux(cmd_line, ref result ) )
            {
                result_description = "Error 1202: Al presentar archivo : " + cmd_line;
                DebugLog.Write(result_description);
                return false;
            }
            
            // Analise output
            // And retrive Transacion Number
             
            if (result.Contains("PYTHON-PRESENTAR-ERROR"))
            {
                // The error marker is checked first, so output holding both markers counts as a
                // failure.
                result_description = "Error 1210: Al presentar archivo : Contiene texto 'PYTHON-PRESENTAR-ERROR'"
                    + " Detalles: " + result;
                DebugLog.Write(result_description);
                 return false;
            }

            if (!result.Contains("PYTHON-PRESENTAR-OK")) 
            {
                result_description = "Error 1240: Al presentar archivo : Punto nunca alcanzable. "
                    + "Consola: " + result;
                DebugLog.Write(result_description);
                return false;                
            }

            int iBegin = 0;
            int iEnd = 0;
             // Same marker extraction as loginCms_linux; a missing END marker gives a negative
             // length, Substring throws, and error 1230 is returned.
             iBegin = result.IndexOf("PYTHON-PRESENTAR-TRANSACTION_NUMBER-BEGIN:") + "PYTHON-PRESENTAR-TRANSACTION_NUMBER-BEGIN:".Length;
             iEnd = result.IndexOf("PYTHON-PRESENTAR-TRANSACTION_NUMBER-END.");
            try
            {
                transaction_number = result.Substring(iBegin, iEnd - iBegin);
                transaction_number = transaction_number.Trim();
            } catch 
            { 
                result_description = "Error 1230: Al presentar archivo : TAG del número de transacción mal calculado";
                DebugLog.Write(result_description);
                 return false;                 
            }
            return true;
        }

        private bool manage_UPLOAD_windows(ref string result_description, ref string transaction_number, string token, string sign, string cuit, string file_name, string file)
        {

            AFIP_wsdl.presentacionFileB2B presentation = null;
            AFIP_wsdl.PresentacionProcessorMTOMServiceClient ws = null;
            AFIP_wsdl_test.presentacionFileB2B presentation_test = null;
            AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient ws_test = null;
            long transaction_num = 0;
            string websrv_type_label = (this._WEBSERVER_PRODUCTION) ? " (PRODUCCION) " : " (DEMO) ";


            result_description = "";

            // Comming
            DebugLog.Write("_WEBSERVER_PRODUCTION: " + this._WEBSERVER_PRODUCTION.ToString());

            DebugLog.Write("Creating file to presentation");
            try
            {
                // Production and test clients are separate generated types, hence two parallel
                // sets of variables, of which only one pair is used per call.
                if (this._WEBSERVER_PRODUCTION)
                { 
                    presentation = new AFIP_wsdl.presentacionFileB2B();
                    presentation.fileName = file_name;
                    // The whole file is loaded into memory as the data handler content.
                    presentation.presentacionDataHandler = FileToByteArray(file);
                } else
                {
                    presentation_test = new AFIP_wsdl_test.presentacionFileB2B();
                    presentation_test.fileName = file_name;
                    presentation_test.presentacionDataHandler = FileToByteArray(file);
                }
                
            } catch (System.Exception ex)
            {
                result_description = websrv_type_label + "presentation = new AFIP_wsdl.presentacionFileB2B() Error: " + ex.Message;
                DebugLog.Write(result_description);
                manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);
                return false;
            }

            // ------------------------ 
            // Create service 
            // ------------------------ 
            DebugLog.Write("Create service WSdl");
            // -1 marks that no transaction number has been received yet.
            transaction_num = -1;               
            try
            {
                if (this._WEBSERVER_PRODUCTION)
                {
                    ws = new AFIP_wsdl.PresentacionProcessorMTOMServiceClient();
                    DebugLog.Write("ws.upload");
                    // upload returns the transaction number as a long, which is turned into text
                    // below.
                    transaction_num = ws.upload(token, sign, cuit, presentation);
                }
                else
                {
                    ws_test = new AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient();
                    DebugLog.Write("ws_test.upload");
                    transaction_num = ws_test.upload(token, sign, cuit, presentation_test);
                }
            }
            catch (System.Exception ex)
            {
                result_description = websrv_type_label + "ws = new AFIP_wsdl.PresentacionProcessorMTOMServiceClient() Error: " + ex.Message;
                DebugLog.Write(result_description);
                manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);
                return false;
            }
            transaction_number = transaction_num.ToString();
            
            // The references are released on every return path, including both error exits above.
            manage_UPLOAD_free_mem(ref presentation, ref ws, ref presentation_test, ref ws_test);

            return true;
        }

        private void manage_UPLOAD_free_mem(
            ref AFIP_wsdl.presentacionFileB2B presentation, ref AFIP_wsdl.PresentacionProcessorMTOMServiceClient ws, 
            ref AFIP_wsdl_test.presentacionFileB2B presentation_test, ref AFIP_wsdl_test.PresentacionProcessorMTOMServiceClient ws_test)
        {
            // The ref parameters let this clear the caller's own variables before forcing a
            // collection.
            presentation = null;
            ws = null;
            presentation_test = null;
            ws_test = null;
            try
            {
                System.GC.Collect();
                System.GC.WaitForPendingFinalizers();
            }
            catch { };
        }

        private static string ShellQuote(string value)
        {
            // Closes the quote, adds an escaped quote and reopens it, so it's becomes 'it'\''s';
            // null becomes an empty quoted argument ''.
            return "'" + (value ?? "").Replace("'", "'\\''") + "'";
        }

        public byte[] FileToByteArray(string fileName)
        {
            byte[] buff = null;
            using (FileStream fs = new FileStream(fileName,
                                           FileMode.Open,
                                           FileAccess.Read))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // The length comes from FileInfo and is cast to int, so the whole file must fit
                // into one array; ReadBytes returns fewer bytes if the file is shorter by then.
                long numBytes = new FileInfo(fileName).Length;
                buff = br.ReadBytes((int)numBytes);
            }
            return buff;
        }

    }
}
