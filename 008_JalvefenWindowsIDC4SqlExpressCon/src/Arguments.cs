/*
 * Turns the process arguments into a lookup keyed by CommandLine value. Each switch is recognised
 * only as the exact, case-sensitive text "-" plus the enum member name. Its value is the argument
 * that follows it, unless that argument is itself a switch. The constructor parses everything
 * once, and HasCmd and the indexer then only read the resulting dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Jalvefen.Windows.IDC4.SqlExpressConfigurator.Enums;

namespace Jalvefen.Windows.IDC4.SqlExpressConfigurator
{
    class Arguments
    {
        Dictionary<CommandLine, object> _params;

        /// <summary>
        /// Returns the stored value, which is always a string. An absent switch gives "", so
        /// callers must use HasCmd to tell "not passed" from "passed with no value".
        /// </summary>
        public object this[CommandLine cmd]
        {
            get
            {
                if(_params.ContainsKey(cmd))
                {
                    return _params[cmd];
                }
                else
                {
                    return "";
                }
            }
        }

        public Arguments(string[] args)
        {
            _params = new Dictionary<CommandLine, object>();
            _parseParams(args);
        }

        public bool HasCmd(CommandLine cmd)
        {
            return _params.ContainsKey(cmd);
        }

        /// <summary>
        /// Walks the enum rather than the arguments, so unknown arguments are ignored. Because
        /// IndexOf finds the first occurrence, a repeated switch takes its value only from its
        /// first appearance.
        /// </summary>
        private void _parseParams(string[] args)
        {
            List<string> list = new List<string>(args);
            string tmp = "";

            foreach (CommandLine cmd in Enum.GetValues(typeof(CommandLine)))
            {
                tmp = "-" + cmd;
                if (list.Contains(tmp))
                {
                    if (_params.ContainsKey(cmd))
                    {
                        continue;
                    }

                    // Example: {"-ExtractDbs", "D:\dbs", "-Debug"} stores ExtractDbs = "D:\dbs"
                    // and Debug = "". {"-ExtractDbs", "-Debug"} stores ExtractDbs = "", because
                    // "-Debug" is a known switch. A following "-other" that is not a switch would
                    // be taken as the value.
                    if (list.Count > (list.IndexOf(tmp) + 1) && !_isNextElementAnArgument(list[list.IndexOf(tmp) + 1]))
                    {
                        _params.Add(cmd, list[list.IndexOf(tmp) + 1]);
                    }
                    else
                    {
                        _params.Add(cmd, "");
                    }
                }
            }
        }

        private bool _isNextElementAnArgument(string element)
        {
            foreach (CommandLine cmd in Enum.GetValues(typeof(CommandLine)))
            {
                if (("-" + cmd) == element)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
