/// <summary>
/// HTTP method of a request: query string (GET) or form body (POST).
/// </summary>
public enum eNetHttpMethod
{
    NET_GET = 0,
    NET_POST = 1,
}
