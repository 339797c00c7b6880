using System.Security.Cryptography;
using System.Text;

namespace protectWeb
{
	/// <summary>Tamper check for posted values: the value stays readable and gains a keyed hash.</summary>
	public static class PWEncryption
	{
		public const string KEY = "protectWeb";

		/// <summary>Returns value + "|" + the first 8 bytes of HMAC-SHA256(KEY, value) as hex.</summary>
		public static string CalcEncrypt(string value)
		{
			value = value ?? "";
			using (HMACSHA256 h = new HMACSHA256(Encoding.UTF8.GetBytes(KEY)))
			{
				byte[] mac = h.ComputeHash(Encoding.UTF8.GetBytes(value));
				StringBuilder sb = new StringBuilder(value).Append('|');
				for (int i = 0; i < 8; i++) sb.Append(mac[i].ToString("x2"));
				return sb.ToString();
			}
		}
	}
}
