// Stands in for the ZipUtil native zip plug-in (the outside ZipUtil.cs of the Unity project):
// Zip and Unzip handed on to System.IO.Compression.
using System.IO;
using System.IO.Compression;

public class ZipUtil
{
	/// <summary>
	/// Writes a new zip at zipFileName (replacing any there) holding each file at its root, under
	/// its own file name.
	/// </summary>
	public static void Zip(string zipFileName, params string[] files)
	{
		using (ZipArchive archive = new ZipArchive(File.Create(zipFileName), ZipArchiveMode.Create))
		{
			foreach (string file in files)
			{
				archive.CreateEntryFromFile(file, Path.GetFileName(file));
			}
		}
	}

	/// <summary>
	/// Extracts every entry of the zip into location, keeping the entries' folders and replacing
	/// files that are already there.
	/// </summary>
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
