/*
 * Looks up stored license files for a remote caller. Runtime licenses (*.jrl) and design-time
 * licenses (*.jdl) sit in separate subfolders under a base path that is fetched once from
 * AppSettings and cached. Each lookup reads every matching file and decrypts it with
 * CydarelLicense. It returns the raw file text of the first license whose name, version and ID all
 * match, or null if none does. The two lookup methods share the same logic and differ only in
 * folder and extension.
 */
using System;
using System.IO;
using Cydarel.Core.Configuration;
using Cydarel.Core.Configuration.Xml;
using Cydarel.Core.Network.Remote;
using Cydarel.Core.License;

namespace Zalsalor.Store
{
    public class LicenseRemoteObject : RemoteObject
    {
        private AppSettings _settings = null;
        private string _path = null;

        public LicenseRemoteObject()
        {
        }

        private string Path
        {
            get
            {
                // Computed on first access and reused for the lifetime of this object.
                if (_path == null)
                {
                    _path = AppSettings.GeneratePath(false);
                }
                return _path;
            }
        }

        internal string RunTimePath
        {
            get
            {
                string tempPath = null;
                DirectoryInfo tempDirectory = null;

                // The folder is created on every read if it is missing, so callers can list it
                // without checking first. The base path is joined directly with no separator
                // added.
                tempPath = Path + "runtime\\";
                tempDirectory = new DirectoryInfo(tempPath);
                if (!tempDirectory.Exists)
                {
                    tempDirectory.Create();
                }
                return tempPath;
            }
        }

        internal string DesignTimePath
        {
            get
            {
                string tempPath = null;
                DirectoryInfo tempDirectory = null;

                tempPath = Path + "designtime\\";
                tempDirectory = new DirectoryInfo(tempPath);
                if (!tempDirectory.Exists)
                {
                    tempDirectory.Create();
                }
                return tempPath;
            }
        }

        internal AppSettings Settings
        {
            get
            {
                // Constructed and loaded only once, on first access.
                if(_settings == null)
                {
                    _settings = new AppSettings();
                    _settings.Load();
                }
                return _settings;
            }
        }

        public string ExistRuntimeLicense(string name, string version, string id)
        {
            DirectoryInfo path = null;
            StreamReader sr = null;
            string licence = null;
            CydarelLicense jLicense = null;

            path = new DirectoryInfo(RunTimePath);
            // GetFiles does not guarantee any order, so if several files match, whichever is
            // visited first wins.
            foreach (FileInfo file in path.GetFiles("*.jrl"))
            {
                // A file can disappear between listing and reading; any error that follows is
                // caught below.
                if (file.Exists)
                {
                    try
                    {
                        sr = new StreamReader(file.OpenRead());
                        licence = sr.ReadToEnd();
                        sr.Close();
                        // A match needs all three fields to compare equal with string.CompareTo. A
                        // null argument never matches, because CompareTo(null) returns 1. Any read
                        // or decrypt error, including a null field in the decrypted license, is
                        // swallowed and that file is treated as not matching.
                        jLicense = CydarelLicense.Decrypt(licence);
                        if (jLicense != null && jLicense.Name.CompareTo(name) == 0 && jLicense.Version.CompareTo(version) == 0 && jLicense.ID.CompareTo(id) == 0)
                        {
                            // Leaving the loop here keeps licence holding the encrypted text just
                            // read. That text, not the decrypted object, is what the caller gets
                            // back.
                            break;
                        }
                        // Reset so the text of a non-matching last file is not returned.
                        licence = null;
                    }
                    catch
                    {
                        licence = null;
                    }
                    finally
                    {
                        // Closes the reader when an exception skipped the explicit Close above.
                        // Closing an already closed StreamReader has no effect.
                        if (sr != null)
                        {
                            sr.Close();
                        }
                    }
                }
            }
            return licence;
        }

        /// <summary>
        /// Same algorithm as ExistRuntimeLicense, applied to *.jdl files in the designtime folder.
        /// </summary>
        public string ExistDesignTimeLicense(string name, string version, string id)
        {
            DirectoryInfo path = null;
            StreamReader sr = null;
            string licence = null;
            CydarelLicense jLicense = null;

            path = new DirectoryInfo(DesignTimePath);
            foreach (FileInfo file in path.GetFiles("*.jdl"))
            {
                if (file.Exists)
                {
                    try
                    {
                        sr = new StreamReader(file.OpenRead());
                        licence = sr.ReadToEnd();
                        sr.Close();
                        jLicense = CydarelLicense.Decrypt(licence);
                        if (jLicense != null && jLicense.Name.CompareTo(name) == 0 && jLicense.Version.CompareTo(version) == 0 && jLicense.ID.CompareTo(id) == 0)
                        {
                            break;
                        }
                        licence = null;
                    }
                    catch
                    {
                        licence = null;
                    }
                    finally
                    {
                        if (sr != null)
                        {
                            sr.Close();
                        }
                    }
                }
            }
            return licence;
        }
    }
}
