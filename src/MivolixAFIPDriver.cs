#pragma warning disable 0168
#pragma warning disable 0219
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Xml;
using BriveNex;

public static class MivolixAFIPDriver
{
    // C Exportation - MivolixAFIPDriver //
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetAFIPVersion")] public static extern void GetAFIPVersion(StringBuilder output_buffer);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetWSAA")] public static extern void SetWSAA(string url);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetWSAACredentials")] public static extern void SetWSAACredentials(string certificate_path, string password);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetWSAAService")] public static extern void SetWSAAService(string service_name);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetWSUrl")] public static extern void SetWSUrl(string url);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetSecurity")] public static extern void SetSecurity(int version);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetWebProxy")] public static extern void SetWebProxy(string proxy_url, string proxy_username, string proxy_password);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "AddSOAPHeader")] public static extern void AddSOAPHeader(string soap_header);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SendSOAP")] public static extern int SendSOAP(string soap);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "ReceivedSOAP")] public static extern int ReceivedSOAP(StringBuilder out_buffer, int out_buffer_length, ref int out_buffer_final_length);
    [DllImport("MivolixAFIPDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetVerboseTransfer")] public static extern int GetVerboseTransfer(StringBuilder out_buffer, int out_buffer_length, ref int out_buffer_final_length);
    //-----------------------------------------------------------------//

    public const int SUCCESS = 0;
    public const int NONE = 0;

    public const int NOT_ERROR = 0;
    public const int ERR_CERT_NOT_FOUND = 1;
    public const int ERR_CERT_INVALID = 2;
    public const int ERR_CERT_EXPIRED = 3;
    public const int ERR_CERT_INVALID_PASSWORD = 4;
    public const int ERR_CERT_INTERNAL_ERR = 5;
    public const int ERR_CERT_NO_ISSUE_CA = 6;
    public const int ERR_WSAA_URL_EMPTY = 7;
    public const int ERR_WSAA_SERVICE_EMPTY = 8;
    public const int ERR_WSAA_VALID_TA = 9;
    public const int ERR_INVALID_BUFFER_SIZE = 10;
    public const int ERR_TRA_EXPIRED = 11;
    public const int ERR_WS_URL_EMPTY = 12;
    public const int ERR_SOAP_INVALID = 13;
    public const int ERR_OUT_SOAP_INVALID = 14;
    public const int ERR_OPERATION_TIMEOUT = 15;
    public const int ERR_SSL_FAIL = 16;
    public const int ERR_UNKNOWN = 17;
    public const int ERR_LOG = 90;
    public const int ERR_RESONSE_FAULTSTRING = 91;
    public const int ERR_INTERNAL_CODE = 99;

    public const int TLS_v1_0 = 1;
    public const int TLS_v1_1 = 2;
    public const int TLS_v1_2 = 3;
    public const int TLS_v1_3 = 4;
    public const int TLS_default = 0;

    /// <summary> 
    /// Retrieve the version of the current library.
    /// </summary> 
    public static string GetDllVersion()
    {
        StringBuilder buffer = new StringBuilder(1024);
        GetAFIPVersion(buffer);
        return buffer.ToString();
    }

    /// <summary> 
    /// Publish a file to AFIP. The file could be zip format.
    /// </summary> 
    public static bool PublishReport
    (
            ref string result_description,
            ref string transaction_number,
            string cuit, // Send the station CUIT
            string cuit_represented, // Send the CUIT business report
            string file_name,
            string file_full_path,
            string cert_fname,
            string cert_pass,
            bool is_afip_production,
            bool is_proxy_enabled,
            string proxy_user,
            string proxy_pass,
            string proxy_url,
            int security_level,
            bool is_log_enabled
    )
    {
        // Chequeo que la dll este operativa, sino retorno false
        try
        {
            // Calling into the native library first turns a missing or unloadable DLL into a false
            // return with the exception message, before any proxy, URL or credential is set.
            GetDllVersion();
        }
        catch (System.Exception ex)
        {
            result_description = ex.Message;
            DebugLog.Write("MivolixAFIPDriver.cs  - PublishReport()  -  DLL not found  -  Error: " + result_description);
            return false;
        }

        //Inicializo variables
        string error_description = "";
        int _result_code = NONE;
        result_description = "";
        transaction_number = "";

        // security_level goes straight to the driver; the TLS_* constants map 0 to the default and
        // 1 to 4 to TLS 1.0 through 1.3.
        SetSecurity(security_level);

        //Configuración proxy
        if (is_proxy_enabled)
        {
            SetWebProxy(proxy_url, proxy_user, proxy_pass);
        }

        //Direccion del web service donde se autentica
        String wsUrl = is_afip_production ? "https://wsaa.afip.gov.ar/ws/services/LoginCms?wsdl" : "https://wsaahomo.afip.gov.ar/ws/services/LoginCms";
        // The production authentication URL carries "?wsdl" and the test one does not; both are
        // handed to the driver unchanged.
        SetWSAA(wsUrl);

        //Ruta del certificado obtenido en la pagina de AFIP y clave de firma ingresada
        SetWSAACredentials(cert_fname, cert_pass);

        // Servicio que se requiere para la autenticación. El mismo es provisto por AFIP.
        SetWSAAService("djprocessorcontribuyente_cf");

        // Solo para resolver problema de libreria AFIP
        AddSOAPHeader("SOAPAction:");

        //Direccion del Web Service donde se pone la carpeta ("presentación") de exportación
        String wsUrlWs = is_afip_production ? "https://aws.afip.gov.ar/setiws/webservices/uploadPresentacionService?wsdl" : "https://awshomo.afip.gov.ar/setiws/webservices/uploadPresentacionService?wsdl";
        SetWSUrl(wsUrlWs);

        // The whole file is read into memory and sent as Base64 inside the request, which enlarges
        // the payload to about 4/3 of its size; for example, a 3,000 byte file becomes 4,000
        // characters.
        var soap = _soap_create_upload(cuit_represented, file_name, file_full_path);

        _result_code = SendSOAP(soap);

        // Capturamos el log siempre para poder devolver el estatus de comunicación
        string sendSoapLog = _soap_get_log();

        // guardamos el log si esta habilitado para comprobar despues
        if (is_log_enabled)
        {
            _soap_save_log(sendSoapLog);
        }


        //----------------- VERIFICACION DE ERRORES EN COMUNICACION y LOGS ----------------//

        // Si sendSoap salio OK, igual debo verificar los ultimos log's de errores, debido a que puede fallar parte de la comunicacion
        // y estar toda la misma OK y aun asi puede haberse generado un error en uno de los pasos siguientes.
        if (_result_code == SUCCESS)
        {
            // _check_error_by_log always returns SUCCESS, so after a successful send this step
            // never changes the code.
            _result_code = _check_error_by_log(sendSoapLog);
        }

        if (_result_code != SUCCESS)
        {
            result_description = _get_error_description(_result_code);
            DebugLog.Write("MivolixAFIPDriver.cs  - PublishReport()  - SendSOAP() -  Error number: " + _result_code.ToString().Trim() + "  |  Error description: " + result_description);
            return false;
        }

        string soap_response = "";
        // The reply is read only after a successful send; a failed read stops here with a
        // description taken from the error table.
        _result_code = _soap_response_get(ref soap_response);

        if (_result_code != SUCCESS)
        {
            result_description = _get_error_description(_result_code);
            DebugLog.Write("MivolixAFIPDriver.cs  - PublishReport()  - _soap_response_get() -  Error number: " + _result_code.ToString().Trim() + "  |  Error description: " + result_description);
            return false;
        }

        //Verifico error con el response SOAP
        _result_code = _check_error_by_response(soap_response, ref error_description);
        if (_result_code != SUCCESS)
        {
            result_description = error_description;
            DebugLog.Write("MivolixAFIPDriver.cs  - PublishReport()  - _check_error_by_response() -  Error number: " + _result_code.ToString().Trim() + "  |  Error description: " + result_description);
            return false;
        }

        // Obtenemos el numero de transaccion
        _result_code = _get_transaction_number(ref result_description, ref transaction_number, soap_response);
        if (_result_code != SUCCESS)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  - PublishReport()  - _get_transaction_number() -  Error number: " + _result_code.ToString().Trim() + "  |  Error description: " + result_description);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Guarda los log de comunicacion SOAP enviados y recibidos
    /// </summary>
    private static void _soap_save_log(string log)
    {
        try
        {
            // Each entry starts with a blank line before the separator.
            string line_break = Environment.NewLine;
            string separador = "--------------------------------------------------------------------------------------------------------------------------------";
            string log_file_name = "AfipCommunication.log";
            string path = Path.Combine(Program.APP_WORKING_PATH, log_file_name);

            // If a write throws, the exception bypasses Close, so the file handle is released only
            // when the writer is finalized.
            StreamWriter w = File.AppendText(path);
            w.WriteLine(line_break);
            w.WriteLine(separador);
            w.WriteLine(log);
            w.Flush();
            w.Flush();
            w.Close();

            // cleaning
            try
            {
                w.Dispose();
            }
            catch
            {
                // do nothing
            }

            try
            {
                w = null;
            }
            catch
            {
                // do nothing
            }

            try
            {
                // Forcing a collection and waiting for finalizers adds a pause on every logged
                // upload.
                GC.Collect();
                GC.WaitForPendingFinalizers();
            }
            catch
            {
                // do nothing
            }
        }
        catch (System.Exception ex)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  -  _soap_save_log()  -  Error description: " + ex.Message);
        }
    }

    private static void _soap_save_log_ok_version(string log)
    {
        try
        {
            string line_break = Environment.NewLine;
            string separador = "--------------------------------------------------------------------------------------------------------------------------------";
            string log_file_name = "AfipCommunication.log";
            string path = Path.Combine(Program.APP_WORKING_PATH, log_file_name);
            
            // The using block closes the writer even if a write throws, so this variant does not
            // depend on the collector to free the file.
            using (StreamWriter w = File.AppendText(path))
            {
                w.WriteLine(line_break);
                w.WriteLine(separador);
                w.WriteLine(log);
                w.Flush();
            }
        }
        catch (System.Exception ex)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  -  _soap_save_log()  -  Error description: " + ex.Message);
        }
    }

    /// <summary>
    /// Comprueba el el error en respuesta SOAP
    /// </summary>
    private static int _check_error_by_response(string soap_response, ref string error_description)
    {
        int result_code = SUCCESS;
        string error = "";
        try
        {
            XmlDocument xdoc = new XmlDocument();
            // With XmlResolver set to null, no external DTDs or entities are fetched while the
            // reply is loaded.
            xdoc.XmlResolver = null;
            xdoc.LoadXml(soap_response);
            XmlNodeList faultstring = xdoc.GetElementsByTagName("faultstring");
            // Any faultstring element counts as a fault, and only the first one's InnerXml is
            // reported. A reply that cannot be parsed gives ERR_INTERNAL_CODE with the exception
            // message.
            if (faultstring.Count > 0)
            {
                error = faultstring[0].InnerXml;
                result_code = ERR_RESONSE_FAULTSTRING;
            }
            else
            {
                error = "";
                result_code = SUCCESS;
            }
            xdoc = null;
        }
        catch (System.Exception ex)
        {
            error = ex.Message;
            result_code = ERR_INTERNAL_CODE;
        }

        error_description = error;

        return result_code;
    }


    /// <summary>
    /// Comprueba el el error en SOAP Log 
    /// </summary>
    private static int _check_error_by_log(string info)
    {
        int result_code = SUCCESS;
        return result_code;
    }

    /// <summary>
    /// Recupera un SOAP Log 
    /// </summary>
    private static string _soap_get_log()
    {
        int result_code = SUCCESS;
        int out_buffer_length = 0;

        // Primero averiguamos el tamanio necesario del buffer
        result_code = GetVerboseTransfer(null, 0, ref out_buffer_length);
        if (result_code != SUCCESS)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  -  _soap_get_log() - Get buffer length -  Error: " + result_code);
            return "";
        }

        // Luego reservamos un buffer con ese tamanio
        int try_error = 0;
        // The capacity taken from the size call is the length later handed to the driver through
        // out_buffer.Capacity.
        StringBuilder out_buffer = new StringBuilder(out_buffer_length);
        // The loop runs until try_error reaches ERR_INVALID_BUFFER_SIZE, which is 10, so an empty
        // log is asked for at most ten times. It stops early once the buffer holds text, even if
        // the call's code was not SUCCESS.
        while (try_error != ERR_INVALID_BUFFER_SIZE)
        {
            // implementamos un reintento tryError
            result_code = GetVerboseTransfer(out_buffer, out_buffer.Capacity, ref out_buffer_length);
            if (out_buffer.Length != 0)
            {
                break;
            }
            else
            {
                try_error++;
            }
        }

        // Only the code from the last call is checked, so a buffer filled on a failing call is
        // still discarded here.
        if (result_code != SUCCESS)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  -  _soap_get_log() - Get soap log -  Error: " + result_code);
            return "";
        }

        if (out_buffer.Length == 0)
        {
            DebugLog.Write("MivolixAFIPDriver.cs  -  _soap_get_log() - Verify length log -  Error: Buffer length == 0.");
            return "";
        }

        return out_buffer.ToString();
    }


    /// <summary>
    /// Recupera la descripción del error 
    /// </summary>
    private static string _get_error_description(int error)
    {
        switch (error)
        {
            // NOT_ERROR and SUCCESS are both 0, so a successful code gives "ok". Codes not listed
            // here fall through to the default text.
            case NOT_ERROR: return "ok";
            case MivolixAFIPDriver.ERR_CERT_NOT_FOUND: return "Certificado no encontrado"; //Certificado no encontrado
            case MivolixAFIPDriver.ERR_CERT_INVALID: return "Certificado invalid"; //Certificado invalido
            case MivolixAFIPDriver.ERR_CERT_EXPIRED: return "Certificado expirado"; //Certificado expirado
            case MivolixAFIPDriver.ERR_CERT_INVALID_PASSWORD: return "Invalid password"; //Contraseña invalida
            case MivolixAFIPDriver.ERR_CERT_INTERNAL_ERR: return "Certificado internal error"; //Error interno de certificado
            case MivolixAFIPDriver.ERR_WSAA_URL_EMPTY: return  "WSAA empty"; //Url WSAA empty
            case MivolixAFIPDriver.ERR_WSAA_SERVICE_EMPTY: return "WSAA service empty"; //Service name WSAA empty
            // Per the existing comment, this code means a ticket that is still valid and not a
            // real fault, yet any nonzero code stops PublishReport.
            case MivolixAFIPDriver.ERR_WSAA_VALID_TA: return "WSAA sigue vigente"; //Authenticate using TA available.Not error.
            case MivolixAFIPDriver.ERR_INVALID_BUFFER_SIZE: return "Largo buffer invalido"; //Largo de buffer invalido
            case MivolixAFIPDriver.ERR_TRA_EXPIRED: return "TRA expirado"; //TRA expirado 
            case MivolixAFIPDriver.ERR_WS_URL_EMPTY: return "WS empty"; //Url WS empty 
            case MivolixAFIPDriver.ERR_SOAP_INVALID: return "SOAP invalido"; //SOAP invalido 
            case MivolixAFIPDriver.ERR_OUT_SOAP_INVALID: return "SOAP de respuesta invalido"; //SOAP de respuesta invalido 
            case MivolixAFIPDriver.ERR_OPERATION_TIMEOUT: return "Timeout"; //Error timeout 
            case MivolixAFIPDriver.ERR_SSL_FAIL: return "TLS/SSL error"; //SSL error 
            case MivolixAFIPDriver.ERR_UNKNOWN: return "Error desconocido"; //Error desconocido 
            case MivolixAFIPDriver.ERR_LOG: return "Error encontrado en log de comunicacion"; //Error en log de comunicacion 
            case MivolixAFIPDriver.ERR_RESONSE_FAULTSTRING: return "Respuesta con error"; //El response contiene un tag faultstring , indicador de error. 
            case MivolixAFIPDriver.ERR_INTERNAL_CODE: return "Error de interno de codigo"; //Error interno de codigo 
            default: return "Otro error no contemplado";
        }
    }

    /// <summary>
    /// Convert a file to byte[] 
    /// </summary>
    private static byte[] _file_to_byte_array(string fileName)
    {
        byte[] buff = null;
        using (FileStream fs = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        using (BinaryReader br = new BinaryReader(fs))
        {
            // The length is read again through FileInfo rather than from the open stream, and the
            // cast to int limits the read to files under 2 GB.
            long numBytes = new FileInfo(fileName).Length;
            buff = br.ReadBytes((int)numBytes);
        }
        return buff;
    }

    /// <summary>
    /// Convert a byte[] to wanted type
    /// </summary>    
    /// <param name="type">Optional are "Default", "UTF8" and "BASE64"</param>       
    private static string _array_to_string(byte[] source, string type = "Default")
    {
        string final = "";
        try
        {
            if (type == "UTF8")
            {
                final = System.Text.Encoding.UTF8.GetString(source);
            }
            else if (type == "BASE64")
            {
                //Convert a base 64
                final = System.Convert.ToBase64String(source);
            }
            else
            {
                // Convert.ToString on a byte array gives the type name and not the bytes, so
                // callers needing content must pass "UTF8" or "BASE64".
                final = System.Convert.ToString(source);
            }
        }
        catch
        {
            // Any conversion failure, such as a null source, gives an empty string instead of an
            // exception.
            final = "";
        }
        return final;
    }

    public static string _soap_create_upload(string cuit, string file_pem_name, string file_pem_full_path)
    {
        string representadoCuit = cuit;
        string nombreArchivo = file_pem_name;
        string contenido = _array_to_string(_file_to_byte_array(file_pem_full_path), "BASE64");
        string soapRequest = "";

        soapRequest += "<soapenv:Envelope xmlns:soapenv=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:dom=\"http://domain.presentacion.seti.osiris.afip.gov/\">";
        soapRequest += "<soapenv:Header/>";
        soapRequest += "<soapenv:Body>";
        soapRequest += "<dom:upload>";
        // token and sign are left empty in the request.
        soapRequest += "<token></token>";
        soapRequest += "<sign></sign>";
        // representadoCuit and fileName are escaped, so characters such as "&" or "<" in them
        // keep the request valid.
        soapRequest += "<representadoCuit>" + System.Security.SecurityElement.Escape(representadoCuit) + "</representadoCuit>";
        soapRequest += "<presentacion>";
        soapRequest += "<presentacionDataHandler>" + contenido + "</presentacionDataHandler>";
        soapRequest += "<fileName>" + System.Security.SecurityElement.Escape(nombreArchivo) + "</fileName>";
        soapRequest += "</presentacion>";
        soapRequest += "</dom:upload>";
        soapRequest += "</soapenv:Body>";
        soapRequest += "</soapenv:Envelope>";

        return soapRequest;
    }


    public static int _soap_response_get(ref string response)
    {
        int _lenin = 0;
        int _lenout = 0;
        int result = SUCCESS;
        StringBuilder xout = null;

        // result starts at SUCCESS, so this first check always passes; each later step runs only if
        // the one before returned SUCCESS.
        if (result == SUCCESS)
        {
            // The first call passes a null buffer of length 0 only to learn the reply size in
            // _lenin; nothing is copied yet.
            result = ReceivedSOAP(null, 0, ref _lenin);
        }

        if (result == SUCCESS)
        { xout = new StringBuilder(_lenin + 1); result = ReceivedSOAP(xout, _lenin, ref _lenout); }

        if (result == SUCCESS)
        { xout.Length = _lenout; response = xout.ToString(); }

        return result;
    }

    public static int _get_transaction_number(ref string result_description, ref string transaction_number, string soap_response)
    {
        int result_code = SUCCESS;

        result_description = "";
        transaction_number = "";

        // Parse failures return ERR_INTERNAL_CODE with the exception text, whereas a missing
        // "return" element returns ERR_RESONSE_FAULTSTRING and leaves result_description empty, so
        // the caller's log line then carries no description.
        try
        {
            XmlDocument xdoc = new XmlDocument();
            xdoc.XmlResolver = null;
            xdoc.LoadXml(soap_response);
            // The first element named "return" anywhere in the reply is taken as the transaction
            // number, and its InnerXml is returned as is, so any markup inside it would be kept.
            XmlNodeList transaccionNumero = xdoc.GetElementsByTagName("return");
            if (transaccionNumero.Count > 0)
            {
                transaction_number = transaccionNumero[0].InnerXml;
                
                result_code = SUCCESS;
            }
            else
            {
                transaction_number = "";
                result_code = ERR_RESONSE_FAULTSTRING;
            }
            xdoc = null;
        }
        catch (System.Exception ex)
        {
            result_description = ex.Message;
            result_code = ERR_INTERNAL_CODE;
        }


        return result_code;
    }
}
