// Stand-in for the disk-info plugin (i_disk): the size of the drive that holds a path, in MB.
using System.IO;

public class i_disk
{
	/// <summary>kind 0: total, 1: free, 2: used; in MB.</summary>
	public static int info(string path, int kind)
	{
		DriveInfo drive = new DriveInfo(Path.GetFullPath(path));
		long mb = 1024L * 1024L;
		long total = drive.TotalSize / mb, free = drive.AvailableFreeSpace / mb;
		long value = kind == 0 ? total : kind == 1 ? free : total - free;
		return (int)System.Math.Min(value, int.MaxValue);
	}
}
