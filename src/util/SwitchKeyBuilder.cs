using System;
using System.Security.Cryptography;
using System.Text;

namespace SIW.util
{
    /// <summary>
    /// The switch key that LOGIN and SET carry: the lowercase hex MD5 of the ASCII serial number.
    /// </summary>
    public class SwitchKeyBuilder
    {
        public static string generate(string sn)
        {
            using (MD5 md5 = MD5.Create())
            {
                byte[] hash = md5.ComputeHash(Encoding.ASCII.GetBytes(sn));
                StringBuilder key = new StringBuilder();
                foreach (byte b in hash)
                {
                    key.Append(b.ToString("x2"));
                }
                return key.ToString();
            }
        }
    }
}
