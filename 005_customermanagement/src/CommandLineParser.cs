using System;
using System.Collections.Generic;
using System.Text;

namespace customermanagement
{
    /// <summary>
    /// Reads switches of the form "-key:value" and bare flags "-key". The value starts after the
    /// first colon, so Windows paths such as "-f:C:\dir\a.xml" keep their own colons. Keys are
    /// matched without regard to case; a bare flag has an empty value.
    /// </summary>
    public sealed class CommandLineParser
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public CommandLineParser(string[] args)
        {
            if (args == null)
                return;

            foreach (string arg in args)
            {
                if (string.IsNullOrEmpty(arg) || (arg[0] != '-' && arg[0] != '/'))
                    continue;

                string item = arg.TrimStart('-', '/');
                int colon = item.IndexOf(':');
                string key = colon < 0 ? item : item.Substring(0, colon);
                if (key.Length == 0)
                    continue;

                // A repeated switch keeps its last value.
                parameters[key] = colon < 0 ? string.Empty : item.Substring(colon + 1);
            }
        }

        /// <summary>
        /// The value of the switch, or null when the command line does not hold it.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                return parameters.TryGetValue(key, out value) ? value : null;
            }
        }

        public bool ContainsKey(string key)
        {
            return parameters.ContainsKey(key);
        }

        /// <summary>
        /// Splits a command line at white space. Double quotes group text with spaces into one
        /// argument and are removed.
        /// </summary>
        public static string[] SplitArgs(string commandLine)
        {
            var args = new List<string>();
            if (string.IsNullOrEmpty(commandLine))
                return args.ToArray();

            var current = new StringBuilder();
            bool quoted = false, pending = false;
            foreach (char c in commandLine)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    pending = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (pending)
                        args.Add(current.ToString());
                    current.Length = 0;
                    pending = false;
                }
                else
                {
                    current.Append(c);
                    pending = true;
                }
            }

            if (pending)
                args.Add(current.ToString());

            return args.ToArray();
        }
    }
}
