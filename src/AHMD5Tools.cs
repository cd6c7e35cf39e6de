using System.Security.Cryptography;
using System.Text;

public static class AHMD5Tools
{
	// MD5 of the bytes as 32 lowercase hex digits, the form the stage list gives.
	public static string GetMD5(byte[] datas)
	{
		byte[] hash = MD5.HashData(datas);
		StringBuilder sb = new StringBuilder(hash.Length * 2);
		for (int i = 0; i < hash.Length; i++)
			sb.Append(hash[i].ToString("x2"));
		return sb.ToString();
	}
}
