/*
 * Builds an HMAC-SHA256 signature for a query string. CreateHashCode strips '?', percent-encodes
 * the rest and restores '-', '_' and '.'. It then signs that text with a key made from
 * mHashHmacEncodeKey plus an optional guid, also percent-encoded, and returns the hex digest.
 */
using System;
using System.Text;
using System.Security.Cryptography;

public class COAuth
{
	/// <summary>
	/// Public and static, so it can be replaced at runtime. CreateHashCode appends the guid to it
	/// to form the signing key.
	/// </summary>
	public static string mHashHmacEncodeKey = "YOUR_HMAC_KEY";

	/// <summary>
	/// signWithHMAC256 テキストをhmac256暗号化する処理
	/// </summary>
	/// <returns>The with hma c256.</returns>
	/// <param name="dataToSign">Data to sign.</param>
	/// <param name="keyBody">Key body.</param>
	static string signWithHMAC256( byte[] dataToSign, byte[] keyBody )
	{		
		HMACSHA256 hmacSHA256 = new HMACSHA256(keyBody);
		byte[] hash = hmacSHA256.ComputeHash(dataToSign);
		
		string result = string.Empty;
		foreach ( byte b in hash )
		{ 
			// "x2"は持って帰ってきた2進数のbyteの値を16進数(つまりhexaは16)に直して
			// 表示してるんだと思います。
			result += string.Format("{0,0:x2}", b);
		}
		
		// SHA-256 yields 32 bytes, so the result is 64 lowercase hex characters.
		return result;
	}

	// http://ja.wikipedia.org/wiki/Percent-encoding#JavaScript
	static string urlEncode(string str, Encoding enc )
	{
		// Only ASCII digits and letters pass through unchanged. A space becomes '+', and every
		// other byte, including each byte of a multi-byte UTF-8 character, becomes %XX in
		// uppercase; for example "a b-" gives "a+b%2D".
		StringBuilder sb = new StringBuilder();
		foreach (byte b in enc.GetBytes(str))
			if (b == 32) /* Space -> '+' */
				sb.Append('+');
			else if((0x30 <= b && b <= 0x39)/*[0-9]*/
			|| (0x41 <= b && b <= 0x5a) /*[A-Z]*/
			|| (0x61 <= b && b <= 0x7a)/*[a-z]*/)
				sb.Append((char)b);
			else
				/* 0123456789ABCDEF */
				sb.Append("%" + b.ToString("X2"));
		return sb.ToString();
	}

	/// <summary>
	/// CreateHashCode リレサバ上で認証させるハッシュコードを作成する
	/// </summary>
	/// <returns>The hash code.</returns>
	/// <param name="str">Injection key str.</param>
	public static string CreateHashCode( string str,string guid = null)
	{
		// クエリパラメータのような並び順にしないと署名認証が通らないのでクエリを入力し直しています
		string pathWork = urlEncode (str.Replace ("?", ""), Encoding.UTF8);
		// These undo the encoding of '-', '_' and '.' so that they stay literal in the signed
		// text; for example "k=a-b" ends as "k%3Da-b".
		pathWork = pathWork.Replace ("%2D", "-");
		pathWork = pathWork.Replace ("%5F", "_");
		pathWork = pathWork.Replace ("%2E", ".");


		// リレーキーのhashHmacEncodeKey
		string tmp = mHashHmacEncodeKey;
		if(!string.IsNullOrEmpty(guid))
		{
			tmp += guid;
		}
		// The key is percent-encoded like the path but does not get the '-', '_', '.' restoration.
		string simpleKey = urlEncode(tmp, Encoding.UTF8);
		
		byte[] body = Encoding.UTF8.GetBytes(pathWork);
		byte[] secretBody = Encoding.UTF8.GetBytes(simpleKey);
		
		string signedPath = signWithHMAC256(body, secretBody);

		// The hex digest contains only 0-9 and a-f, all of which urlEncode passes through, so this
		// call returns it unchanged.
		signedPath = urlEncode (signedPath, Encoding.UTF8);
		return signedPath;

	}


}
