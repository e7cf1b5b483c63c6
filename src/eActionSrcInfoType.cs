/// <summary>
/// Action source kinds; research reuses the number of ActionModel's SELF model type.
/// </summary>
public enum eActionSrcInfoType
{
    eAct_Src_Research = (int)ActionModel.ACTION_MODEL_TYPE.SELF,
}
