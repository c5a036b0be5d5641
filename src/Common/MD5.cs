/*
 * Hashes the UTF-8 bytes of the text with MD5 and returns 32 uppercase hex characters; a null
 * argument throws ArgumentNullException.
 */
using System;
using System.Text;
namespace NetDiskPRJ.Common
{
    /// <summary>
    /// MD5加密
    /// </summary>
    public class MD5
    {
        /// <summary>
        /// 返回字符串UTF-8字节的MD5值(十六进制)
        /// </summary>
        public static string MD5Encrypt(string strText)
        {
            return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(strText)));
        }
    }
}
