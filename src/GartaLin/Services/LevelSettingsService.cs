using UniRx;
using uFrame.Kernel;

namespace GartaLin.Services
{
    public class LevelSettingsServiceLoadedEvent
    {
    }

    /// <summary>
    /// The settings of the level being loaded: its number (from the root's name "level&lt;n&gt;") and
    /// its "levelsettings" section, ready before the scene's Loaded event.
    /// </summary>
    public class LevelSettingsService : SystemServiceMonoBehavior
    {
        public int currentLevel;
        public IniSectionAccessor levelConfig;

        public override void Setup()
        {
            base.Setup();
            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Loading && x.SceneRoot is GameScene).Subscribe(x =>
            {
                int.TryParse(x.SceneRoot.name.Replace("level", string.Empty), out currentLevel);
                levelConfig = ConfigDatabase.instance.GetSection("levelsettings", "level_" + currentLevel);
                Publish(new LevelSettingsServiceLoadedEvent());
            });
        }
    }
}
