using UnityEngine;
using System.Collections;
using Pathfinding;

public struct MarchQueueBrief
{
    public Vector3  pos;
    public Vector2 scale;
    public int  order;
    public float alpha;
};

/// <summary>
/// The bounds are stored exactly as passed; the constructor does not check that the minimum is at
/// most the maximum.
/// </summary>
public struct MapArea
{
    public MapArea(int minx, int miny, int maxx, int maxy)
    {
        m_min_x = minx;
        m_min_y = miny;
        m_max_x = maxx;
        m_max_y = maxy;
    }

    public int m_min_x;
    public int m_min_y;
    public int m_max_x;
    public int m_max_y;
};

public struct MapCacheNode
{
    public long m_cache_time;
    public Hashtable m_tile_cache;
};

public delegate void NodeDelegate(GraphNode node);

public enum JSON_ERR_CODE
{
    NONE            = 0,
    UNKNOW          ,
    FILE_NOT_EXIST  ,
    DIR_NOT_EXIST   ,
    JSON_INVALID    ,
    JSON_NULL       ,
    JSON_OBJECT_FEILD_ERR,
    JSON_ARRAY_INDEX_ERR,
    JSON_NOT_OBJECT,
    JSON_NOT_ARRAY,
    JSON_NOT_ARRAY_OR_OBJECT,
    JSON_NO_LATEST_FITLTER,
    JSON_TYPE_ERR,
    END,
}

/// <summary>
/// The numbers in brackets follow the tool's own comments; nothing here explains them.
/// </summary>
public enum JSONMODEL_CMD
{
    NONE,
    JS,             //for quick excute js script.
    TYPE,         // jstype [1]
    DIR,          //json dir[3]
    CD,           //cd to this dir.[0]
    CNT,          //content[0]
    ALL,
    FIND,         //find prev node
    FCD,          //fitler tree cd. fcd
    EDIT,         //just like vi. [2]
    SAVE,
    EXIT,         //layer exit
    RCD,          //root cd
    LRCD,         //Lelve Root Cd 
    RRCD,
    BRCD,
    ERCD,
    DRCD,         //different Root cd.
    CRCD,
    TAG,
    STAG,         //save tag 
    DTAG,
    CLS,
    HELP,
    END,
}
public interface ILuaWrap
{
    void Register();
}
