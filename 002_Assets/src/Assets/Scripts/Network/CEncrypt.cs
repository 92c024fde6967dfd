/*
 * Turns packet bodies into ciphertext and back according to the mode byte carried in each frame.
 * AES mode uses a static key and IV. XOR mode reuses the same key bytes. Any other mode returns a
 * copy. ASEInitKey must run before either AES or XOR is used, because both read aseKey.
 */
using System.Security.Cryptography;

// 패킷 본문 암호화: Constants.DATA_CRYPT_ASE 는 AES(CBC, PKCS7), DATA_CRYPT_XOR 는 키 XOR, DATA_CRYPT_NONE 은 그대로.
public static class CEncrypt
{
	static byte[] aseKey;
	static byte[] aseIV;

	public static void ASEInitKey()
	{
		// The same key bytes also drive XOR mode.
		aseKey = System.Text.Encoding.ASCII.GetBytes("PMOnline#Packet!");
		aseIV = System.Text.Encoding.ASCII.GetBytes("PMOnline#Vector!");
	}

	public static byte[] Encrypt(byte crypt, byte[] data)
	{
		switch (crypt)
		{
		case Constants.DATA_CRYPT_ASE:
			using (Aes aes = CreateAes())
				return aes.EncryptCbc(data, aseIV);
		case Constants.DATA_CRYPT_XOR:
			return XOR(data);
		default:
			// A copy is returned, so callers never share the input array.
			return (byte[])data.Clone();
		}
	}

	public static byte[] Decrypt(byte crypt, byte[] data)
	{
		switch (crypt)
		{
		case Constants.DATA_CRYPT_ASE:
			using (Aes aes = CreateAes())
				return aes.DecryptCbc(data, aseIV);
		case Constants.DATA_CRYPT_XOR:
			return XOR(data);
		default:
			return (byte[])data.Clone();
		}
	}

	static Aes CreateAes()
	{
		Aes aes = Aes.Create();
		aes.Key = aseKey;
		return aes;
	}

	static byte[] XOR(byte[] data)
	{
		byte[] result = new byte[data.Length];
		for (int i = 0; i < data.Length; i++)
			result[i] = (byte)(data[i] ^ aseKey[i % aseKey.Length]);
		return result;
	}
}
