using System.IO.Compression;

/// <summary>Unpacks downloaded zip archives.</summary>
public static class Zip
{
	/// <summary>Extracts every entry of the zip file into the folder, replacing files already there.</summary>
	public static void ExtendZip(string zipFile, string folder)
	{
		ZipFile.ExtractToDirectory(zipFile, folder, true);
	}
}
