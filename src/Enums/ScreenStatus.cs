/*
 * Two-value enum naming whether the screen is locked or unlocked.
 */
namespace ValvaTo.Enums;

public enum ScreenStatus
{
    Lock,
    Unlock
}
