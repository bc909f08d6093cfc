// Stand-in for the Java side of the Android build, which AndroidJavaClass calls: the device utilities
// read the machine's locale (LC_ALL, LC_MESSAGES or LANG, e.g. pt_BR.UTF-8), and the app-sales SDK
// logs its calls. There is no push service here, so the push token is null.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android
{
	public static class JavaSide
	{
		static readonly Dictionary<string, Type> classes = new Dictionary<string, Type>
		{
			{ "com.cynero.DeviceUtils", typeof(CyneroDeviceUtils) },
			{ "com.appgeneration.agcs2.unity.AGCS2Unity", typeof(AGCS2Unity) },
		};

		public static Type Find(string className) { return classes[className]; }

		public static object Call(Type javaClass, string methodName, object[] args)
		{
			return javaClass.GetMethod(methodName).Invoke(null, args);
		}
	}

	public static class CyneroDeviceUtils
	{
		static string[] Locale()
		{
			foreach (string variable in new[] { "LC_ALL", "LC_MESSAGES", "LANG" })
			{
				string value = Environment.GetEnvironmentVariable(variable);
				if (string.IsNullOrEmpty(value) || value == "C" || value.StartsWith("C.") || value == "POSIX")
					continue;
				string[] parts = value.Split('.', '@')[0].Split('_');
				return new[] { parts[0], parts.Length > 1 ? parts[1] : "" };
			}
			return new[] { "en", "US" };
		}

		public static string NativeGetLanguageCode() { return Locale()[0]; }

		public static string NativeGetCountryCode() { return Locale()[1]; }
	}

	public static class AGCS2Unity
	{
		public static void start(int appKey, string senderId) { UnityEngine.Debug.Log("[AppSales] start " + appKey + " " + senderId); }

		public static void hintSession() { UnityEngine.Debug.Log("[AppSales] hintSession"); }

		public static string getPushToken() { return null; }

		/// <summary>
		/// An id made on this machine the first time and kept in the app's data folder.
		/// </summary>
		public static string getOpenUDID()
		{
			string file = Path.Combine(UnityEngine.Application.persistentDataPath, "openudid.txt");
			if (!File.Exists(file))
			{
				Directory.CreateDirectory(UnityEngine.Application.persistentDataPath);
				File.WriteAllText(file, Guid.NewGuid().ToString("N"));
			}
			return File.ReadAllText(file);
		}
	}
}
