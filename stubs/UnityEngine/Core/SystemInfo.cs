// Stand-in for the Unity engine (UnityEngine.SystemInfo): facts about the machine the player runs on.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string operatingSystem { get { return RuntimeInformation.OSDescription; } }
		public static string deviceModel { get { return RuntimeInformation.OSArchitecture + " " + Environment.MachineName; } }
		public static string deviceName { get { return Environment.MachineName; } }
		public static int processorCount { get { return Environment.ProcessorCount; } }
		public static int systemMemorySize { get { return (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024)); } }

		// a stable id for this installation, kept in the data folder
		public static string deviceUniqueIdentifier
		{
			get
			{
				string file = Path.Combine(Application.DataRoot, "device-id");
				try
				{
					if (File.Exists(file))
						return File.ReadAllText(file).Trim();
					Directory.CreateDirectory(Application.DataRoot);
					string id = Guid.NewGuid().ToString("N");
					File.WriteAllText(file, id);
					return id;
				}
				catch (IOException)
				{
					return "00000000000000000000000000000000";
				}
			}
		}
	}
}
