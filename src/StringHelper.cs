/*
 * String utilities: an MD5 digest of the UTF-8 bytes as lowercase hex, Base64 encoding and
 * decoding over UTF-8, and replacing each colon with a CRLF line break.
 */
using UnityEngine;
using System.Security.Cryptography;
using System.Text;
using System;

public class StringHelper : ScriptableObject
{

	public StringHelper()
	{
	}

	/// <summary>
	/// 文字列をMD5でハッシュ化する
	/// </summary>
	public static string MD5( string strToEncrypt ) {
		UTF8Encoding ue = new System.Text.UTF8Encoding();
		byte[] bytes = ue.GetBytes(strToEncrypt);
		
		// MD5CryptoServiceProviderオブジェクトを作成
		MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
		
		// ハッシュ値を計算する
		byte[] outputBytes = md5.ComputeHash(bytes);
		md5.Dispose();
		
		// 16進数で表示
		string outString = String.Empty;
		for (int i = 0; i < outputBytes.Length; i++)
		{
			// Base-16 ToString gives lowercase digits without leading zeros, so each byte is
			// padded to two characters, turning 0x0a into "0a". The 16 bytes therefore give 32
			// characters, and the final PadLeft leaves the string as it is.
			outString += System.Convert.ToString(outputBytes[i], 16).PadLeft(2, '0');
		}
		
		return outString.PadLeft(32, '0');
	}

	public static string ToBase64( string str ) {
		byte[] bytesToEncode = System.Text.Encoding.UTF8.GetBytes(str);
		return System.Convert.ToBase64String(bytesToEncode);
	}

	public static string FromBase64( string str ) {
		// Convert.FromBase64String throws FormatException on input that is not valid Base64.
		byte[] decodedBytes = System.Convert.FromBase64String(str);
		return System.Text.Encoding.UTF8.GetString(decodedBytes);
	}

	public static string RepString( string str ) {
		return str.Replace(":","\r\n");
	}
}
