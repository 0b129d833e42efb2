/*
 * Converts strings to and from a text-safe compressed form: UTF-8 bytes, then BZip2, then Base64.
 * Decompress undoes each step in reverse order.
 */
using ICSharpCode.SharpZipLib.BZip2;
using System.IO;
using System.Text;

public class ZIPStringHelper
{
    /// <summary>
    /// 压缩字符串
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string Compress(string input)
    {
        string result = string.Empty;
        byte[] inputByteArray = Encoding.UTF8.GetBytes(input);
        using (MemoryStream ms = new MemoryStream())
        {
            using (BZip2OutputStream bs = new BZip2OutputStream(ms))
            {
                bs.Write(inputByteArray, 0, inputByteArray.Length);
                // Closing the BZip2 stream before ToArray writes its final block. Reading the
                // buffer earlier would give truncated data.
                bs.Close();
            }
            result = System.Convert.ToBase64String(ms.ToArray());
        }
        return result;

    }
    /// <summary>
    /// 解压字符串
    /// </summary>
    /// <param name="input"></param>
    /// <returns></returns>
    public static string Decompress(string input)
    {
        string result = string.Empty;
        // Input that is not valid Base64 throws FormatException here.
        byte[] inputByteArray = System.Convert.FromBase64String(input);
        using (Stream inputStream = new MemoryStream(inputByteArray))
        {
            BZip2InputStream bzip2Stream = new BZip2InputStream(inputStream);
            using (StreamReader reader = new StreamReader(bzip2Stream, Encoding.UTF8))
            {
                result = reader.ReadToEnd();
            }

        }

        return result;
    }
}
