// A small working replacement for the GetOptNet command line library, which no package registry serves:
// only the attributes that src/Opts.cs uses, a Parse that fills the fields of a GetOpt subclass from
// them, and the usage text.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace InstallDirChanger.NMaier.GetOptNet {
  public enum UnknownArgumentsAction {
    Throw,
    Ignore
  }

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class GetOptOptionsAttribute : Attribute {
    public UnknownArgumentsAction OnUnknownArgument { get; set; }
    public string UsageEpilog { get; set; }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class ArgumentAttribute : Attribute {
    public string HelpText { get; set; }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class ShortArgumentAttribute : Attribute {
    public ShortArgumentAttribute(char argument) { Argument = argument; }
    public char Argument { get; }
  }

  [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
  public sealed class ArgumentAliasAttribute : Attribute {
    public ArgumentAliasAttribute(string alias) { Alias = alias; }
    public string Alias { get; }
  }

  [AttributeUsage(AttributeTargets.Field)]
  public sealed class FlagArgumentAttribute : Attribute {
    public FlagArgumentAttribute(bool whenSet) { WhenSet = whenSet; }
    public bool WhenSet { get; }
  }

  public abstract class GetOpt {
    private GetOptOptionsAttribute Options => GetType().GetCustomAttribute<GetOptOptionsAttribute>() ?? new GetOptOptionsAttribute();

    private IEnumerable<FieldInfo> Arguments => GetType().GetFields(BindingFlags.Public | BindingFlags.Instance).Where(field => field.IsDefined(typeof(ArgumentAttribute)));

    /// <summary>
    /// Fills the argument fields: --name (the field's name or an alias, in any letter case) or -x for a
    /// short argument, with a value after '=' or as the next argument. A bool field is a flag that is set
    /// to its FlagArgument value, or to true without one.
    /// </summary>
    public void Parse(string[] args) {
      for (int i = 0; i < args.Length; i++) {
        string name = args[i];
        string value = null;
        int equals = name.IndexOf('=');
        if (equals > 0) {
          value = name.Substring(equals + 1);
          name = name.Substring(0, equals);
        }
        FieldInfo field = Find(name);
        if (field == null) {
          if (Options.OnUnknownArgument == UnknownArgumentsAction.Ignore) {
            continue;
          }
          throw new ArgumentException("Unknown argument: " + args[i]);
        }
        if (field.FieldType == typeof(bool)) {
          FlagArgumentAttribute flag = field.GetCustomAttribute<FlagArgumentAttribute>();
          field.SetValue(this, flag == null || flag.WhenSet);
          continue;
        }
        if (value == null) {
          if (i + 1 == args.Length) {
            throw new ArgumentException("Missing value for " + name);
          }
          value = args[++i];
        }
        field.SetValue(this, value);
      }
    }

    /// <summary>
    /// Each argument's names and help text, then the UsageEpilog.
    /// </summary>
    public string GetUsage() {
      StringBuilder usage = new StringBuilder();
      foreach (FieldInfo field in Arguments) {
        List<string> names = new List<string> { "--" + char.ToLowerInvariant(field.Name[0]) + field.Name.Substring(1) };
        names.AddRange(field.GetCustomAttributes<ArgumentAliasAttribute>().Select(alias => "--" + alias.Alias));
        ShortArgumentAttribute shortArgument = field.GetCustomAttribute<ShortArgumentAttribute>();
        if (shortArgument != null) {
          names.Add("-" + shortArgument.Argument);
        }
        usage.Append(string.Join(", ", names)).AppendLine(field.FieldType == typeof(bool) ? "" : " <value>");
        usage.Append("    ").AppendLine(field.GetCustomAttribute<ArgumentAttribute>().HelpText);
      }
      return usage.AppendLine().Append(Options.UsageEpilog).ToString();
    }

    private FieldInfo Find(string argument) {
      if (argument.StartsWith("--")) {
        string name = argument.Substring(2);
        return Arguments.FirstOrDefault(field => string.Equals(field.Name, name, StringComparison.OrdinalIgnoreCase)
            || field.GetCustomAttributes<ArgumentAliasAttribute>().Any(alias => string.Equals(alias.Alias, name, StringComparison.OrdinalIgnoreCase)));
      }
      if (argument.Length == 2 && argument[0] == '-') {
        return Arguments.FirstOrDefault(field => field.GetCustomAttribute<ShortArgumentAttribute>()?.Argument == argument[1]);
      }
      return null;
    }
  }
}
