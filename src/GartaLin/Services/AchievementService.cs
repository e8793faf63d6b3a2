using GartaLin.Classes;
using GartaLin.Components;
using UniRx;
using uFrame.Kernel;

namespace GartaLin.Services
{
    /// <summary>
    /// Adds each AchievementCounterEvent to its counter in the current profile ("&lt;ev&gt;_counter"); once the
    /// counter reaches the count that the "achievements" table gives it, unlocks that achievement and shows the
    /// popup where the scene has one.
    /// </summary>
    public class AchievementService : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<AchievementCounterEvent>().Subscribe(x =>
            {
                UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile(true);
                int counter = profile.GetStorageInt(x.ev + "_counter") + x.count;
                profile.storage[x.ev + "_counter"] = counter;

                IniSectionAccessor section = ConfigDatabase.instance.GetSection("achievements", x.ev);
                string achievementId = section.GetString("achievement", null);
                if (achievementId != null && !profile.IsAchievementUnlocked(achievementId) && counter >= section.GetInt("count", 1))
                {
                    profile.storage[achievementId + "_unlocked"] = true;
                    if (UIAchievementsPanel.instance)
                    {
                        UIAchievementsPanel.instance.ShowAdvanced(TR._(achievementId));
                    }
                }
                UserProfileManager.GetInstance().Save();
            });
        }
    }
}
