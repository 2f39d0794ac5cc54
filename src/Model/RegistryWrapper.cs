/*
 * Reads and writes the ProgramFilesDir values under HKLM\SOFTWARE\Microsoft\Windows\CurrentVersion
 * through two properties, and each get or set opens the key anew and closes it.
 */
using Microsoft.Win32;
using System;

namespace InstallDirChanger.Model
{
    internal class RegistryWrapper
    {
        public string ProgramFilesDir { get { return GetRegistryValue("ProgramFilesDir"); } set { SetRegistryValue("ProgramFilesDir", value); } }
        /// <summary>
        /// On a 32-bit OS the x86 getter returns placeholder text and the setter does nothing.
        /// </summary>
        public string ProgramFilesDir86 { get { if (Environment.Is64BitOperatingSystem) { return GetRegistryValue("ProgramFilesDir (x86)"); } else { return "<only available on 64-Bit machines>"; } } set { if (Environment.Is64BitOperatingSystem) { SetRegistryValue("ProgramFilesDir (x86)", value); } } }

        private void SetRegistryValue(string name, string value)
        {
            string keyPath = $@"SOFTWARE\Microsoft\Windows\CurrentVersion";
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(keyPath, true))
            {
                // If the key cannot be opened, the write is skipped silently.
                registryKey?.SetValue(name, value);
            }
        }
        private string GetRegistryValue(string name)
        {
            string keyPath = $@"SOFTWARE\Microsoft\Windows\CurrentVersion";
            using (RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(keyPath))
            {
                if (registryKey == null)
                {
                    return "<unable to access>";
                }
                // A value that is missing from the key yields null here.
                return (string)registryKey.GetValue(name);
            }
        }
    }
}
