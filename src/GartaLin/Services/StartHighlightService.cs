using GartaLin;
using GartaLin.Classes;
using GartaLin.Components;
using UniRx;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    /// <summary>
    /// Points an arrow at the main building when the level starts, if the scene has one.
    /// </summary>
    public class StartHighlightService : SystemServiceMonoBehavior
    {
        public override void Setup()
        {
            base.Setup();
            this.OnEvent<BriefingEndEvent>().Subscribe(x =>
            {
            });

            this.OnEvent<LevelGameStart>().Subscribe(x =>
            {
                // The lookup happens at each level's start, so a level opened from the map gets the
                // arrow too.
                MainBuilding main = GameObject.FindObjectOfType<MainBuilding>();

                if (main != null)
                {
                    Publish(new ShowArrowCmd() { target = main, timeout = 4.0f, scale = 1.5f});
                }
            });
        }
    }
}
