/*
 * Encrypts and decrypts byte arrays and strings with the platform's Rijndael cipher, using a key
 * and IV derived from a password. Encrypt and Decrypt each build a fresh cipher and derive its key
 * and IV through generateKeyFromPassword, so the same password always reproduces the same key and
 * IV. EncryptString and DecryptString wrap them with UTF-16 text encoding and Base64. Failures are
 * logged as warnings and reported by returning null rather than by throwing.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class CEncrypt {
    public const string CONTENTS_PASSWORD = "CONTENTS_PASSWORD_PLACEHOLDER";

    private const string SALT_STRING = "暗号化用salt(8バイト以上)";
    
    //暗号化・復号共通であるべき
    static void generateKeyFromPassword(string password,int keySize,out byte[] key,int blockSize,out byte[] iv){
        // The salt is a fixed constant, so derivation is deterministic and both directions arrive
        // at identical bytes.
        byte[] saltBytes = System.Text.Encoding.UTF8.GetBytes (SALT_STRING);
        
        Rfc2898DeriveBytes deriveBytes = new Rfc2898DeriveBytes(password, saltBytes);
        // Encrypt and Decrypt must agree on this count. GetBytes continues one derived stream, so
        // the key is taken first and the IV follows it; with RijndaelManaged defaults that is 32
        // key bytes and then 16 IV bytes.
        deriveBytes.IterationCount = 1000;
        //キーを確率
        key = deriveBytes.GetBytes (keySize / 8);
        //IVを生成する
        iv = deriveBytes.GetBytes (blockSize / 8);
    }

    /// <summary>
    /// A null input returns null. The whole array is encrypted in one TransformFinalBlock call
    /// under the cipher's default CBC mode and PKCS7 padding, so 10 input bytes give 16 output
    /// bytes and 16 give 32.
    /// </summary>
    public static byte[] Encrypt(byte[] src_bytes,string password=CEncrypt.CONTENTS_PASSWORD){
		//null check
		if ( src_bytes == null ) {
			return null;
		}
        RijndaelManaged rijndael = new RijndaelManaged();
        
        //キーを作る
        byte[] key,iv;
        // KeySize and BlockSize are read from the new instance's defaults before any key is set.
        generateKeyFromPassword (password,rijndael.KeySize,out key,rijndael.BlockSize,out iv);
        rijndael.Key = key;
        rijndael.IV = iv;
        //暗号化
        ICryptoTransform encryptor = rijndael.CreateEncryptor ();
        byte[] enc_bytes = null;
        try{
            enc_bytes = encryptor.TransformFinalBlock (src_bytes, 0, src_bytes.Length);
        }catch(System.Exception e){
            // On failure enc_bytes stays null, and the null check below returns it.
            Debug.LogWarning ("CEncrypt/Encrypt/Exception=["+e.ToString ()+"]");
        }
        encryptor.Dispose ();
        //nullだったら処理終了
        if(enc_bytes == null) {
            return null;
        }
        
        return enc_bytes;
    }
    /// <summary>
    /// Text is encoded as UTF-16 little-endian and the ciphertext is returned as Base64. A null
    /// src_str makes GetBytes throw, which is caught and turned into null.
    /// </summary>
    public static string EncryptString(string src_str,string password=CEncrypt.CONTENTS_PASSWORD){
		//UTF-16に変換
		byte[] src_bytes = null;
		try{
			src_bytes = System.Text.Encoding.Unicode.GetBytes (src_str); 
		}catch(System.Exception e){
			Debug.LogWarning ("CEncrypt/EncryptString/Exception=["+e.ToString ()+"]");
			return null;
		}

        return Convert.ToBase64String(Encrypt(src_bytes, password));
    }

    /// <summary>
    /// Decryption only succeeds with the same password used to encrypt. A padding error or other
    /// transform failure is logged and yields null.
    /// </summary>
    public static byte[] Decrypt(byte[] src_bytes,string password=CEncrypt.CONTENTS_PASSWORD){
		if ( src_bytes == null ) {
			return null;
		}
		
        RijndaelManaged rijndael = new RijndaelManaged();
        
        //キーを作る
        byte[] key,iv;
        generateKeyFromPassword (password,rijndael.KeySize,out key,rijndael.BlockSize,out iv);
        rijndael.Key = key;
        rijndael.IV = iv;
        ICryptoTransform decryptor = rijndael.CreateDecryptor();
        byte[] dec_bytes = null;
        try{
            dec_bytes = decryptor.TransformFinalBlock(src_bytes, 0, src_bytes.Length);

        }catch(System.Exception e){
			Debug.LogWarning ("CEncrypt/DecryptString/Exception=["+e.ToString ()+"] Line:141");
		}
        decryptor.Dispose ();
        //nullだったら処理終了
        if(dec_bytes == null) {
            return null;
        }
        //復号化
        return dec_bytes;
    }

    /// <summary>
    /// Reverses EncryptString. Invalid Base64 or failed decryption returns null; otherwise the
    /// plaintext bytes are read back as UTF-16.
    /// </summary>
    public static string DecryptString(string src_str,string password=CEncrypt.CONTENTS_PASSWORD){
        byte[] src_bytes = null;
        try{
            src_bytes=Convert.FromBase64String (src_str);
        }catch(System.Exception e){
			Debug.LogWarning ("CEncrypt/DecryptString/Exception=["+e.ToString ()+"] Line:163");
			return null;
        }

		byte[] decrypt_bytes = Decrypt(src_bytes, password);
		if (decrypt_bytes == null) {
			return null;
		}else {
			return System.Text.Encoding.Unicode.GetString (decrypt_bytes);
		}
    }
}
