/*
 * Builds the main window, binds it to a view model that is handed the window itself, and handles
 * unhandled UI-thread exceptions.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace InstallDirChanger.View {
  public partial class MainWindow : Window {
    public MainWindow() {
      InitializeComponent();
      this.DataContext = new ViewModel.MainWindowViewModel(this);
      this.Dispatcher.UnhandledException += delegate (object sender, DispatcherUnhandledExceptionEventArgs dispatcherUnhandledExceptionEventArgs) {
        new ExceptionWindow(dispatcherUnhandledExceptionEventArgs.Exception).ShowDialog();
        // Exit runs only after the modal error window closes, and it ends the process with code 1.
        Environment.Exit(1);
      };
    }
  }
}
