/// <summary>
/// Place kinds; HOSPITAL takes the cure action's type value.
/// </summary>
public enum PLACE_TYPE
{
    HOSPITAL = ActionModel.ACTION_TYPE_CURE,
}
