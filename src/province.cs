// 省份
public struct province
{
    /// <summary>
    /// The id is held as a string, not as an int like the ids in the other records.
    /// </summary>
    public string id;
    public string name;
}
