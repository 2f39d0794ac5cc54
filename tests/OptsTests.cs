/*
 * Tests Opts through the GetOpt Parse and GetUsage that it inherits: how declared arguments reach
 * their fields, that flags default to false, and how the usage text is laid out.
 */
using Xunit;

namespace InstallDirChanger.Tests {
  public class OptsTests {

    [Fact]
    public void DeclaredArgumentsLandInTheirFields() {
      Opts opts = new Opts();
      // "-a" is a short name that takes the next argument, "--C4=" is an alias given with an '='
      // value, and "--IMPORT" matches a field name in any letter case. "--unknown" passes only
      // because Opts ignores unknown arguments, since otherwise Parse throws, and "-?" sets Help.
      opts.Parse(new[] { "-a", @"D:\x86", @"--C4=D:\x64", "--IMPORT", "in.reg", "-e", "out.reg", "-q", "--noPopup", "--unknown", "-?" });

      Assert.Equal(@"D:\x86", opts.Change32);
      Assert.Equal(@"D:\x64", opts.Change64);
      Assert.Equal("in.reg", opts.Import);
      Assert.Equal("out.reg", opts.Export);
      Assert.True(opts.Quiet);
      Assert.True(opts.NoPopup);
      Assert.True(opts.Help);
      Assert.False(opts.IgnoreWin10);
      Assert.False(opts.Version);
    }

    [Fact]
    public void WithoutArgumentsTheFlagsAreOff() {
      Opts opts = new Opts();
      opts.Parse(new string[0]);

      Assert.False(opts.Quiet);
      Assert.False(opts.IgnoreWin10);
      Assert.False(opts.NoPopup);
    }

    [Fact]
    public void UsageListsEveryArgumentThenTheEpilog() {
      string usage = new Opts().GetUsage();

      // Each usage line lists the field name with its first letter lowered, then its aliases, then
      // its short name, and ends in " <value>" for a non-bool field.
      Assert.Contains("--change32, --c32, --c2, -a <value>", usage);
      Assert.Contains("Change the registry value of the 64-bit default installation path", usage);
      Assert.Contains("--ignoreWin10", usage);
      // The usage ends with the UsageEpilog text, after a blank line.
      Assert.EndsWith("Thanks to Sam Sample for providing getoptnet", usage);
    }
  }
}
