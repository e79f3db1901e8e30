/*
 * Reads a whole file into memory and returns its bytes as one Base64 string.
 */
using System;
using System.IO;

namespace Mensageiro.Shared.Functions
{
    public static class Encryption
    {
        public static string GetBase64(string path)
        {
            var bytes = File.ReadAllBytes(path);
            return Convert.ToBase64String(bytes);
        }
    }
}
