/*
 * Keeps one device's registration in process-wide static fields: the id, key and details from an
 * encrypted record file per upc, and a flag set from the server's answer. Every server call goes
 * through request, which posts upc, id, key, machine name and one data string to server plus an
 * action name, and reduces the reply to a payload or null. saveRegistration is the only writer of
 * the record and re-reads it, so the fields always match the file. updateSoftware compares a
 * version text on the server with prodVersion and installs a newer one.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;

namespace BlissRegistration
{
    // The registration record, the server and the updates
    static class corelogic
    {
        public static string prodName, upc, path, dbUserDetails, prodVersion, procName;
        public static string registration_id = string.Empty, license_key = string.Empty, details = string.Empty;
        public static bool isRegistered;

        // base address of the registration server, ending in '/'
        static string server = Environment.GetEnvironmentVariable("REGISTRATION_SERVER");

        // the program's web browser controls render in IE11 mode
        public static void setRegistry(string exeName)
        {
            // Written under HKEY_CURRENT_USER, so no administrator rights are needed; the value
            // name is the executable name, and SetValue creates the key if it is missing.
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION", exeName, 11001, RegistryValueKind.DWord);
        }

        // asks the server; its reply "OK|payload" gives the payload, any other reply null
        public static string request(string action, string data)
        {
            try
            {
                // Posts the five fields as a form to the action's path under server, such as "pin"
                // or "check"; data carries the action's own argument.
                string reply = Encoding.UTF8.GetString(new WebClient().UploadValues(server + action, new NameValueCollection
                {
                    { "upc", upc }, { "id", registration_id }, { "key", license_key }, { "device", Environment.MachineName }, { "data", data }
                }));
                // For example, "OK|ID-7|KEY-7|x" gives "ID-7|KEY-7|x", and "OK|" gives an empty
                // string that still counts as success. "REFUSED", or any thrown error, gives null,
                // so callers treat a failure like a refusal.
                return reply.StartsWith("OK|") ? reply.Substring(3) : null;
            }
            catch
            {
                return null;
            }
        }

        static string recordFile()
        {
            return Path.Combine(path, upc + ".dat");
        }

        // the record "registration_id|license_key|details", encrypted for the upc
        public static void saveRegistration(string record)
        {
            File.WriteAllText(recordFile(), encryption.encrypt(record));
            readRegistration();
        }

        static void readRegistration()
        {
            // A missing file reads as "||", which gives three empty strings. The split stops after
            // two '|', so "ID-7|KEY-7|5 users|portal" leaves details as "5 users|portal". A stored
            // record therefore needs at least two '|'.
            string[] record = (File.Exists(recordFile()) ? encryption.decrypt(File.ReadAllText(recordFile())) : "||").Split(new[] { '|' }, 3);
            registration_id = record[0];
            license_key = record[1];
            details = record[2];
        }

        public static void checkRegistered()
        {
            readRegistration();
            // Reloading first makes the check send the stored id and key; any OK reply, even an
            // empty one, sets the flag.
            isRegistered = request("check", dbUserDetails) != null;
        }

        public static string getDetails()
        {
            return details;
        }

        public static void refreshRegistrationData()
        {
            string record = request("details", dbUserDetails);
            // On a refusal or a failure the old record stays as it was.
            if (record != null)
            {
                saveRegistration(record);
            }
        }

        public static string getPortalUsers(string mode)
        {
            return request("portalusers", mode) ?? string.Empty;
        }

        public static void deviceFormat()
        {
            // File.Delete does not throw when the file is already gone. Re-reading then empties
            // the id, key and details, and the flag is cleared without asking the server.
            File.Delete(recordFile());
            readRegistration();
            isRegistered = false;
        }

        // installs a newer version from the server
        public static void updateSoftware(bool msg)
        {
            try
            {
                WebClient web = new WebClient();
                Version latest = new Version(web.DownloadString(server + "updates/" + upc + ".txt").Trim());
                // Equal counts as up to date: a server version of 3.0.0 against 3.0.0 returns, and
                // 3.0.0 against 2.5.0 goes on to the download.
                if (latest <= new Version(prodVersion))
                {
                    if (msg)
                    {
                        MessageBox.Show(prodName + " is up to date.", prodName);
                    }
                    return;
                }
                // With msg false the install goes ahead without asking, and the catch below
                // swallows every error silently.
                if (msg && MessageBox.Show("Install version " + latest + "?", prodName, MessageBoxButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                string setup = Path.Combine(Path.GetTempPath(), upc + "setup.exe");
                web.DownloadFile(server + "updates/" + upc + ".exe", setup);
                // The setup starts before the kill loop, so it keeps running even when the host is
                // among the killed processes.
                Process.Start(setup);
                // end the host so that the setup can replace its files
                foreach (Process process in Process.GetProcessesByName(procName))
                {
                    process.Kill();
                }
            }
            catch (Exception ex)
            {
                if (msg)
                {
                    MessageBox.Show(ex.Message, prodName);
                }
            }
        }
    }
}
