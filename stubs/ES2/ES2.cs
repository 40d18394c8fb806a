// Stands in for Easy Save 2 (the ES2 class): saves and loads text in
// files. An identifier is "file path?encrypt=true&password=..."; with encrypt the file holds
// AES-256-CBC ciphertext with an HMAC-SHA256 tag, both keys derived from the password with
// PBKDF2-SHA256 and a random salt kept in the file, so a wrong password fails to load.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public static class ES2
{
    // File layout when encrypted: magic | salt (16) | iv (16) | ciphertext | HMAC over everything before it (32).
    static readonly byte[] Magic = { 0x00, (byte)'E', (byte)'S', (byte)'2', (byte)'E', 0x01 };
    const int SaltSize = 16, IvSize = 16, TagSize = 32, Iterations = 10000;

    /// <summary>Loads the text saved at the identifier. Throws when the file is missing, the password is wrong or the file was changed.</summary>
    public static T Load<T>(string identifier)
    {
        // Only T = string loads here; any other type throws NotSupportedException, unlike Easy
        // Save 2, which loads many types such as numbers, vectors and collections.
        if (typeof(T) != typeof(string))
            throw new NotSupportedException("ES2 stand-in: Load<T> supports only T = string, not " + typeof(T));
        Settings s = Parse(identifier);
        if (!File.Exists(s.Path))
            throw new FileNotFoundException("ES2: no file at " + s.Path, s.Path);
        byte[] bytes = File.ReadAllBytes(s.Path);
        string text = s.Encrypt ? Decrypt(bytes, s.Password) : ReadPlain(bytes, s.Path);
        return (T)(object)text;
    }

    /// <summary>Saves the text at the identifier, creating its folder if needed and replacing any old file.</summary>
    public static void Save(string data, string identifier)
    {
        // Only strings are saved here, while Easy Save 2 saves values of many types.
        Settings s = Parse(identifier);
        string dir = Path.GetDirectoryName(s.Path);
        if (!string.IsNullOrEmpty(dir))
            Directory.CreateDirectory(dir);
        byte[] plain = Encoding.UTF8.GetBytes(data ?? string.Empty);
        File.WriteAllBytes(s.Path, s.Encrypt ? Encrypt(plain, s.Password) : plain);
    }

    struct Settings { public string Path; public bool Encrypt; public string Password; }

    static Settings Parse(string identifier)
    {
        if (string.IsNullOrEmpty(identifier))
            throw new ArgumentException("ES2: empty identifier");
        Settings s = new Settings();
        int q = identifier.IndexOf('?');
        // A relative path is resolved against the process's working directory, unlike Easy Save 2,
        // which by default puts it under Application.persistentDataPath.
        s.Path = Path.GetFullPath(q < 0 ? identifier : identifier.Substring(0, q));
        if (q >= 0)
        {
            foreach (string part in identifier.Substring(q + 1).Split('&'))
            {
                if (part.Length == 0) continue;
                int eq = part.IndexOf('=');
                string key = eq < 0 ? part : part.Substring(0, eq);
                string value = eq < 0 ? string.Empty : part.Substring(eq + 1);
                switch (key.ToLowerInvariant())
                {
                    case "encrypt": s.Encrypt = value.Equals("true", StringComparison.OrdinalIgnoreCase); break;
                    case "password": s.Password = value; break;
                    // Any parameter other than encrypt and password throws here, unlike Easy Save
                    // 2, whose identifiers also accept others such as tag.
                    default: throw new NotSupportedException("ES2 stand-in: unsupported parameter '" + key + "'");
                }
            }
        }
        if (s.Encrypt && string.IsNullOrEmpty(s.Password))
            throw new ArgumentException("ES2: encrypt=true needs a password");
        return s;
    }

    static string ReadPlain(byte[] bytes, string path)
    {
        if (StartsWithMagic(bytes))
            throw new InvalidDataException("ES2: " + path + " is encrypted; load it with encrypt=true and its password");
        return new UTF8Encoding(false, true).GetString(bytes);
    }

    static bool StartsWithMagic(byte[] bytes)
    {
        if (bytes.Length < Magic.Length) return false;
        for (int i = 0; i < Magic.Length; i++)
            if (bytes[i] != Magic[i]) return false;
        return true;
    }

    static void DeriveKeys(string password, byte[] salt, out byte[] encKey, out byte[] macKey)
    {
        byte[] keys = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, Iterations, HashAlgorithmName.SHA256, 64);
        encKey = keys.AsSpan(0, 32).ToArray();
        macKey = keys.AsSpan(32, 32).ToArray();
    }

    static byte[] Encrypt(byte[] plain, string password)
    {
        byte[] salt = RandomNumberGenerator.GetBytes(SaltSize);
        DeriveKeys(password, salt, out byte[] encKey, out byte[] macKey);
        byte[] cipher;
        byte[] iv;
        using (Aes aes = Aes.Create())
        {
            aes.Key = encKey;
            aes.GenerateIV();
            iv = aes.IV;
            cipher = aes.EncryptCbc(plain, iv, PaddingMode.PKCS7);
        }
        using MemoryStream ms = new MemoryStream();
        ms.Write(Magic);
        ms.Write(salt);
        ms.Write(iv);
        ms.Write(cipher);
        byte[] tag = HMACSHA256.HashData(macKey, ms.ToArray());
        ms.Write(tag);
        return ms.ToArray();
    }

    static string Decrypt(byte[] bytes, string password)
    {
        int head = Magic.Length + SaltSize + IvSize;
        if (!StartsWithMagic(bytes) || bytes.Length < head + TagSize)
            throw new InvalidDataException("ES2: the file is not an encrypted ES2 file");
        byte[] salt = bytes.AsSpan(Magic.Length, SaltSize).ToArray();
        byte[] iv = bytes.AsSpan(Magic.Length + SaltSize, IvSize).ToArray();
        DeriveKeys(password, salt, out byte[] encKey, out byte[] macKey);
        byte[] expected = HMACSHA256.HashData(macKey, bytes.AsSpan(0, bytes.Length - TagSize));
        if (!CryptographicOperations.FixedTimeEquals(expected, bytes.AsSpan(bytes.Length - TagSize)))
            throw new CryptographicException("ES2: wrong password or damaged file");
        using Aes aes = Aes.Create();
        aes.Key = encKey;
        byte[] plain = aes.DecryptCbc(bytes.AsSpan(head, bytes.Length - head - TagSize), iv, PaddingMode.PKCS7);
        return new UTF8Encoding(false, true).GetString(plain);
    }
}
