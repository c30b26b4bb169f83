using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography.Pkcs;

namespace BriveNex
{
    static class Tools
    {
        public static bool Runtime_OS_is_linux()
        {
            return Environment.OSVersion.Platform == PlatformID.Unix;
        }

        /// <summary>
        /// A report downloaded from the fiscal printer is a CMS (PKCS#7) signed message in PEM form.
        /// Writes its signed content, the report's XML, to target. False when the file is missing or
        /// is not such a message.
        /// </summary>
        public static bool DecodePEMfile(string source, string target)
        {
            try
            {
                if (!File.Exists(source))
                {
                    return false;
                }

                string pem = File.ReadAllText(source);
                int begin = pem.IndexOf("-----BEGIN ");
                int end = pem.IndexOf("-----END ");
                if (begin < 0 || end < 0)
                {
                    return false;
                }
                begin = pem.IndexOf('\n', begin) + 1;
                if (begin <= 0 || begin > end)
                {
                    return false;
                }

                SignedCms cms = new SignedCms();
                cms.Decode(Convert.FromBase64String(pem.Substring(begin, end - begin)));
                File.WriteAllBytes(target, cms.ContentInfo.Content);
            }
            catch (Exception ex)
            {
                DebugLog.Write("Tools.DecodePEMfile() - File: " + source + " - Error: " + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Runs the command line through /bin/sh. output receives what it printed; true when it
        /// exits with 0.
        /// </summary>
        public static bool ExecuteCommandInLinux(string command, ref string output)
        {
            try
            {
                // The command line goes to the shell's standard input, so it needs no further quoting.
                ProcessStartInfo psi = new ProcessStartInfo("/bin/sh");
                psi.UseShellExecute = false;
                psi.RedirectStandardInput = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process p = Process.Start(psi))
                {
                    p.StandardInput.WriteLine(command);
                    p.StandardInput.Close();
                    System.Threading.Tasks.Task<string> err = p.StandardError.ReadToEndAsync();
                    output = p.StandardOutput.ReadToEnd();
                    p.WaitForExit();
                    output += err.Result;
                    return p.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                output = ex.Message;
                return false;
            }
        }
    }
}
