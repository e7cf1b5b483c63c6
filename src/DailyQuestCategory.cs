/// <summary>
/// Quest repeat periods: daily reuses the ETIMEQUESTTYPE daily value, weekly is 3 and monthly is 4.
/// </summary>
public enum DailyQuestCategory
{
    TimesADay = (int)ETIMEQUESTTYPE.EN_TIME_QUEST_TYPE_DAILY,
    TimesAWeek = 3,
    TimesAMonth = 4,
}
