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
                // Opens the current user's key for all file types (*), creating its shell subkey
                // first if absent; each access reopens the whole chain.
                if (Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Classes").OpenSubKey("*").OpenSubKey("shell", true) == null)
                {
                    Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Classes").OpenSubKey("*", true).CreateSubKey("shell");
                }
                return Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("Classes").OpenSubKey("*").OpenSubKey("shell", true);
            }
        }

        public static void CreateUserContextMenu(string keyName, string programPath)
        {
            // An existing entry of the same name is deleted with its whole subtree, so stale
            // command keys never survive.
            if (RegistryUserSoftwareClassesAllShell.GetSubKeyNames().Contains(keyName))
            {
                RegistryUserSoftwareClassesAllShell.DeleteSubKeyTree(keyName);
            }
            Microsoft.Win32.RegistryKey registryKey = RegistryUserSoftwareClassesAllShell.CreateSubKey(keyName);
            // The default value is the menu text Explorer shows.
            registryKey.SetValue("", keyName);

            Microsoft.Win32.RegistryKey command = registryKey.CreateSubKey("command");
            // Explorer substitutes the clicked file's path for %1; quoting both keeps paths with
            // spaces as one argument, e.g. "C:\App\a.exe" "%1".
            command.SetValue("", "\"" + programPath + "\" \"%1\"");
        }

        public static void DeleteUserContextMenu(string keyName)
        {
            // Removing an entry that does not exist does nothing.
            if (RegistryUserSoftwareClassesAllShell.GetSubKeyNames().Contains(keyName))
            {
                RegistryUserSoftwareClassesAllShell.DeleteSubKeyTree(keyName);
            }
        }

        public static void AddFileContextMenuItem(string itemName, string associatedProgramFullPath)
        {

            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("*\\shell", true);
            if (registryKey == null)
            {
                registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("*\\shell");
            }

            Microsoft.Win32.RegistryKey item = registryKey.CreateSubKey(itemName);
            Microsoft.Win32.RegistryKey command = item.CreateSubKey("command");
            // The command is stored exactly as passed, so any %1 must already be inside
            // associatedProgramFullPath.
            command.SetValue(string.Empty, associatedProgramFullPath);
            command.Close();
            item.Close();
            registryKey.Close();
        }


        public static void AddDirectoryContextMenuItem(string itemName, string associatedProgramFullPath)
        {
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey("directory\\shell", true);
            if (registryKey == null)
            {
                registryKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("*\\shell");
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
