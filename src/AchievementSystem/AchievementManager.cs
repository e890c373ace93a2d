namespace AchievementSystem
{
    /// <summary>
    /// Reports the achievement that a game event earns to the game service; the event name is the
    /// achievement's ID.
    /// </summary>
    public static class AchievementManager
    {
        public static void DispatchEvent(string eventName)
        {
            GameService.Service.UnlockAchievement(eventName, 100f, success => { });
        }
    }
}
