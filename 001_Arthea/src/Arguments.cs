using System.Collections.Generic;

namespace Arthea
{
    /// <summary>
    /// Command line options: "--name value" or "-name value"; an option without a value (the next
    /// word starts with '-', or there is none) has the value "".
    /// </summary>
    public class Arguments
    {
        private readonly Dictionary<string, string> options = new Dictionary<string, string>();

        public Arguments(string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                if (!args[i].StartsWith("-"))
                    continue;
                string name = args[i].TrimStart('-');
                bool hasValue = i + 1 < args.Length && !args[i + 1].StartsWith("-");
                options[name] = hasValue ? args[++i] : "";
            }
        }

        /// <summary>
        /// The value of an option, or null when it is absent.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return options.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
