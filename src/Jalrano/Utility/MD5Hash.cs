/*
 * Hashes a string with MD5 into 32 lowercase hex characters.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Jalrano.Utility;

public class MD5Hash
{
    /// <summary>
    /// MD5计算.
    /// </summary>
    public static string GetMd5(string input)
    {
        // Encoding.Default is UTF-8 on .NET Core, so the input is hashed as UTF-8 bytes.
        byte[] bytes = Encoding.Default.GetBytes(input);

        using var provider = MD5.Create();

        return Convert.ToHexString(provider.ComputeHash(bytes)).ToLower();

    }
}
