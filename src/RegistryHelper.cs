using Microsoft.Win32;
using System.Diagnostics.Contracts;


namespace POTA_ADI_File_Cleaner
{
    //===============================================================================
    // RegistryHelper
    //
    // System helper methods to read the registry.
    //===============================================================================
    public class RegistryHelper
    {
        //===========================================================================
        // RegistryHelper.GetApplicationInstallPath
        //
        // Get the given application's install location. This is the fully 
        // qualified path that was specified on the application installation
        // wizard.
        //
        // @param     string      applicationName
        // @return    registry string value or empty if it doesn't exist
        //===========================================================================
        public static string GetApplicationInstallPath(string applicationName)
        {
            // Application name as shown in registry
            string registrySubKeyTree = @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\";
            // The value is read from each matching uninstall entry; an empty string is returned
            // when nothing matches.
            string registryValueName  = "InstallLocation";

            // Searches only the 32-bit uninstall view under HKLM, so 64-bit installs registered
            // elsewhere are not found.
            return FindValueInSubKey(Registry.LocalMachine, registrySubKeyTree, registryValueName, applicationName);
        }

        //===========================================================================
        // RegistryHelper.FindValueInSubKey
        //
        // @param     registryHive       enum RegistryKey       e.g. Registry.LocalMachine
        // @param     registrySubKeyTree path to registry value e.g. SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall\            
        // @param     registryValueName  name of registry value e.g. InstallLocation
        // @param     applicationName    application registry hash value
        // @return    value of registry value
        //===========================================================================
        private static string FindValueInSubKey(RegistryKey registryHive, string registrySubKeyTree, string registryValueName, string applicationName)
        {
            // Contract.Assert checks only in builds that define the contract symbols; otherwise a
            // null hive fails at OpenSubKey.
            Contract.Assert(registryHive != null);

            RegistryKey registrySubKey;
            string displayName = string.Empty;
            string value       = string.Empty;

            // Null when the key is absent or unreadable; the finally block disposes it on every
            // path, including the early return.
            RegistryKey registryHiveSubKey = registryHive.OpenSubKey(registrySubKeyTree);
            
            try
            {
                if (registryHiveSubKey != null) {

                    foreach (string name in registryHiveSubKey.GetSubKeyNames())
                    {
                        // Each subkey is disposed before the next is opened, also when returning
                        // from inside the loop.
                        using (registrySubKey = registryHiveSubKey.OpenSubKey(name))
                        {
                            Contract.Assert(registrySubKey != null, "Registry Sub Key is not defined.");

                            displayName = registrySubKey.GetValue("DisplayName") as string;

                            // Substring match on DisplayName: the first entry whose name contains
                            // applicationName wins, so a short name can match an unrelated
                            // product. Enumeration order decides ties.
                            if ((!string.IsNullOrEmpty(displayName)) && (displayName.Contains(applicationName)))
                            {
                                // May return null when the matching entry lacks the value or holds
                                // a non-string type.
                                return registrySubKey.GetValue(registryValueName) as string;
                            }
                        }
                    }
                }
            }
            finally
            {
				if ( registryHiveSubKey != null ) {
                    registryHiveSubKey.Dispose();
                }
            }

            return string.Empty;
        }
    }
}
