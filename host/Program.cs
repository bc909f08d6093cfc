using System;
using System.IO;

namespace GameHost
{
	/// <summary>
	/// Starts the game as a phone would and plays it from typed commands, one a line, until quit or the
	/// end of input. --touch builds the levels without the keyboard; --data DIR is the device's data folder.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			bool touchOnly = false;
			string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".puzzle-host");
			for (int i = 0; i < args.Length; i++)
			{
				if (args[i] == "--touch")
					touchOnly = true;
				else if (args[i] == "--data" && i + 1 < args.Length)
					data = args[++i];
			}
			var session = new Session(data, touchOnly);
			session.Do("wait 1");
			Console.Write(session.Screen());
			string line;
			while ((line = Console.In.ReadLine()) != null)
			{
				Console.WriteLine("> " + line);
				if (!session.Do(line))
					break;
				Console.Write(session.Screen());
			}
			UnityEngine.PlayerPrefs.Save();
			return 0;
		}
	}
}
