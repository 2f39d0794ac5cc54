using System.Windows;

namespace InstallDirChanger {
  public partial class App : Application {
  }
}
