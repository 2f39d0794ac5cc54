/*
 * Holds the two installation paths and moves them to and from a .reg file. The dialog methods ask
 * for a file and pass its name to ExportTo or ImportFrom, which can also be called directly.
 * ImportFrom overwrites the held paths only with values found inside the CurrentVersion section,
 * while ExportTo writes whatever paths are held.
 */
using System;
using System.IO;

namespace InstallDirChanger.ViewModel {
  public class FileWrapper {

    public string Path_ProgramFilesDir { get => path_ProgramFilesDir; set => path_ProgramFilesDir = value; }
    public string Path_ProgramFilesDir86 { get => path_ProgramFilesDir86; set => path_ProgramFilesDir86 = value; }

    private string path_ProgramFilesDir;
    private string path_ProgramFilesDir86;

    public FileWrapper(string Path_ProgramFilesDir = "", string Path_ProgramFilesDir86 = "") {
      this.Path_ProgramFilesDir = Path_ProgramFilesDir;
      this.Path_ProgramFilesDir86 = Path_ProgramFilesDir86;
    }


    public void ExportWithDialog() {
      Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog {
        Title = "Where to export?",
        Filter = "All files (*.*)|*.*|Registry File (*.reg)|*.reg",
        FilterIndex = 2
      };
      // The dialog result is ignored: on cancel FileName stays empty and ExportTo returns without
      // writing.
      saveFileDialog.ShowDialog();

      ExportTo(saveFileDialog.FileName);
    }

    public void ExportTo(string FilePath) {
      if (String.IsNullOrWhiteSpace(FilePath)) {
        return;
      }

      // FileMode.Create replaces any existing file.
      using (StreamWriter sw = new StreamWriter(new FileStream(FilePath, FileMode.Create))) {
        sw.WriteLine("Windows Registry Editor Version 5.00");
        sw.WriteLine("");
        sw.WriteLine(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion]");
        // Backslashes are doubled as .reg string syntax requires, e.g. C:\Program Files becomes
        // C:\\Program Files.
        sw.WriteLine(@"""ProgramFilesDir""=""" + Path_ProgramFilesDir.Replace("\\", "\\\\") + @"""");
        // The x86 value is written only on 64-bit Windows, matching where RegistryWrapper exposes
        // it.
        if (Environment.Is64BitOperatingSystem) {
          sw.WriteLine(@"""ProgramFilesDir (x86)""=""" + Path_ProgramFilesDir86.Replace("\\", "\\\\") + @"""");
        }
      }
    }

    public void ImportWithDialog() {
      Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog {
        Title = "Where to import from?",
        CheckFileExists = true,
        Filter = "All files (*.*)|*.*|Registry File (*.reg)|*.reg",
        FilterIndex = 2
      };
      openFileDialog.ShowDialog();

      ImportFrom(openFileDialog.FileName);
    }

    public void ImportFrom(string FilePath) {
      string fileProgramFilesDir = "";
      string fileProgramFilesDir86 = "";
      bool formattingError = false;

      // A blank path or a missing file ends the import and leaves both paths unchanged.
      if (String.IsNullOrWhiteSpace(FilePath) || !new FileInfo(FilePath).Exists) {
        return;
      }

      string importText;
      using (StreamReader sr = new StreamReader(new FileStream(FilePath, FileMode.Open, FileAccess.Read))) {
        importText = sr.ReadToEnd();
      }

      int sectionStart = importText.IndexOf(@"[HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion]");
      if (sectionStart != -1) {
        // The blank line that ends the section; values found after it belong to another key.
        int sectionEnd = importText.IndexOf("\r\n\r\n", sectionStart);
        // Both markers begin with CRLF, so a value is found only at the start of a CRLF-terminated
        // line.
        int programFilesDirIndex = importText.IndexOf("\r\n\"ProgramFilesDir\"=", sectionStart);
        int programFilesDir86Index = importText.IndexOf("\r\n\"ProgramFilesDir (x86)\"=", sectionStart);

        // If either value lies beyond the section's closing blank line, the whole import is marked
        // bad. A missing value has index -1 and never triggers this.
        if(sectionEnd != -1 && (sectionEnd < programFilesDirIndex || sectionEnd < programFilesDir86Index)) {
          formattingError = true;
        }

        // 21 is the length of CRLF plus "ProgramFilesDir"=" (2+17+1+1), so the start lands on the
        // value's first character and the length runs to its closing quote.
        int fileProgramFilesDirStart = programFilesDirIndex + 21;
        // A missing marker leaves programFilesDirIndex at -1 and start at 20, so Substring can read
        // unrelated text or throw.
        int fileProgramFilesDirLength = importText.IndexOf("\"", fileProgramFilesDirStart) - fileProgramFilesDirStart;
        fileProgramFilesDir = importText.Substring(fileProgramFilesDirStart, fileProgramFilesDirLength);
        // 27 likewise covers CRLF plus "ProgramFilesDir (x86)"=" (2+23+1+1).
        int fileProgramFilesDir86Start = programFilesDir86Index + 27;
        int fileProgramFilesDir86Length = importText.IndexOf("\"", fileProgramFilesDir86Start) - fileProgramFilesDir86Start;
        fileProgramFilesDir86 = importText.Substring(fileProgramFilesDir86Start, fileProgramFilesDir86Length);

        // On a formatting error neither path is changed, even one that parsed.
        if (!formattingError) {
          if (programFilesDirIndex != -1) {
            // FullName turns a relative value into an absolute path resolved against the current
            // directory.
            Path_ProgramFilesDir = new DirectoryInfo(fileProgramFilesDir).FullName;
          }
          if (programFilesDir86Index != -1) {
            Path_ProgramFilesDir86 = new DirectoryInfo(fileProgramFilesDir86).FullName;
          }
        }
      }
    }
  }
}
