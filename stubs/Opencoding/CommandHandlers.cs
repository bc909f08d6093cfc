// Stand-in for Opencoding's debug console (CommandHandlerSystem): objects register their [CommandHandler]
// methods and properties; Execute runs a typed console line "Name args" against them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace Opencoding.CommandHandlerSystem
{
	[AttributeUsage(AttributeTargets.Method | AttributeTargets.Property)]
	public class CommandHandlerAttribute : Attribute
	{
	}

	public static class CommandHandlers
	{
		static readonly List<object> handlers = new List<object>();

		public static void RegisterCommandHandlers(object obj)
		{
			if (!handlers.Contains(obj))
				handlers.Add(obj);
		}

		public static void UnregisterCommandHandlers(object obj) { handlers.Remove(obj); }

		/// <summary>
		/// Calls the named method with its arguments converted; for a property, shows its value or,
		/// with an argument, sets it. A missing or unreadable argument is answered instead. Returns
		/// what the console prints.
		/// </summary>
		public static string Execute(string line)
		{
			string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			string output = "Unknown command: " + line;
			if (words.Length > 0)
				foreach (object handler in handlers.ToArray())
				{
					const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
					MethodInfo method = handler.GetType().GetMethod(words[0], flags);
					PropertyInfo property = handler.GetType().GetProperty(words[0], flags);
					if (method != null && method.IsDefined(typeof(CommandHandlerAttribute), true))
					{
						ParameterInfo[] parameters = method.GetParameters();
						var args = new object[parameters.Length];
						output = null;
						for (int i = 0; i < args.Length && output == null; i++)
							output = Argument(words, i + 1, parameters[i].Name, parameters[i].ParameterType, out args[i]);
						if (output == null)
						{
							method.Invoke(handler, args);
							output = words[0] + " done";
						}
						break;
					}
					if (property != null && property.IsDefined(typeof(CommandHandlerAttribute), true))
					{
						if (words.Length > 1)
						{
							object value;
							output = Argument(words, 1, "value", property.PropertyType, out value);
							if (output != null)
								break;
							property.SetValue(handler, value);
						}
						output = words[0] + " = " + property.GetValue(handler);
						break;
					}
				}
			UnityEngine.Debug.Log("[console] " + output);
			return output;
		}

		/// <summary>
		/// Converts the word at index to type: null when it did, else what the console answers.
		/// </summary>
		static string Argument(string[] words, int index, string name, Type type, out object value)
		{
			value = null;
			if (index >= words.Length)
				return words[0] + ": " + name + " is missing";
			try
			{
				value = Convert.ChangeType(words[index], type, CultureInfo.InvariantCulture);
				return null;
			}
			catch (Exception e) when (e is FormatException || e is OverflowException)
			{
				return words[0] + ": " + name + " takes " + type.Name + ", not " + words[index];
			}
		}

		static void ResetStandIn() { handlers.Clear(); }
	}
}
