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
            // The lookup happens once at setup, so a main building spawned later never gets the
            // arrow.
            MainBuilding main = GameObject.FindObjectOfType<MainBuilding>();

            if (main != null)
            {
                this.OnEvent<BriefingEndEvent>().Subscribe(x =>
                {
                });

                this.OnEvent<LevelGameStart>().Subscribe(x =>
                {
                    Publish(new ShowArrowCmd() { target = main, timeout = 4.0f, scale = 1.5f});
                });
            }
        }
    }
}
