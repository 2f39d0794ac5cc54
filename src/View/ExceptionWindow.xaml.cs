/*
 * Shows an exception's full text, message and stack trace, in a window's text box.
 */
using System;
using System.Windows;

namespace InstallDirChanger.View {

  public partial class ExceptionWindow : Window {

    public ExceptionWindow(Exception exception) {
      InitializeComponent();
      try {
        TextBox_StackTraceBox.Text = exception.ToString();
      } catch (Exception) {
        TextBox_StackTraceBox.Text = "Unable to access error. We're sorry!";
        TextBox_StackTraceBox.Text += Environment.NewLine + "Please report this to the developer. Thank you.";
      }
    }
  }
}
