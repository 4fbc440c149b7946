// Stand-in for the device memory-info plugin (meminfo): reads this machine's memory figures.
using System.IO;
using System.Text.RegularExpressions;

public class meminfo
{
	public struct meminf
	{
		/// <summary>Total memory in kB.</summary>
		public int memtotal;
	}

	public static meminf minf;

	/// <summary>Fills minf from /proc/meminfo; false where the machine doesn't tell.</summary>
	public static bool getMemInfo()
	{
		try
		{
			Match m = Regex.Match(File.ReadAllText("/proc/meminfo"), @"MemTotal:\s+(\d+)\s*kB");
			if (!m.Success) return false;
			minf.memtotal = (int)System.Math.Min(long.Parse(m.Groups[1].Value), int.MaxValue);
			return true;
		}
		catch (IOException)
		{
			return false;
		}
	}
}
