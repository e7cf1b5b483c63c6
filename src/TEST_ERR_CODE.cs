using UnityEngine;

public enum TEST_ERR_CODE
{
    /// <summary>
    /// NONE is 0 and means no error. Each group starts at an explicit base: JSON from 1, CMD 101,
    /// OP 201, LUA 301, WIN 401, internal 1000.
    /// </summary>
    NONE,

    //json conf 通用请求错误码(1-100)
    JSON_UNKNOW,                    //json转化出现未知错误
    JSON_FILE_NOT_EXIST,            //json文件不存在
    JSON_DIR_NOT_EXIST,             //json目录不存在
    /// <summary>
    /// The explicit 4 matches the count from JSON_UNKNOW at 1. A member added above it would take 4
    /// as well, and C# allows that duplicate without any error.
    /// </summary>
    JSON_INVALID = 4,               //json字符串错误
    JSON_NULL,                      //json字符串为空,长度为零
    JSON_OBJECT_FEILD_ERR,          //json对象元素不存在	
    JSON_ARRAY_INDEX_ERR,           //json数组元素不存在	
    JSON_NOT_OBJECT,                //json对象==null ?	
    JSON_NOT_ARRAY,                 //json数组==null ?
    JSON_NOT_ARRAY_OR_OBJECT,       //json非数组或者对象 ?

    //cmd 通用请求错误码(101-200)
    CMD_UNKNOW = 101,               //cmd执行时发生了未知错误
    CMD_NO_CMD = 102,               //请求的json中不存在cmd
    CMD_NO_MODEL = 103,             //请求的json中不存在model
    CMD_ID_INVALID = 104,           //请求模型中的ID非法
    CMD_MAILID_INVALID = 105,       //邮件id非法
    CMD_WIN_NAME_NULL = 106,        //打开窗口的窗口名字为null
    CMD_PARAM_ERR = 107,            //cmd参数错误

    // OP通用请求错误码(201-300)
    OP_UNKNOW = 201,                //op执行时发生了未知错误
    OP_URL_NULL = 202,              //url信息为空
    OP_NET_ERR = 203,               //网络问题 (http 返回码不等于200)
    OP_TIME_OUT = 204,              //请求超时	        

    // LUA 请求错误码(301-400)
    LUA_UNKNOW = 301,               //处理lua脚本时出现未知错误
    LUA_SCRIPT_ERR = 302,           //脚本错误		
    LUA_INVALID_CAST_ERR = 303,     //lua函数返回值类型错误
    LUA_NORMAL_ERR = 304,           //lua function 返回非0

    //WIN 请求错误码(401-500)
    WIN_UNKNOW = 401,               //执行win创建、显示、隐藏、销毁命令时出现未知错误
    WIN_IDX_OUT_OF_RANGE = 402,     //win idx 超出当前可分配的范围
    WIN_JSON_SERIALIZATION_ERR = 403,   //json串序列化失败
    //test 内部错误(1000-2000)
    UNKNOW = 1000, 		    //未知错误
    /// <summary>
    /// Follows UNKNOW, so this is 1001; the rest count up to END at 1008.
    /// </summary>
    TEXT_TOO_LONG, 		                //内容过长
    EXIT_ROOT, 	                        //exit操作时，已经没有父目录可以跳转了
    TAG_NULL, 	                        //agent中的所有tag 都无效
    TAG_IDX_ERR, 		                //获取tag 信息时，索引错误
    RCD_IDX_ERR, 		                //rcd 信息的索引错误
    RCD_DIR_ERR, 		                //rcd目录创建失败
    HELP,                               //帮助命令
    END

}
