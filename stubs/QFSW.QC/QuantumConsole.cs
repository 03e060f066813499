// Stands in for QFSW's QuantumConsole (the Quantum Console package is not available here): when active it runs [Command] static methods by name.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace QFSW.QC
{
    public class QuantumConsole : MonoBehaviour
    {
        private static readonly Dictionary<Assembly, List<(string name, MethodInfo method)>> commandsByAssembly = new Dictionary<Assembly, List<(string, MethodInfo)>>();

        public bool IsActive { get; private set; }

        /// <summary>
        /// In this stub shouldFocus is ignored and only the flag is set. Quantum Console's Activate
        /// also shows the console window and can focus its input field.
        /// </summary>
        public void Activate(bool shouldFocus = true)
        {
            IsActive = true;
        }

        public void Deactivate()
        {
            IsActive = false;
        }

        /// <summary>
        /// Runs one typed line, "name arg1 arg2 ...", with "double quotes" around an argument that has spaces.
        /// Arguments may be int, float, bool or string. A result other than void is logged and returned.
        /// </summary>
        public object InvokeCommand(string command)
        {
            if (!IsActive)
            {
                Debug.Log("Quantum Console is not active");
                return null;
            }
            List<string> tokens = tokenize(command ?? "");
            if (tokens.Count == 0)
            {
                return null;
            }
            string name = tokens[0];
            List<string> args = tokens.Skip(1).ToList();
            List<MethodInfo> named = allCommands().Where(c => c.name == name).Select(c => c.method).ToList();
            if (named.Count == 0)
            {
                Debug.Log("No command with the name " + name + " was found");
                return null;
            }
            foreach (MethodInfo method in named.Where(m => accepts(m, args.Count)))
            {
                if (tryConvert(method.GetParameters(), args, out object[] values))
                {
                    return run(method, values);
                }
            }
            string signatures = string.Join(" | ", named.Select(m => name + "(" + string.Join(", ", m.GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")"));
            Debug.Log("The arguments do not fit " + signatures);
            return null;
        }

        private static object run(MethodInfo method, object[] values)
        {
            try
            {
                object result = method.Invoke(null, values);
                if (method.ReturnType != typeof(void))
                {
                    // Results go to Unity's log in this stub, not to a console window as in
                    // Quantum Console.
                    Debug.Log(result == null ? "null" : result);
                }
                return result;
            }
            catch (TargetInvocationException e)
            {
                Exception inner = e.InnerException ?? e;
                Debug.Log(inner.GetType().Name + ": " + inner.Message);
                return null;
            }
        }

        private static IEnumerable<(string name, MethodInfo method)> allCommands()
        {
            Assembly own = typeof(CommandAttribute).Assembly;
            string ownName = own.GetName().Name;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!commandsByAssembly.TryGetValue(assembly, out var commands))
                {
                    bool canUse = assembly == own || assembly.GetReferencedAssemblies().Any(a => a.Name == ownName);
                    commands = canUse ? findCommands(assembly) : new List<(string, MethodInfo)>();
                    commandsByAssembly[assembly] = commands;
                }
                foreach (var command in commands)
                {
                    yield return command;
                }
            }
        }

        private static List<(string, MethodInfo)> findCommands(Assembly assembly)
        {
            var found = new List<(string, MethodInfo)>();
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types.Where(t => t != null).ToArray();
            }
            // Only static methods are collected in this stub. Quantum Console can also run
            // [Command] instance methods on MonoBehaviour objects in the scene.
            const BindingFlags flags = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            foreach (Type type in types)
            {
                foreach (MethodInfo method in type.GetMethods(flags))
                {
                    if (method.ContainsGenericParameters)
                    {
                        continue;
                    }
                    foreach (CommandAttribute attribute in method.GetCustomAttributes<CommandAttribute>())
                    {
                        found.Add((string.IsNullOrEmpty(attribute.Alias) ? method.Name : attribute.Alias, method));
                    }
                }
            }
            return found;
        }

        private static bool accepts(MethodInfo method, int count)
        {
            ParameterInfo[] parameters = method.GetParameters();
            return count <= parameters.Length && count >= parameters.Count(p => !p.IsOptional);
        }

        private static bool tryConvert(ParameterInfo[] parameters, List<string> args, out object[] values)
        {
            values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i >= args.Count)
                {
                    values[i] = parameters[i].DefaultValue;
                    continue;
                }
                if (!tryParse(args[i], parameters[i].ParameterType, out values[i]))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Only string, int, float and bool arguments convert here. Quantum Console's parser also
        /// handles other types, such as enums, vectors and collections.
        /// </summary>
        private static bool tryParse(string text, Type type, out object value)
        {
            value = null;
            if (type == typeof(string))
            {
                value = text;
                return true;
            }
            if (type == typeof(int) && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i))
            {
                value = i;
                return true;
            }
            if (type == typeof(float) && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
            {
                value = f;
                return true;
            }
            if (type == typeof(bool) && bool.TryParse(text, out bool b))
            {
                value = b;
                return true;
            }
            return false;
        }

        private static List<string> tokenize(string line)
        {
            var tokens = new List<string>();
            var current = new StringBuilder();
            bool quoted = false;
            bool inToken = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    inToken = true;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (inToken)
                    {
                        tokens.Add(current.ToString());
                        current.Clear();
                        inToken = false;
                    }
                }
                else
                {
                    current.Append(c);
                    inToken = true;
                }
            }
            if (inToken)
            {
                tokens.Add(current.ToString());
            }
            return tokens;
        }
    }
}
