/*
 * Tests FileWrapper's .reg export and import against files in a temporary folder. xUnit creates a
 * new instance for each test, so each test gets its own folder, and Dispose deletes it recursively
 * afterwards. The Import helper writes a file header and key line, then the given value lines,
 * into a FileWrapper that starts at "old" and "old86", so a test can see which values the file
 * replaced.
 */
using InstallDirChanger.ViewModel;
using System;
using System.IO;
using Xunit;

namespace InstallDirChanger.Tests {
  public class FileWrapperTests : IDisposable {

    /// <summary>
    /// A GUID name keeps each test's folder apart from the others and from any existing folder.
    /// </summary>
    private readonly string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;

    public void Dispose() {
      Directory.Delete(folder, true);
    }

    [Fact]
    public void ExportWritesBothValuesWithDoubledBackslashes() {
      string file = Path.Combine(folder, "out.reg");
      new FileWrapper(@"D:\Programs", @"D:\Programs (x86)").ExportTo(file);

      string nl = Environment.NewLine;
      // The expected text is the header, a blank line, the key and one line per value, with each
      // backslash in a value doubled, and every line ends in Environment.NewLine.
      Assert.Equal("Windows Registry Editor Version 5.00" + nl + nl
          + @"[HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion]" + nl
          + @"""ProgramFilesDir""=""D:\\Programs""" + nl
          + @"""ProgramFilesDir (x86)""=""D:\\Programs (x86)""" + nl, File.ReadAllText(file));
    }

    [Fact]
    public void ExportToABlankPathWritesNothing() {
      // The current directory becomes the test folder, so a file that a blank path resolved to
      // would land there and make Assert.Empty fail.
      Directory.SetCurrentDirectory(folder);
      new FileWrapper("a", "b").ExportTo("");
      new FileWrapper("a", "b").ExportTo(" ");

      Assert.Empty(Directory.GetFileSystemEntries(folder));
    }

    [Fact]
    public void ImportSetsBothValues() {
      FileWrapper fileWrapper = Import("\"ProgramFilesDir\"=\"" + folder + "/64\"\r\n\"ProgramFilesDir (x86)\"=\"" + folder + "/32\"\r\n");

      Assert.Equal(folder + "/64", fileWrapper.Path_ProgramFilesDir);
      Assert.Equal(folder + "/32", fileWrapper.Path_ProgramFilesDir86);
    }

    [Fact]
    public void ImportWithoutTheX86LineKeepsThatValue() {
      // Without the x86 line, the value that the FileWrapper started with, "old86", survives the
      // import.
      FileWrapper fileWrapper = Import("\"ProgramFilesDir\"=\"" + folder + "/64\"\r\n");

      Assert.Equal(folder + "/64", fileWrapper.Path_ProgramFilesDir);
      Assert.Equal("old86", fileWrapper.Path_ProgramFilesDir86);
    }

    [Fact]
    public void ImportOfAMissingFileChangesNothing() {
      // A missing file leaves both starting values as they were.
      FileWrapper fileWrapper = new FileWrapper("old", "old86");
      fileWrapper.ImportFrom(Path.Combine(folder, "missing.reg"));

      Assert.Equal("old", fileWrapper.Path_ProgramFilesDir);
      Assert.Equal("old86", fileWrapper.Path_ProgramFilesDir86);
    }

    private FileWrapper Import(string values) {
      string file = Path.Combine(folder, "in.reg");
      File.WriteAllText(file, "Windows Registry Editor Version 5.00\r\n\r\n[HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion]\r\n" + values);
      FileWrapper fileWrapper = new FileWrapper("old", "old86");
      fileWrapper.ImportFrom(file);
      return fileWrapper;
    }
  }
}
