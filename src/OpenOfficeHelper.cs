/*
 * Prepares the process environment so the UNO bridge can find an installed office on Windows, and
 * converts local paths to file URLs. init reads the URE location and the office install path from
 * the registry. It looks first under the current user and then under the local machine, and
 * appends the results to PATH and UNO_PATH for this process. Missing registry entries end in a
 * BaseException. convert calls init before bootstrapping the office.
 */
using System;
using Microsoft.Win32;
using System.IO;
using System.Text;

using unoidl.com.sun.star.frame;
using unoidl.com.sun.star.lang;
using unoidl.com.sun.star.uno;
using uno.util;
using uno;

namespace OODoc2Pdf
{
    internal class OpenOfficeHelper
    {
        public static string InstallationPathRegistryEntryName = @"Software\OpenOffice.org\UNO\InstallPath";
        public static string UREInstallationPathRegistryEntryName = @"Software\OpenOffice.org\Layers\URE\1";
        public static string UREInstallationKeyName = @"UREINSTALLLOCATION";
        public const string UnoPathEnvVarName = "UNO_PATH";
        
        public static void init()
        {            
            ////read UNO registry 
            String sOOoURELocation = getKeyValueInCurrentUserAndLocalMachine(UREInstallationPathRegistryEntryName, UREInstallationKeyName);
            // An unset PATH gives an empty builder, so the semicolon separator is only added when
            // there is an existing value to keep.
            StringBuilder sB = new StringBuilder(Environment.GetEnvironmentVariable("PATH"));
            if (sB.Length != 0)
            {
                sB.Append(";");
            }
            sB.Append(sOOoURELocation).Append("bin");
            Environment.SetEnvironmentVariable("PATH", sB.ToString());

            //read UNO_PATH registryvalue
            sB.Remove(0, sB.Length);
            // The same separator rule applies to UNO_PATH, which receives the office install path.
            sB.Append(Environment.GetEnvironmentVariable(UnoPathEnvVarName));
            if (sB.Length != 0)
            {
                sB.Append(";");
            }
            sB.Append(getOOoLocation());
            Environment.SetEnvironmentVariable(UnoPathEnvVarName, sB.ToString());
        }

        /// <summary>
        /// Gets the value from the registry entry
        /// </summary>
        /// <param name="keyString">The key string.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <returns></returns>
        public static string getKeyValueInCurrentUserAndLocalMachine(string keyString, string valueName)
        {
            // Current-user entries take precedence; the local-machine hive is only read when that
            // lookup yields null or empty.
            string retValue = getKeyValue(Registry.CurrentUser, keyString, valueName);
            if (string.IsNullOrEmpty(retValue))
            {
                retValue = OpenOfficeHelper.getKeyValue(Registry.LocalMachine, keyString, valueName);
            }
            if (string.IsNullOrEmpty(retValue))
            {
                throw new BaseException("The location of URE could not read from registry!");
            }

            return retValue;
        }

        /// <summary>
        /// Get the location of the OpenOffice.org installation directory via the registry.
        /// </summary>
        /// <returns></returns>
        public static string getOOoLocation()
        {
            // An empty value name reads the default value of the install-path key.
            string retValue = getKeyValueInCurrentUserAndLocalMachine(InstallationPathRegistryEntryName, "");
            if (string.IsNullOrEmpty(retValue))
            {
                throw new BaseException("The location of OpenOffice installation could not read from registry!");
            }
            return retValue;
        }

        /// <summary>
        /// Gets the value from subkey.
        /// </summary>
        /// <param name="startKey">The start key.</param>
        /// <param name="subKeyName">Name of the sub key.</param>
        /// <param name="valueName">Name of the value.</param>
        /// <returns></returns>
        public static string getKeyValue(Microsoft.Win32.RegistryKey startKey, string subKeyName, string valueName)
        {
            string retValue = null;
            Microsoft.Win32.RegistryKey subKey = null;

            try
            {
                // Returns null when the key is missing, the value is absent, or opening or casting
                // throws, e.g. for a non-string value; the key is closed on both paths.
                subKey = startKey.OpenSubKey(subKeyName);
                if (subKey != null)
                {
                    retValue = (string)subKey.GetValue(valueName);
                    subKey.Close();
                    subKey = null;
                }
            }
            catch (System.Exception)
            {
                if (subKey != null)
                {
                    subKey.Close();
                }
            }

            return retValue;
        }

        /// <summary>
        /// generate an absolute URL from a relative path
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        internal static string convertPath(string file)
        {
            if (!System.IO.Path.IsPathRooted(file))
            {
                file = Environment.CurrentDirectory + System.IO.Path.DirectorySeparatorChar + file;
            }

            return "file:///" + file.Replace("\\", "/");
        }


    }//class OpenOfficeHelper

}//OODoc2Pdf
