/*
 * Builds a tool entry from command-line arguments of the form -name=value and from bare switches,
 * adds it to the configuration file or updates the matching entry, optionally sorts the tools, and
 * saves. When the configuration could not be loaded, AddOrUpdateTool returns false and the process
 * exits with code 1 without writing anything.
 */
using System;
using System.Linq;

namespace LorroRo
{
    /// <summary>
    /// Updates the AldaLin Configuration xml file
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            // Arguments that are not supplied come through as empty strings, which on update leave
            // DisplayName, Description and Executable unchanged.
            var node = new ToolNode
            {
                RequiresLicense = ExtractCmdLineParam("rl"),
                Category = ExtractCmdLineParam("c"),
                ServerOnly = HasCmdLineSwitch("so"),
                LookupName = ExtractCmdLineParam("l"),
                DisplayName = ExtractCmdLineParam("dn"),
                Description = ExtractCmdLineParam("ds"),
                Executable = ExtractCmdLineParam("e")
            };

            var ootConfig = new DnaToolConfig();

            if (ootConfig.AddOrUpdateTool(node))
            {
                // Sorting, requested with -st, runs before saving so the sorted order is what gets
                // written.
                if (HasCmdLineSwitch("st"))
                {
                    ootConfig.SortTools();
                }

                ootConfig.SaveFile();
            }
            else
            {
                Environment.Exit(1);
            }
        }

        internal static string ExtractCmdLineParam(string cmdSwitch)
        {
            var paramValue = "";

            // A leading dash is added when missing, so "rl" and "-rl" look up the same argument.
            if (cmdSwitch.Substring(0, 1) != "-")
            {
                cmdSwitch = $"-{cmdSwitch}";
            }

            // Skip(1) drops the first element that GetCommandLineArgs returns, the program's own
            // path.
            var args = Environment.GetCommandLineArgs().Skip(1);
            foreach (var arg in args)
            {
                // Matching is a case-insensitive prefix test and the first match wins, so -DN=Tool
                // matches "-dn".
                if (arg.StartsWith(cmdSwitch, true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    // Everything after the first = is the value: -c=A=B gives A=B. With no =,
                    // IndexOf returns -1, so the whole argument is returned.
                    paramValue = arg.Substring(arg.IndexOf("=", StringComparison.Ordinal) + 1);
                    break;
                }
            }

            return paramValue;
        }

        internal static bool HasCmdLineSwitch(string cmdSwitch)
        {
            var hasSwitch = false;

            if (cmdSwitch.Substring(0, 1) != "-")
            {
                cmdSwitch = $"-{cmdSwitch}";
            }

            var args = Environment.GetCommandLineArgs().Skip(1);

            foreach (var arg in args)
            {
                // This uses the same prefix test as ExtractCmdLineParam, so a switch given with a
                // value, such as -so=x, still counts as present.
                if (arg.StartsWith(cmdSwitch, true, System.Globalization.CultureInfo.CurrentCulture))
                {
                    hasSwitch = true;
                    break;
                }
            }

            return hasSwitch;
        }
    }
}
