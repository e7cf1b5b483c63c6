/// <summary>
/// Enum of two language keys with the fixed values 30 and 31.
/// </summary>
public enum LanguageKey
{
    MORE_MARCH_QUEUE_TRAIN_NOW = 30,
    MORE_MARCH_QUEUE_IVPROVE = 31,
}
