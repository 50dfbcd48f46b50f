// Stands in for the maker's framework PrilaVia.Utils: a command line of commands ("start") and arguments
// ("name:value"); all arguments are set before the commands run in their order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace PrilaVia.Utils
{
    public interface IParameter
    {
        string HelpText { get; }
    }

    public abstract class CommandLine
    {
        private class Parameter : IParameter
        {
            public string Name { get; set; }
            public string HelpText { get; set; }
            public Action Command { get; set; }
            public Action<string> Argument { get; set; }
        }

        protected Hashtable KnownParameters { get; } = new Hashtable(StringComparer.OrdinalIgnoreCase);

        protected void AddCommand(string name, Action command, string helpText)
            => KnownParameters[name] = new Parameter { Name = name, Command = command, HelpText = helpText };

        protected void AddArgument(string name, Action<string> argument, string helpText)
            => KnownParameters[name] = new Parameter { Name = name, Argument = argument, HelpText = helpText };

        public void ParseParameters(string[] args)
        {
            var commands = new List<Parameter>();
            foreach (var arg in args)
            {
                var colon = arg.IndexOf(':');
                var name = colon > 0 ? arg.Substring(0, colon) : arg;
                var parameter = KnownParameters[name] as Parameter;
                if (parameter == null || (parameter.Argument != null) != (colon > 0))
                    throw new ArgumentException("Unknown parameter: " + arg);
                if (parameter.Argument != null)
                    parameter.Argument(arg.Substring(colon + 1));
                else
                    commands.Add(parameter);
            }
            foreach (var command in commands)
                command.Command();
        }

        public virtual void ShowHelp()
        {
            foreach (var parameter in KnownParameters.Values.Cast<IParameter>())
                Console.WriteLine(parameter.HelpText);
        }
    }
}
