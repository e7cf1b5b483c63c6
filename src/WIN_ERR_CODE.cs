/// <summary>
/// Window error codes from 0 to 3, with END following at 4.
/// </summary>
public enum WIN_ERR_CODE
{
    NONE = 0,
    UNKNOW = 1,                     // 未知错误
    IDX_OUT_OF_RANGE = 2,           // 索引超出范围
    JSON_SERIALIZATION_ERR = 3,     // json序列化错误

    END
}
