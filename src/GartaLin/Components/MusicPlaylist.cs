/*
 * Starts background music when the component wakes. Tracks set on the component play at once; an
 * empty list instead waits for the level settings service to load, then reads the current level's
 * playlist from the config database. Both paths hand a track array to the SoundManager singleton.
 */
using UnityEngine;
using System.Linq;
using GartaLin.Services;
using uFrame.Kernel;

namespace GartaLin.Components
{
    public class MusicPlaylist : uFrameComponent
    {
        public string[] tracks;
        public bool randomStart;

        public void Awake()
        {
            if (tracks.Length != 0)
            {
                SoundManager.GetInstance().PlayMusic(tracks);
                // randomStart only applies to tracks set on the component; a level playlist always
                // gets a random offset.
                if (randomStart)
                {
                    //sometimes we need to forcely update sound manager
                    SoundManager.GetInstance().Update();
                    SoundManager.GetInstance().MusicRandomOffset();
                }
            }
            else
            {
                this.OnEvent<LevelSettingsServiceLoadedEvent>().Subscribe(x =>
                {
                    SetupLevelMusic();
                });
            }
        }

        private void SetupLevelMusic()
        {
            var section = ConfigDatabase.instance.GetSection("music", "level_" + uFrameKernel.Container.Resolve<LevelSettingsService>().currentLevel);
            var tracks_string = section.GetString("tracks", string.Empty);

            if (!string.IsNullOrEmpty(tracks_string))
            {
                // The config value is a comma-separated list whose entries are trimmed and whose
                // blanks are dropped, so " a, b,,c " gives the three tracks a, b and c.
                var tracks = tracks_string.Split(',').Select(x => x.Trim()).Where(x => !string.IsNullOrEmpty(x)).ToArray();
                if (tracks.Length != 0)
                {
                    SoundManager.GetInstance().PlayMusic(tracks);
                    //sometimes we need to forcely update sound manager
                    SoundManager.GetInstance().Update();
                    SoundManager.GetInstance().MusicRandomOffset();
                }
            }

        }
    }
}
