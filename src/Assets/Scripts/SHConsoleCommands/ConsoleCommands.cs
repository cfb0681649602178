/*
 * Finds console commands by reflection and runs a typed line against them. The list is built on
 * first use from every public method in this assembly that carries SHConsoleCommand, sorted by
 * alias. Execute matches the first word to an alias exactly and checks the argument count. It then
 * converts each remaining word to its parameter's type and invokes the method on the instance held
 * by the class's named static member. Conversion failures and exceptions from the command come
 * back as an ExecutionResult message.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Assets.Scripts.SHConsoleCommands
{
    /// <summary>
    /// The debug console's commands: every method marked [SHConsoleCommand] in a class marked with
    /// the static member (Object) that holds the instance to call it on. A command line is the
    /// alias followed by its arguments, separated by spaces; a component argument is named by its
    /// game object.
    /// </summary>
    public class ConsoleCommands
    {
        /// <summary>
        /// Target is the static member name from the class attribute, or null when the class has
        /// none.
        /// </summary>
        private class Command
        {
            public string Alias;
            public MethodInfo Method;
            public string Target;
            public bool Autokill;
        }

        /// <summary>
        /// Each line passed to Execute lands here before it is parsed, failed ones included.
        /// </summary>
        public List<string> CommandBuffer = new List<string>();

        private List<Command> commands;

        private List<Command> Commands
        {
            get
            {
                if (commands == null)
                {
                    commands = FindCommands();
                }
                return commands;
            }
        }

        private static List<Command> FindCommands()
        {
            List<Command> found = new List<Command>();
            foreach (Type type in typeof(ConsoleCommands).Assembly.GetTypes())
            {
                SHConsoleCommand owner = type.GetCustomAttribute<SHConsoleCommand>();
                // Non-public methods are never listed; DeclaredOnly means an inherited command is
                // found only under the class that declares it.
                foreach (MethodInfo method in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    SHConsoleCommand marked = method.GetCustomAttribute<SHConsoleCommand>();
                    if (marked != null)
                    {
                        found.Add(new Command
                        {
                            Alias = marked.Alias ?? method.Name,
                            Method = method,
                            Target = owner != null ? owner.Object : null,
                            Autokill = marked.Autokill
                        });
                    }
                }
            }
            // OrderBy is stable, so duplicate aliases keep discovery order and Execute's Find
            // takes the first.
            return found.OrderBy(c => c.Alias, StringComparer.Ordinal).ToList();
        }

        /// <summary>
        /// The commands whose alias starts with the first word typed, each with its argument types.
        /// </summary>
        public List<string> AutoComplete(string input)
        {
            // An empty input matches every alias, since any string starts with the empty string.
            string typed = input.Split(' ')[0];
            return Commands.Where(c => c.Alias.StartsWith(typed, StringComparison.Ordinal)).Select(Describe).ToList();
        }

        public ExecutionResult Execute(string input)
        {
            CommandBuffer.Add(input);
            // Repeated spaces count as one, so no argument can contain a space.
            string[] words = input.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Command command = Commands.Find(c => c.Alias == words[0]);
            if (command == null)
            {
                return new ExecutionResult("unknown command: " + words[0]);
            }
            ParameterInfo[] parameters = command.Method.GetParameters();
            // For "teleport 1 2" against three float parameters this returns the usage line;
            // optional parameters still need a word.
            if (words.Length - 1 != parameters.Length)
            {
                return new ExecutionResult("usage: " + Describe(command));
            }
            try
            {
                object[] arguments = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                {
                    arguments[i] = Convert(words[i + 1], parameters[i].ParameterType);
                }
                object result = command.Method.Invoke(GetTarget(command), arguments);
                // Reached only when Invoke returned, so a command that throws leaves the console
                // open.
                if (command.Autokill && AppSHConsole.Instance != null)
                {
                    AppSHConsole.Instance.Kill();
                }
                return new ExecutionResult(result != null ? result.ToString() : string.Empty);
            }
            catch (Exception e)
            {
                // Invoke wraps the command's own exception in TargetInvocationException;
                // unwrapping shows its message.
                Exception cause = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                return new ExecutionResult(cause.Message);
            }
        }

        private static string Describe(Command command)
        {
            // A method taking a float and a bool reads "alias Single Boolean", using runtime type
            // names.
            return command.Alias + string.Concat(command.Method.GetParameters().Select(p => " " + p.ParameterType.Name));
        }

        private static object GetTarget(Command command)
        {
            if (command.Method.IsStatic || command.Target == null)
            {
                return null;
            }
            Type type = command.Method.DeclaringType;
            MemberInfo member = type.GetMember(command.Target, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).First();
            // A field is read directly, anything else as a static property.
            object target = member is FieldInfo ? ((FieldInfo)member).GetValue(null) : ((PropertyInfo)member).GetValue(null);
            if (target == null)
            {
                throw new InvalidOperationException(type.Name + "." + command.Target + " is not set");
            }
            return target;
        }

        private static object Convert(string word, Type type)
        {
            if (typeof(Component).IsAssignableFrom(type))
            {
                GameObject holder = GameObject.Find(word);
                if (holder == null)
                {
                    throw new ArgumentException("no object called " + word);
                }
                return holder.GetComponent(type);
            }
            // The invariant culture parses "1.5" as 1.5 whatever the system locale; a word that
            // will not convert throws and Execute reports it.
            return System.Convert.ChangeType(word, type, CultureInfo.InvariantCulture);
        }
    }
}
