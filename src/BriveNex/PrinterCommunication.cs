/*
 * Wraps the fiscal printer's native driver: each public operation first runs four setup calls
 * (port, baud rate, timeout and connect) and then its own driver call. Every call goes through
 * _result, which turns the driver's integer code into true or false and a message. When logging is
 * on, _result also writes the call and its code to PrinterCommunication.log in the data folder.
 * Reads that return data fill a StringBuilder or a local int, and the public method copies them to
 * the caller only after both steps succeed. The settings are parsed once in the constructor and
 * never change.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace BriveNex
{
    /// <summary>
    /// Model's channel to the fiscal printer, through the printer's native driver library. Every
    /// operation connects with the port, baud rate and timeout given to the constructor. Each
    /// method takes the message first, returns true on success and otherwise puts the reason in
    /// the message, as "description - Código 0x........" with the driver's code.
    /// </summary>
    class PrinterCommunication
    {
        // C Exportation - MivolixFiscalDriver //
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetPort")] public static extern int SetPort(string port);
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetBaudRate")] public static extern int SetBaudRate(int baudrate);
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "SetTimeout")] public static extern int SetTimeout(int timeout_ms);
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "Connect")] public static extern int Connect();
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "Download")] public static extern int Download(string from, string to, string folder);
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "ConfirmDownload")] public static extern int ConfirmDownload(string to);
        /// <summary>
        /// GetRTC reads the text left in out_buffer as yyyyMMddHHmmss; the length passed is the
        /// builder's capacity.
        /// </summary>
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetDateTime")] public static extern int GetDateTime(StringBuilder out_buffer, int out_buffer_length);
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetLastDocumentNumber")] public static extern int GetLastDocumentNumber(string type, ref int number);
        /// <summary>
        /// GetDownloadedWithoutMarked reads date_buffer as yyyyMMdd.
        /// </summary>
        [DllImport("MivolixFiscalDriver", CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi, EntryPoint = "GetDownloadedWithoutConfirm")] public static extern int GetDownloadedWithoutConfirm(StringBuilder date_buffer, int date_buffer_length, ref int last_confirmed_number);
        //-----------------------------------------------------------------//

        public const int SUCCESS = 0x00000000;
        /// <summary>
        /// Codes the driver returns. _get_error_description maps each one to text and any other
        /// nonzero code to a generic text. Nothing to download is a failure too, so a download with
        /// no pending closings returns false.
        /// </summary>
        public const int ERR_INVALID_PORT = 0x05000001;
        public const int ERR_NOT_CONNECTED = 0x05000002;
        public const int ERR_INVALID_PARAMETER = 0x05000003;
        public const int ERR_MEMORY = 0x05000004;
        public const int ERR_FILE_WRITE = 0x05000005;
        public const int ERR_SIGN = 0x05000006;
        public const int ERR_INVALID_BUFFER_SIZE = 0x05000007;
        public const int ERR_NOTHING_TO_DOWNLOAD = 0x05000051;

        private string _port;
        private int _baudrate;
        private int _timeout;
        private bool _log;

        /// <summary>
        /// Arguments arrive as strings and are parsed here once; a value that fails to parse
        /// becomes 0 or false without complaint. So "9600" gives 9600 and "abc" gives 0. For the
        /// log switch only "true" in any letter case turns logging on, while "1" gives false.
        /// </summary>
        public PrinterCommunication(string port, string baudrate, string timeout, string log)
        {
            _port = (port == null) ? "" : port.Trim();
            try { _baudrate = Convert.ToInt32(baudrate); } catch { _baudrate = 0; }
            try { _timeout = Convert.ToInt32(timeout); } catch { _timeout = 0; }
            try { _log = Convert.ToBoolean(log); } catch { _log = false; }
        }

        /// <summary>
        /// True only when all four setup calls succeed. Every other operation repeats the same
        /// sequence before its own call.
        /// </summary>
        public bool GetStatusConection(ref string msg)
        {
            return _open(ref msg);
        }

        public bool DownloadPendingPeriod(ref string msg, string folder)
        {
            return DownloadRange(ref msg, folder, "", "");
        }

        /// <summary>
        /// from and to are ddMMyy dates or Z numbers; both empty download the pending period.
        /// </summary>
        public bool DownloadRange(ref string msg, string folder, string from, string to)
        {
            // The setup sequence runs before each operation; on failure, msg already names the
            // step that failed.
            if (!_open(ref msg))
            {
                return false;
            }
            return _result(ref msg, "Download(" + from + ", " + to + ", " + folder + ")", () => Download(from, to, folder));
        }

        /// <summary>
        /// Confirms the downloaded closings up to Z number to ("9999": all), so the printer may delete them.
        /// </summary>
        public bool MarkDownloadedToDelete(ref string msg, string to)
        {
            if (!_open(ref msg))
            {
                return false;
            }
            return _result(ref msg, "ConfirmDownload(" + to + ")", () => ConfirmDownload(to));
        }

        /// <summary>
        /// The date of the oldest downloaded closing not confirmed yet, and the number of the last
        /// confirmed document.
        /// </summary>
        public bool GetDownloadedWithoutMarked(ref string msg, ref DateTime date, ref int number)
        {
            StringBuilder buffer = new StringBuilder(32);
            int n = 0;
            // The || stops at the first failure, so the driver is not asked when setup fails. The
            // reply lands in locals and reaches the ref parameters only on success, leaving the
            // caller's values as they were otherwise.
            if (!_open(ref msg) || !_result(ref msg, "GetDownloadedWithoutConfirm()", () => GetDownloadedWithoutConfirm(buffer, buffer.Capacity, ref n)))
            {
                return false;
            }
            // A reply in any other form makes ParseExact throw FormatException, which this method
            // does not catch.
            date = DateTime.ParseExact(buffer.ToString(), "yyyyMMdd", System.Globalization.CultureInfo.InvariantCulture);
            number = n;
            return true;
        }

        public bool GetRTC(ref string msg, ref DateTime date)
        {
            StringBuilder buffer = new StringBuilder(32);
            if (!_open(ref msg) || !_result(ref msg, "GetDateTime()", () => GetDateTime(buffer, buffer.Capacity)))
            {
                return false;
            }
            date = DateTime.ParseExact(buffer.ToString(), "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
            return true;
        }

        public bool GetLastDocNumber(ref string msg, string type, ref int number)
        {
            int n = 0;
            // n keeps number unchanged when either step fails.
            if (!_open(ref msg) || !_result(ref msg, "GetLastDocumentNumber(" + type + ")", () => GetLastDocumentNumber(type, ref n)))
            {
                return false;
            }
            number = n;
            return true;
        }

        private bool _open(ref string msg)
        {
            // && runs the steps in this order and stops at the first failure, whose message stays
            // in msg. For example, if SetBaudRate returns 0x05000003, msg becomes "Parámetro
            // inválido - Código 0x05000003" and Connect is never called.
            return _result(ref msg, "SetPort(" + _port + ")", () => SetPort(_port))
                && _result(ref msg, "SetBaudRate(" + _baudrate + ")", () => SetBaudRate(_baudrate))
                && _result(ref msg, "SetTimeout(" + _timeout + ")", () => SetTimeout(_timeout))
                && _result(ref msg, "Connect()", () => Connect());
        }

        /// <summary>
        /// Runs one driver call, logs it, and turns its code into the result and the message. A
        /// missing or unloadable library gives false with the exception's message.
        /// </summary>
        private bool _result(ref string msg, string call, Func<int> driver_call)
        {
            int code;
            try
            {
                // Exceptions here include a missing library, a missing entry point or a
                // marshalling error, none of which yields a code.
                code = driver_call();
            }
            catch (Exception ex)
            {
                msg = "Error en el driver de la impresora fiscal: " + ex.Message;
                _write_log(call + "  ->  " + ex.Message);
                return false;
            }

            // X8 pads the code to eight hex digits, so a download with nothing pending logs as
            // "Download(, , C:\Reportes)  ->  0x05000051".
            _write_log(call + "  ->  0x" + code.ToString("X8"));
            if (code != SUCCESS)
            {
                msg = _get_error_description(code) + " - Código 0x" + code.ToString("X8");
                return false;
            }
            // Success clears msg, so a caller can reuse one variable across calls without stale
            // text.
            msg = "";
            return true;
        }

        private void _write_log(string text)
        {
            // Logging is decided by the constructor's log argument. Write failures go to DebugLog
            // instead of reaching the driver call.
            if (!_log)
            {
                return;
            }
            try
            {
                File.AppendAllText(Path.Combine(Program.APP_WORKING_PATH, "PrinterCommunication.log"),
                                   DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss") + "  " + text + Environment.NewLine);
            }
            catch (Exception ex)
            {
                DebugLog.Write("PrinterCommunication.cs - _write_log() - Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Codes not listed fall to the generic text, and the caller appends the hex code, so the
        /// code itself still reaches the message.
        /// </summary>
        private static string _get_error_description(int code)
        {
            switch (code)
            {
                case SUCCESS: return "ok";
                case ERR_INVALID_PORT: return "Puerto de comunicación inválido";
                case ERR_NOT_CONNECTED: return "Impresora no conectada";
                case ERR_INVALID_PARAMETER: return "Parámetro inválido";
                case ERR_MEMORY: return "Error al leer la memoria fiscal";
                case ERR_FILE_WRITE: return "No se pudo escribir el reporte descargado";
                case ERR_SIGN: return "No se pudo firmar el reporte descargado";
                case ERR_INVALID_BUFFER_SIZE: return "Largo de buffer inválido";
                case ERR_NOTHING_TO_DOWNLOAD: return "No hay cierres pendientes de descarga";
                default: return "Error de la impresora fiscal";
            }
        }
    }
}
