using System.Text;

/// <summary>
/// Content handed over by the native library. Nothing here is encrypted: the content is passed on
/// as it is.
/// </summary>
public class ExternalLib
{
    public static int DecryptContent(string content, int content_len, StringBuilder resp, int resp_len, StringBuilder signature, int signature_len, bool with_signature)
    {
        resp.Length = 0;
        signature.Length = 0;
        if (content == null)
        {
            return -1;
        }
        int len = content_len < content.Length ? content_len : content.Length;
        if (len > resp_len)
        {
            return -1;
        }
        resp.Append(content, 0, len);
        return 0;
    }

    public static string DecryptString(string content)
    {
        return content ?? string.Empty;
    }
}
