/*
 * Reads and writes whole files at persistentDataPath/pass/filename.extension, as raw bytes, UTF-16
 * text or PNG textures. The string and texture overloads convert their data and then call the byte
 * overloads. Those overloads get a stream from CretateFile, which builds the path through
 * SetDirectory (creating the folder) and returns null if opening fails. An optional Encryption
 * delegate transforms the bytes after opening and before writing, or after reading. Failures
 * caught here come back as false, with a null out value.
 */
using System;
using System.IO;
using System.Text;
// C++みたいにファイルにアクセスできるぜ！

public static class FileExternal
{
	/// <summary>
	/// The array is passed by ref, so a delegate may swap in a whole new array of another length,
	/// not just change bytes in place.
	/// </summary>
	public delegate void Encryption(ref byte[] str);
	
	public static bool WriteFile(byte[] bytes, string pass, string filename, string extension, Encryption enc)
	{
		if (bytes == null)
		{
			return false;
		}
		
		FileStream fs = CretateFile (true, pass, filename,extension);
		if (fs == null)
		{
			return false;
		}
		
		// Changes the delegate makes to the elements also alter the caller's array, because only
		// the reference variable is local here.
		if (enc != null)
		{
			enc.Invoke (ref bytes);
		}
		
		BinaryWriter bw = new BinaryWriter (fs);
		try
		{
			bw.Write(bytes);
		}
		catch (Exception)
		{
			return false;
		}
		
		bw.Close ();
		return true;
	}

	public static bool WriteFile(string str, string pass, string filename, string extension, Encryption enc)
	{
		// Encoding.Unicode is UTF-16 little-endian with two bytes per char and no BOM from
		// GetBytes, so "ab" is stored as 4 bytes. ReadFile(out string) decodes it the same way.
		return WriteFile(Encoding.Unicode.GetBytes(str),pass,filename,extension,enc);
	}

	public static bool WriteFile(UnityEngine.Texture2D tex, string pass, string filename,string extension, Encryption enc)
	{
		if (tex == null)
		{
			return false;
		}
		return WriteFile (tex.EncodeToPNG (), pass,filename,extension,enc);
	}
	
	public static bool ReadFile(out byte[] bytes, string pass, string filename,string extension, Encryption dec)
	{
		FileStream fs = CretateFile (false, pass,filename,extension);
		
		if (fs == null)
		{
			bytes = null;
			return false;
		}
		try
		{
			fs.Seek(0, SeekOrigin.Begin);
		}
		catch (Exception)
		{
			bytes = null;
			return false;
		}
		
		// ReadBytes returns its own array, which replaces this one.
		bytes = new byte[(int)fs.Length];
		
		BinaryReader br = new BinaryReader(fs);
		try
		{
			bytes = br.ReadBytes((int)br.BaseStream.Length);
		}
		catch (Exception) 
		{
			bytes = null;
			return false;
		}
		
		if (dec != null)
		{
			dec.Invoke(ref bytes);
		}
		
		br.Close ();
		return true;
	}
	
	public static bool ReadFile(out string str, string pass, string filename, string extension, Encryption dec)
	{
		byte[] bytes = null;
		
		if (!ReadFile (out bytes, pass,filename,extension,dec))
		{
			str = null;
			return false;
		}
		
		try
		{
			str = Encoding.Unicode.GetString(bytes);
		}
		catch (Exception)
		{
			str = null;
			return false;
		}
		
		return true;
	}

	public static bool ReadFile(out UnityEngine.Texture2D tex, string pass, string filename,string extension, Encryption dec)
	{
		byte[] bytes = null;
		
		if (!ReadFile (out bytes, pass, filename, extension, dec))
		{
			tex = null;
			return false;
		}

		// LoadImage resizes the 0x0 texture to the decoded image's size. It returns false when the
		// bytes are not an image format it can decode.
		tex = new UnityEngine.Texture2D(0,0);
		if (!tex.LoadImage (bytes))
		{
			tex = null;
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// With pass "save", filename "data" and extension "bin", the result is persistentDataPath +
	/// "/save/data.bin". CreateDirectory does nothing when the folder already exists.
	/// </summary>
	private static string SetDirectory(string pass, string filename,string extension)
	{
		StringBuilder sb = new StringBuilder();
		sb.Append(UnityEngine.Application.persistentDataPath);
		
		sb.Append("/");
		sb.Append(pass);
		Directory.CreateDirectory(sb.ToString());
		
		sb.Append("/");
		sb.Append(filename);
		sb.Append(".");
		sb.Append(extension);
		
		return sb.ToString();
	}
	
	private static FileStream CretateFile(bool isWrite, string pass, string filename,string extension)
	{
		string dir = SetDirectory (pass, filename,extension);
		FileStream fs;
		
		if (isWrite)
		{
			try
			{
				// FileMode.Create truncates an existing file or makes a new one. The read branch
				// uses FileMode.Open, which fails on a missing file and so yields null.
				fs = new FileStream(dir,FileMode.Create,FileAccess.Write);
			}
			catch (Exception)
			{
				return null;
			}
		}
		else
		{
			try
			{
				fs = new FileStream(dir,FileMode.Open);
			}
			catch (Exception)
			{
				return null;
			}
		}
		
		return fs;
	}
}
