/*
 * Turns UTF-8 text into Base64 after XOR-ing its bytes with a repeating key, and reverses the
 * process. Encode and Decode use a random key made for each process, while Encrypt and Decrypt
 * take the key from the caller.
 */
using System;
using System.Text;

public class B64X {

    /// <summary>
    /// A new Guid (16 bytes) is made on each run, so text from Encode can only be read back by
    /// Decode within the same process.
    /// </summary>
    public static byte[] Key = Guid.NewGuid().ToByteArray();

    public static string Encode(string value) { return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Key)); }

    public static string Decode(string value) { return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Key)); }

    public static string Encrypt(string value, string key) { return Convert.ToBase64String(Encode(Encoding.UTF8.GetBytes(value), Encoding.UTF8.GetBytes(key))); }

    public static string Decrypt(string value, string key) { return Encoding.UTF8.GetString(Encode(Convert.FromBase64String(value), Encoding.UTF8.GetBytes(key))); }

    static byte[] Encode(byte[] bytes, byte[] key)
    {
        // XOR is its own inverse, so this one routine both encodes and decodes. The key index
        // wraps, so with a 16-byte key the 17th byte uses key[0] again. The array is changed in
        // place and then returned.
        int a = 0; for (int i = 0; i < bytes.Length; i++) { bytes[i] ^= key[a]; if (++a == key.Length) a = 0; } return bytes;
    }
}
