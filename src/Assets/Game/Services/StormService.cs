/*
 * Runs a timed storm cycle for levels whose config enables it. On each loaded scene the timers and
 * flags are reset, and a GameScene also reads its storm settings from the level config. Update
 * counts seconds while the kernel is loaded and moves through three states: waiting for the first
 * storm, a running storm, and waiting for a restart. Starting a storm resets the clock, publishes
 * the FX at once, and 2 seconds later tells the PlayMakerFSM on this object and publishes
 * StartSnowStormEvent. Stopping sends the FSM event and StopSnowStormEvent and picks a random
 * delay before the next storm.
 */
using System.Collections;
using GartaLin;
using GartaLin.Services;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;

namespace Assets.Game.Services
{
    public class StartSnowStormEvent
    {
        public int tapCount;
        public string type;
    }

    public class StopSnowStormEvent
    {

    }
    public class StormService : SystemServiceMonoBehavior
    {
        [Inject]
        public InputService inputService;
        [Inject]
        public LevelSettingsService settingsService;
        
        /// <summary>
        /// All of these are in seconds and are set only by InitConfigValues; on scenes that are not
        /// a GameScene they keep their old values, but enabled is false, so Update never reads
        /// them.
        /// </summary>
        float firstStartTime;
        float minTimeRestart;
        float maxTimeRestart;
        float duration;
        /// <summary>
        /// Counts seconds since the last start or stop, and both of those reset it to zero, so a
        /// single clock serves the wait phase and the storm phase.
        /// </summary>
        float timeout;
        /// <summary>
        /// Delay before the next storm, drawn in StopSnowStorm; the first storm waits for
        /// firstStartTime instead and does not use it.
        /// </summary>
        float currentTimeRestart;
        int tapCount;
        bool enabled;
        bool isFirstStartHasBeen;

        bool snowStormRunning;

        string stormType;
        string stormFx;
        
        public void Awake()
        {
            // Every scene starts with the timers and the first-start flag reset, as in Setup; only a
            // level (GameScene) reads storms from its config.
            this.OnEvent<SceneLoaderEvent>()
                .Where(x => x.State == SceneState.Loaded)
                .Subscribe(x => {
                    Setup();
                    // Setup does not touch enabled, so it is cleared here; only InitConfigValues
                    // can turn storms back on, and it does so only for a GameScene.
                    enabled = false;
                    if (x.SceneRoot is GameScene) InitConfigValues();
                });
        }

        public override void Setup()
        {
            base.Setup();
            
            isFirstStartHasBeen = false;
            snowStormRunning = false;
            timeout = 0;
            currentTimeRestart = 0;
        }

        void InitConfigValues()
        {
            // When a key is missing the storm stays disabled, with zero taps and zero times, and
            // the type and FX fall back to the defaults shown.
            enabled = settingsService.levelConfig.GetBool("storm_service_enabled", false);
            tapCount = settingsService.levelConfig.GetInt("storm_service_tapcount", 0);
            firstStartTime = settingsService.levelConfig.GetFloat("storm_service_firststarttime", 0);
            minTimeRestart = settingsService.levelConfig.GetFloat("storm_service_mintimerestart", 0);
            maxTimeRestart = settingsService.levelConfig.GetFloat("storm_service_maxtimerestart", 0);
            duration = settingsService.levelConfig.GetFloat("storm_service_duration", 0);
            stormType = settingsService.levelConfig.GetString("storm_service_type", "snow");
            stormFx = settingsService.levelConfig.GetString("storm_service_fx", "fx-blizzard-storm");
        }

        public void Update()
        {
            if (enabled)
            {
                if (uFrameKernel.IsKernelLoaded)
                {
                    // Example: with firstStartTime 30 and duration 20, the first storm starts once
                    // 30 s have built up, and the clock is reset then. It stops 20 s later, and
                    // the next one waits currentTimeRestart seconds from that stop.
                    timeout += Time.deltaTime;
                
                    if (!snowStormRunning)
                    {
                        if (!isFirstStartHasBeen)
                        {
                            if (timeout >= firstStartTime)
                            {
                                StartSnowStorm();
                            }
                        }
                        else
                        {
                            if (timeout >= currentTimeRestart)
                            {
                                StartSnowStorm();
                            }
                        }
                    }
                    else
                    {
                        if (timeout >= duration)
                        {
                            StopSnowStorm();
                        }
                    }    
                }
            }
        }

        void StartSnowStorm()
        {
            timeout = 0;
            snowStormRunning = true;
            isFirstStartHasBeen = true;
            // The FX gets duration as its own timeout, which matches the stop check in Update, so
            // the effect and the storm state last the same time.
            Publish(new PlayFXCmd() {fxName = stormFx, position = Vector3.zero, timeout = duration});
            // The clock is already reset and snowStormRunning is already set, so Update cannot
            // start a second storm while this delayed notification is pending.
            StartCoroutine(SendEvent());
        }

        void StopSnowStorm()
        {
            timeout = 0;
            snowStormRunning = false;
            // Example: with min 60 and max 90, the next storm begins between 60 and 90 seconds
            // after this stop.
            currentTimeRestart = Random.Range(minTimeRestart, maxTimeRestart);
            GetComponent<PlayMakerFSM>().SendEvent("STORM_STOPPED");
            Publish(new StopSnowStormEvent());
        }

        IEnumerator SendEvent()
        {
            // The FSM event and StartSnowStormEvent arrive 2 seconds after the FX; if duration is
            // under 2 seconds, StopSnowStormEvent is published before StartSnowStormEvent.
            yield return new WaitForSeconds(2f);
            GetComponent<PlayMakerFSM>().SendEvent("STORM_STARTED");
            Publish(new StartSnowStormEvent() {tapCount = tapCount, type = stormType});
        }
    }
}
