/*
 * Adds and removes Explorer context-menu entries in the registry. The per-user methods work under
 * the current user's Software\Classes\*\shell, so they apply to every file type. Each entry is a
 * key whose default value is its menu text, with a command subkey that holds the program to run.
 * The other two methods write under the classes root instead, for files or for directories.
 */
using System;
using System.Linq;

namespace ValvaTo.Helper.Utils
{
    public class ValvaToRegistryHelper
    {
        private static Microsoft.Win32.RegistryKey RegistryUserSoftwareClassesAllShell
        {
            get
            {
                // Opens the current user's shell key for all file types (*) writable, creating it
                // and any missing key above it; the caller closes the key it gets.
                return Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\Classes\\*\\shell", true);
            }
        }

        /// <summary>
        /// Example: programPath C:\a.exe gives the command "C:\a.exe" "%1"; the quotes keep paths
        /// with spaces as one argument each, and the shell replaces %1 with the clicked file's
        /// path.
        /// </summary>
        public static void CreateUserContextMenu(string keyName, string programPath)
        {
            using var shell = RegistryUserSoftwareClassesAllShell;
            // Deleting the old tree first means no values or subkeys left from an earlier entry
            // survive.
            if (shell.GetSubKeyNames().Contains(keyName))
            {
                shell.DeleteSubKeyTree(keyName);
            }
            using Microsoft.Win32.RegistryKey registryKey = shell.CreateSubKey(keyName);
            registryKey.SetValue("", keyName);

            using Microsoft.Win32.RegistryKey command = registryKey.CreateSubKey("command");
            command.SetValue("", "\"" + programPath + "\" \"%1\"");
        }

        /// <summary>
        /// Does nothing when no entry of that name exists.
        /// </summary>
        public static void DeleteUserContextMenu(string keyName)
        {
            using var shell = RegistryUserSoftwareClassesAllShell;
            if (shell.GetSubKeyNames().Contains(keyName))
            {
                shell.DeleteSubKeyTree(keyName);
            }
        }

        /// <summary>
        /// Unlike CreateUserContextMenu, the command is stored exactly as given, with no quotes or
        /// %1 added, and an existing item key is reused rather than deleted.
        /// </summary>
        public static void AddFileContextMenuItem(string itemName, string associatedProgramFullPath)
        {

            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("*\\shell", true);
            // OpenSubKey returns null when the key is missing, so it is created instead.
            if (registryKey == null)
            {
                registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("*\\shell");
            }

            Microsoft.Win32.RegistryKey item = registryKey.CreateSubKey(itemName);
            Microsoft.Win32.RegistryKey command = item.CreateSubKey("command");
            command.SetValue(string.Empty, associatedProgramFullPath);
            command.Close();
            item.Close();
            registryKey.Close();
        }


        /// <summary>
        /// Same steps as AddFileContextMenuItem, but the entry appears on folders.
        /// </summary>
        public static void AddDirectoryContextMenuItem(string itemName, string associatedProgramFullPath)
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("directory\\shell", true);
            if (registryKey == null)
            {
                registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("directory\\shell");
            }

            Microsoft.Win32.RegistryKey item = registryKey.CreateSubKey(itemName);
            Microsoft.Win32.RegistryKey command = item.CreateSubKey("command");
            command.SetValue("", associatedProgramFullPath);
            command.Close();
            item.Close();
            registryKey.Close();
        }
    }
}
