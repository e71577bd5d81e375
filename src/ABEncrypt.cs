/*
 * Encrypts and decrypts byte arrays and strings with Rijndael, deriving both key and IV from a
 * password through PBKDF2 with a fixed salt, so one password always yields the same key and IV.
 * Encrypt and Decrypt run identical key setup, which is what lets one undo the other. The string
 * variants add UTF-16 encoding and Base64 around them. Exceptions inside the transforms are logged
 * as warnings and returned as null.
 */
using UnityEngine;
using System.Text;
using System;
using System.Security.Cryptography;

// abファイルの暗号化クラス
public class ABEncrypt
{
	public const string CONTENTS_PASSWORD = "CONTENTS_PASSWORD_PLACEHOLDER";
	private const string SALT_STRING = "SALT_PLACEHOLDER";

	/// <summary>
	/// The key is read from the derived stream before the IV, so this call order, the salt and the
	/// sizes are all part of the format; with RijndaelManaged's default 256-bit key and 128-bit
	/// block, that is 32 bytes of key and then 16 bytes of IV.
	/// </summary>
	static void generateKeyFromPassword(
		string password,
		int keySize,
		out byte[] key,
		int blockSize,
		out byte[] iv)
	{
		byte[] salt = Encoding.UTF8.GetBytes (SALT_STRING);
		Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes (password, salt);
		// ここの値を変更すると暗号化したファイルがDecryptできなくなるのでダメ
		deriveBytes.IterationCount = 1000;
		key = deriveBytes.GetBytes (keySize / 8);
		iv = deriveBytes.GetBytes (blockSize / 8);
	}

	static public byte[] Encrypt( byte[] src_bytes, string password = CONTENTS_PASSWORD )
	{
		// Null input returns null before any cipher object is created.
		if ( src_bytes == null ) {
			return null;
		}
		RijndaelManaged rijndael = new RijndaelManaged();
		byte[] key;
		byte[] iv;
		
		// 生成したパスワードでkeyとIVをセットアップ
		generateKeyFromPassword ( password, rijndael.KeySize, out key, rijndael.BlockSize, out iv );
		rijndael.Key = key;
		rijndael.IV = iv;

		// 暗号化
		var encryptor = rijndael.CreateEncryptor();
		byte[] enc_bytes = null;
		try {
			// The whole array is processed in one call, which also adds padding, so output is
			// rounded up to whole 16-byte blocks: for example, 20 bytes become 32.
			enc_bytes = encryptor.TransformFinalBlock( src_bytes, 0, src_bytes.Length );
		}
		catch( System.Exception ex ) {
			Debug.LogWarning ("ABEncrypt/Encrypt/Exception=[" + ex.ToString() + "]" );
		}
		encryptor.Dispose();
		
		if ( enc_bytes == null ) {
			return null;
		}
		return enc_bytes;
	}
	
	public static string EncryptString( string src_str, string password = CONTENTS_PASSWORD )
	{
		byte[] src_bytes = null;
		try {
			// Encoding.Unicode is UTF-16 little-endian, and DecryptString must decode with the
			// same encoding.
			src_bytes = Encoding.Unicode.GetBytes( src_str );
		}
		catch( System.Exception ex ) {
			Debug.LogWarning ("ABEncrypt/EncryptString/Exception=[" + ex.ToString() + "]" );
			return null;
		}
		byte[] enc_bytes = Encrypt( src_bytes, password );
		return System.Convert.ToBase64String( enc_bytes );
	}
	
	static public byte[] Decrypt( byte[] src_bytes, string password = CONTENTS_PASSWORD )
	{
		if ( src_bytes == null ) {
			return null;
		}
		RijndaelManaged rijndael = new RijndaelManaged();
		byte[] key;
		byte[] iv;
		
		// 生成したパスワードでkeyとIVをセットアップ
		generateKeyFromPassword ( password, rijndael.KeySize, out key, rijndael.BlockSize, out iv );
		rijndael.Key = key;
		rijndael.IV = iv;

		// 復号化
		var decryptor = rijndael.CreateDecryptor();
		byte[] dec_bytes = null;
		try {
			// Input that is not a whole number of blocks, or that was encrypted with another
			// password, typically fails here with a CryptographicException, which is logged and
			// turned into null.
			dec_bytes = decryptor.TransformFinalBlock( src_bytes, 0, src_bytes.Length );
		}
		catch( System.Exception ex ) {
			Debug.LogWarning ("ABEncrypt/DecryptString/Exception=[" + ex.ToString() + "]" );
		}
		decryptor.Dispose();

		if ( dec_bytes == null ) {
			return null;
		}
		return dec_bytes;
	}

	public static string DecryptString( string src_str, string password = CONTENTS_PASSWORD )
	{
		byte[] src_bytes = null;
		try {
			// Invalid Base64 is logged and returns null without attempting decryption.
			src_bytes = System.Convert.FromBase64String( src_str );
		}
		catch( System.Exception ex ) {
			Debug.LogWarning ("ABEncrypt/DecryptString/Exception=[" + ex.ToString() + "]" );
			return null;
		}
		byte[] dec_bytes = Decrypt( src_bytes, password );
		if ( dec_bytes == null ) {
			return null;
		}
		return Encoding.Unicode.GetString( dec_bytes );
	}
}
