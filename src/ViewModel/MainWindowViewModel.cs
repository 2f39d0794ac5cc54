/*
 * Reads the command-line arguments, applies them to the registry, then fills the main window and
 * attaches its handlers. The constructor's order matters: the command line may exit the program
 * before the window is filled, and when it does not, FillWindow reads the registry after any
 * command-line change. The registryWrapper field is shared by the command line, the first fill and
 * the Confirm button. Text-box edits and menu imports reach the registry only through Confirm, and
 * menu export writes the text boxes' contents, not the registry's.
 */
using InstallDirChanger.Model;
using InstallDirChanger.View;
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace InstallDirChanger.ViewModel {
  public class MainWindowViewModel {

    private readonly MainWindow window;
    private readonly Opts opts = new Opts();
    private readonly RegistryWrapper registryWrapper = new RegistryWrapper();

    public MainWindowViewModel(MainWindow window) {
      this.window = window;
      // Skip(1) drops element 0 of GetCommandLineArgs, which is the program's own path, so only
      // the user's arguments are parsed.
      opts.Parse(Environment.GetCommandLineArgs().Skip(1).ToArray());
      RunCommandLine();
      FillWindow();
      WireWindow();
    }

    // The command line's jobs, in the order import, change32, change64, export; --help, --version and
    // --quiet end the program.
    private void RunCommandLine() {
      if (opts.Help) {
        MessageBox.Show(opts.GetUsage());
        Environment.Exit(0);
      }
      if (opts.Version) {
        MessageBox.Show(NameAndVersion());
        Environment.Exit(0);
      }
      // Change32 and Change64 run after the import, so they override imported values, and export
      // runs last, so it writes the final values. For example, --import in.reg --c32 D:\x86
      // --export out.reg writes in.reg's 64-bit path together with D:\x86.
      if (opts.Import != null) {
        // Starts from the registry's values, so a value that the file lacks stays.
        FileWrapper fileWrapper = new FileWrapper(registryWrapper.ProgramFilesDir, registryWrapper.ProgramFilesDir86);
        fileWrapper.ImportFrom(opts.Import);
        registryWrapper.ProgramFilesDir = fileWrapper.Path_ProgramFilesDir;
        registryWrapper.ProgramFilesDir86 = fileWrapper.Path_ProgramFilesDir86;
      }
      // Change32 sets the x86 value, which is the folder for 32-bit programs, and Change64 sets
      // the plain ProgramFilesDir.
      if (opts.Change32 != null) {
        registryWrapper.ProgramFilesDir86 = opts.Change32;
      }
      if (opts.Change64 != null) {
        registryWrapper.ProgramFilesDir = opts.Change64;
      }
      if (opts.Export != null) {
        new FileWrapper(registryWrapper.ProgramFilesDir, registryWrapper.ProgramFilesDir86).ExportTo(opts.Export);
      }
      // Without --quiet, the window opens after these jobs and shows the values as they now stand.
      if (opts.Quiet) {
        Environment.Exit(0);
      }
    }

    private void FillWindow() {
      window.Titletext.Text = "Change the folders that Windows installs programs to by default";
      window.Label_ProgramFiles.Content = "ProgramFilesDir";
      window.Label_ProgramFiles86.Content = "ProgramFilesDir (x86)";
      window.Label_ApplyChanges.Content = "Apply changes";
      window.Label_EnableEditing.Content = "Enable editing";
      window.Label_For64BitApplications.Text = "ProgramFilesDir: where 64-bit programs are installed";
      window.Label_For32BitApplications.Text = "ProgramFilesDir (x86): where 32-bit programs are installed";
      window.Button_OpenWindowsSettings.Content = "Windows 10 chooses where new apps are saved in its Settings: open them";
      window.Label_IgnoreWarning.Content = "Ignore this warning";
      ShowValues(registryWrapper.ProgramFilesDir, registryWrapper.ProgramFilesDir86);
      // Editing starts locked, and only Button_UnlockEditing unlocks it.
      SetEditingEnabled(false);
      // Without a manifest that declares Windows 10, .NET Framework reports 6.2 there; app.manifest declares it.
      SetWin10PopupVisible(Environment.OSVersion.Version.Major >= 10 && !opts.IgnoreWin10);
    }

    private void WireWindow() {
      window.Button_UnlockEditing.Click += (sender, e) => SetEditingEnabled(true);
      window.Button_BrowseProgramFilesDir.Click += (sender, e) => BrowseFolder(window.TextBox_ProgramFilesDir);
      window.Button_BrowseProgramFilesDir86.Click += (sender, e) => BrowseFolder(window.TextBox_ProgramFilesDir86);
      // Both boxes are written on each click, including a box the user did not change; the saved
      // message stays until the window closes.
      window.Button_Confirm.Click += (sender, e) => {
        registryWrapper.ProgramFilesDir = window.TextBox_ProgramFilesDir.Text;
        registryWrapper.ProgramFilesDir86 = window.TextBox_ProgramFilesDir86.Text;
        window.TextBox_Saved.Text = "Saved to the registry.";
      };
      window.MenuItem_Export.Click += (sender, e) => new FileWrapper(window.TextBox_ProgramFilesDir.Text, window.TextBox_ProgramFilesDir86.Text).ExportWithDialog();
      // The import starts from the boxes' current texts, so a value the file lacks keeps what the
      // box showed; the registry changes only on Confirm.
      window.MenuItem_Import.Click += (sender, e) => {
        FileWrapper fileWrapper = new FileWrapper(window.TextBox_ProgramFilesDir.Text, window.TextBox_ProgramFilesDir86.Text);
        fileWrapper.ImportWithDialog();
        ShowValues(fileWrapper.Path_ProgramFilesDir, fileWrapper.Path_ProgramFilesDir86);
      };
      window.MenuItem_Help.Click += (sender, e) => MessageBox.Show(opts.GetUsage());
      window.MenuItem_About.Click += (sender, e) => MessageBox.Show(NameAndVersion());
      window.Button_OpenWindowsSettings.Click += (sender, e) => Process.Start("ms-settings:savelocations");
      window.Button_IgnoreWarning.Click += (sender, e) => SetWin10PopupVisible(false);
      // The message appears on each close unless --noPopup was given.
      window.Closing += (sender, e) => {
        if (!opts.NoPopup) {
          MessageBox.Show("If InstallDirChanger was of help to you, please take a moment to rate it. Thank you!", "Please rate");
        }
      };
    }

    private void ShowValues(string programFilesDir, string programFilesDir86) {
      window.TextBox_ProgramFilesDir.Text = programFilesDir;
      window.TextBox_ProgramFilesDir86.Text = programFilesDir86;
    }

    /// <summary>
    /// Making the boxes read-only and disabling the browse and Confirm buttons together keeps any
    /// value from reaching the registry while editing is locked.
    /// </summary>
    private void SetEditingEnabled(bool enabled) {
      window.TextBox_ProgramFilesDir.IsReadOnly = !enabled;
      window.TextBox_ProgramFilesDir86.IsReadOnly = !enabled;
      window.Button_BrowseProgramFilesDir.IsEnabled = enabled;
      window.Button_BrowseProgramFilesDir86.IsEnabled = enabled;
      window.Button_Confirm.IsEnabled = enabled;
    }

    /// <summary>
    /// The popup and the regular view swap places; Hidden, unlike Collapsed, keeps the hidden
    /// element's layout space.
    /// </summary>
    private void SetWin10PopupVisible(bool visible) {
      window.Win10Popup.Visibility = visible ? Visibility.Visible : Visibility.Hidden;
      window.RegularView.Visibility = visible ? Visibility.Hidden : Visibility.Visible;
    }

    // A cancelled picker leaves the box as it is.
    private void BrowseFolder(TextBox textBox) {
      // The picker opens at the box's current path, and the using block disposes the WinForms
      // dialog afterwards.
      using (System.Windows.Forms.FolderBrowserDialog folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = textBox.Text }) {
        if (folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
          textBox.Text = folderBrowserDialog.SelectedPath;
        }
      }
    }

    private static string NameAndVersion() {
      AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
      // The result is the assembly name, a space and its four-part version.
      return assemblyName.Name + " " + assemblyName.Version;
    }
  }
}
