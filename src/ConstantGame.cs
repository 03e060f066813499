/// <summary>
/// Shared constants that bound the in-game day to hours 7 through 19 and minutes 0 through 59,
/// along with day, clock and level limits.
/// </summary>
public class ConstantGame
{
    public const int MIN_HOUR_DAY = 7;
    public const int MAX_HOUR_DAY = 19;
    public const int MIN_MINUTE_HOUR = 0;
    public const int MAX_MINUTE_HOUR = 59;
    public const int MIN_DAY = 1;
    public const int MAX_DAY = int.MaxValue;
    public const float CLOCK_INTERVAL_SECOND = 1f;
    public const int LIMIT_CONTENT_LEVEL_APPEARS = 12;
}
