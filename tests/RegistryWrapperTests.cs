/*
 * Tests RegistryWrapper directly against the ProgramFilesDir values under the CurrentVersion key
 * in HKEY_LOCAL_MACHINE: that a write lands there and reads back, and that reading without the key
 * gives a placeholder text.
 */
using InstallDirChanger.Model;
using Microsoft.Win32;
using Xunit;

namespace InstallDirChanger.Tests {
  public class RegistryWrapperTests {

    private const string KeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion";

    [Fact]
    public void WrittenValuesAreInTheRegistryAndReadBack() {
      // CreateSubKey opens the key, or creates it if it is absent, and Dispose closes the handle
      // at once.
      Registry.LocalMachine.CreateSubKey(KeyPath).Dispose();
      RegistryWrapper registryWrapper = new RegistryWrapper {
        ProgramFilesDir = @"D:\Programs",
        ProgramFilesDir86 = @"D:\Programs (x86)"
      };

      using (RegistryKey key = Registry.LocalMachine.OpenSubKey(KeyPath)) {
        Assert.Equal(@"D:\Programs", key.GetValue("ProgramFilesDir"));
        Assert.Equal(@"D:\Programs (x86)", key.GetValue("ProgramFilesDir (x86)"));
      }
      Assert.Equal(@"D:\Programs", registryWrapper.ProgramFilesDir);
      Assert.Equal(@"D:\Programs (x86)", registryWrapper.ProgramFilesDir86);
    }

    [Fact]
    public void WithoutTheKeyTheGetterGivesItsPlaceholder() {
      // Passing false lets the delete pass quietly when the key is already gone; the key is
      // created again at the end, so other tests find it.
      Registry.LocalMachine.DeleteSubKeyTree(KeyPath, false);

      Assert.Equal("<unable to access>", new RegistryWrapper().ProgramFilesDir);
      Registry.LocalMachine.CreateSubKey(KeyPath).Dispose();
    }
  }
}
