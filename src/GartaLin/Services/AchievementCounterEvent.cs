namespace GartaLin.Services
{
    /// <summary>
    /// Adds count to the achievement counter ev.
    /// </summary>
    public class AchievementCounterEvent
    {
        public string ev;
        public int count;
    }
}
