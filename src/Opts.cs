/*
 * Declares the command-line options as public fields on a GetOpt subclass, with attributes giving
 * each option's help text, short letter and aliases.
 */
using InstallDirChanger.NMaier.GetOptNet;

namespace InstallDirChanger {
  /// <summary>
  /// Unknown arguments are set to be ignored rather than treated as errors.
  /// </summary>
  [GetOptOptions(
      OnUnknownArgument = UnknownArgumentsAction.Ignore,
      UsageEpilog =
          "InstallDirChanger tries to adhere getopt command line interface standards.\n"
          + "Thanks to Sam Sample for providing getoptnet")]
  class Opts : GetOpt {
    [Argument(HelpText = "Displays help and exits")]
    [ShortArgument('?')]
    public bool Help;

    [Argument(HelpText = "Print version and exits")]
    public bool Version;

    /// <summary>
    /// Takes a path string and answers to -a or the aliases c32 and c2, while Change64 pairs with
    /// b, c64 and c4.
    /// </summary>
    [Argument(HelpText = "Change the registry value of the 32-bit default installation path")]
    [ShortArgument('a')]
    [ArgumentAlias("c32")]
    [ArgumentAlias("c2")]
    public string Change32;

    [Argument(HelpText = "Change the registry value of the 64-bit default installation path")]
    [ShortArgument('b')]
    [ArgumentAlias("c64")]
    [ArgumentAlias("c4")]
    public string Change64;

    /// <summary>
    /// Import and Export each take a .reg file path, with the short letters i and e.
    /// </summary>
    [Argument(HelpText = "Load data from .reg file. Requires admin permissions")]
    [ShortArgument('i')]
    public string Import;

    [Argument(HelpText = "Write data to .reg file")]
    [ShortArgument('e')]
    public string Export;

    [Argument(HelpText = "Do not show warning about win10 devices (win10 makes this software obsolete because of system settings). Calling this has no effect on non-win10-devices")]
    [FlagArgument(true)]
    public bool IgnoreWin10;

    [Argument(HelpText = "Do not open the 'Please rate' popup")]
    [FlagArgument(true)]
    public bool NoPopup;

    /// <summary>
    /// Quiet is the only flag here that also has a short letter, q.
    /// </summary>
    [Argument(HelpText = "Starts the software without user interface. Software will quit when all arg-specified commands are executed. This is helpful for servers and scripts.")]
    [FlagArgument(true)]
    [ShortArgument('q')]
    public bool Quiet;
  }
}
