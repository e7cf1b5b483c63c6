/// <summary>
/// Int forms of the favourite, friend and enemy bookmark groups, used as tab statuses.
/// </summary>
public static class BookmarkDefine
{
    public const int STATUS_TYPE_FAVOURITE = (int)BOOKMARK_TYPE.FAVORITE;
    public const int STATUS_TYPE_FRIEND = (int)BOOKMARK_TYPE.FRIEND;
    public const int STATUS_TYPE_ENEMY = (int)BOOKMARK_TYPE.ENEMY;
}
