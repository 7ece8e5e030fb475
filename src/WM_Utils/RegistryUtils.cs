/*
 * Stores the import module's settings as string values under one current-user registry subkey, and
 * decides whether a licence is present. The licence path reads a raw value from a second registry
 * location. Pruefe_Seriennummer then splits off a numeric checksum, checks a two-letter suffix,
 * shifts each byte of the rest into plain text and compares a byte sum. Any failure yields
 * "Demo-Version", often after a message box, and IstDemoVersion reduces that result to a flag.
 * Lesen and Schreiben share one static key field, which each call closes and replaces.
 */
namespace WM_Utils
{
    using Microsoft.Win32;
    using System;
    using System.Text;
    using System.Windows.Forms;

    public class RegistryUtils
    {
        /// <summary>
        /// Created once when the type is initialised, so the subkey exists before Lesen or
        /// Schreiben open it without creating it.
        /// </summary>
        private static RegistryKey key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\WM_ImportOpticScore");
        public static string Lesen(string schluessel)
        {
            key.Close();
            using (key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WM_ImportOpticScore"))
            {
                // A missing value yields an empty string instead of null.
                string wert = key.GetValue(schluessel, "").ToString();
                return wert;
            }
        }

        public static void Schreiben(string schluessel, string value)
        {
            key.Close();
            // Opened writable because SetValue on a read-only key throws.
            using (key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WM_ImportOpticScore", true))
            {
                key.SetValue(schluessel, value);
            }
        }

        private static string LesenLizenz()
        {
            try
            {
                string str = "Demo-Version";
                // Reads through the 32-bit registry view whatever the bitness of the running
                // process.
                using (RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, RegistryView.Registry32))
                {
                    using (RegistryKey key = baseKey.OpenSubKey(@"Software\VB and VBA Program Settings\DORTATIA-Shot-40\Allgemein", true))
                    {
                        if (key != null)
                        {
                            try
                            {
                                object obj2 = key.GetValue("Lizenz-ImportOpticScore");
                                if (obj2 != null)
                                {
                                    str = obj2.ToString();
                                }
                            }
                            catch
                            {
                                // A failed read keeps the "Demo-Version" default.
                                return str;
                            }
                        }
                    }
                }
                // An absent key or value also leaves "Demo-Version" as the result.
                return str;
            }
            catch (Exception)
            {
                return "Demo-Version";
            }
        }
        /// <summary>
        /// Any call can show message boxes, because it runs the full serial check.
        /// </summary>
        public static bool IstDemoVersion()
        {
            string str = RegistryUtils.Pruefe_Seriennummer();
            if ((str == null) || (str == "Demo-Version"))
            {
                return true;
            }
            return false;
        }

        public static string Pruefe_Seriennummer(bool bRWK = false)
        {
            string str3;
            string str4;
            string str5;
            long num;
            int num2;
            string str = "Demo-Version";
            // Empty or demo results are returned unchanged, with no checks or messages.
            string s = LesenLizenz();
            if ((s == str) || string.IsNullOrEmpty(s))
            {
                return s;
            }
            bool flag = false;
            try
            {
                num2 = 8;
                str3 = s;
                string str6 = "";
                int index = 0;
                long num4 = 0L;
                // Text after the '\x0014' separator is the expected checksum. Without a separator
                // num4 stays 0, so the later sum, at least 8, can never match. A non-numeric tail
                // makes Convert throw and ends in the catch.
                index = str3.IndexOf('\x0014');
                if (index > 0)
                {
                    num4 = Convert.ToInt32(str3.Substring(index + 1));
                    if (num4 > 0L)
                    {
                        // The separator string has length 1, so this keeps only the text before
                        // the separator.
                        str3 = str3.Substring(0, index + 1 - '\x0014'.ToString().Length);
                    }
                }
                // A licence must end in "op"; with bRWK set, "rc" is accepted as well. Text
                // shorter than two characters makes Substring throw, which gives the demo result.
                if (str3.Substring(str3.Length - 2, 2) != "op")
                {
                    if (bRWK)
                    {
                        if (str3.Substring(str3.Length - 2, 2) == "rc")
                        {
                            flag = true;
                        }
                        else
                        {
                            str6 = "";
                            return str;
                        }
                    }
                    if (!flag)
                    {
                        str6 = "";
                        if (str3.Substring(str3.Length - 2, 2) == "rc")
                        {
                            MessageBox.Show("Auf diesem PC ist nur RWK-Lizenz freigeschaltet!" + Environment.NewLine + "Zur Benutzung dieses Moduls benötigen Sie die Vollversion." + Environment.NewLine + "Programm läuft als DEMO-Version!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        else
                        {
                            MessageBox.Show("Fehlerhafte Lizenz!" + Environment.NewLine + "Programm läuft als DEMO-Version!", "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        }
                        return str;
                    }
                }
                str3 = str3.Substring(0, str3.Length - 2);
                int num5 = 0;
                str5 = "";
                num = 0L;
                // Encoding.Default follows the system code page, so the same value can give other
                // bytes on another machine.
                foreach (byte num6 in Encoding.Default.GetBytes(str3))
                {
                    num5 = num6;
                    num += num5;
                    // Bytes 149 to 155 map up by 100 and every other byte down by 7. For example,
                    // bytes 72 and 73 become "AB" and add 145 to the sum.
                    if ((num5 >= 149) && (num5 <= 155))
                    {
                        str4 = ((char)(num5 + 100)).ToString();
                    }
                    else
                    {
                        str4 = ((char)(num5 - 7)).ToString();
                    }
                    str5 = str5 + str4;
                }
                // The stored checksum must equal the byte sum plus 8, so for the 145 example the
                // tail must read 153. If it reads 145, the difference is exactly 8 and the message
                // adds the version-7 note.
                if ((num + num2) != num4)
                {
                    string str7 = "";
                    string str8 = "";
                    if (((num + num2) - num4) == 8L)
                    {
                        str7 = Environment.NewLine + "(Diese Lizenz ist nur gültig bis Version 7)" + Environment.NewLine;
                    }
                    else
                    {
                        str8 = Environment.NewLine + Environment.NewLine + "Sollte das Problem weiterhin bestehen, wenden Sie sich bitte an den Hersteller!";
                    }
                    MessageBox.Show("Die Prüfsummenberechnung der Lizenzierung schlug fehl!" + str7 + Environment.NewLine + "Das Programm läuft als Demo-Version!" + str8, "Hinweis", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    str6 = str;
                }
                else
                {
                    str6 = str5;
                }
                return str6;
            }
            catch (Exception)
            {
                // Any exception in parsing or decoding ends as the demo result.
                return str;
            }
        }
    }
}
