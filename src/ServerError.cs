/// <summary>
/// Names the ERR_CODE.RALLY_PRIVATE_LOCK server error as a main action lock.
/// </summary>
public enum ServerError
{
    ERROR_MAIN_ACTION_LOCK = (int)ERR_CODE.RALLY_PRIVATE_LOCK,
}
