/*
 * Manages a level's spell slots, the shared point pool that fills them, and the spells that are
 * active. When a GameScene loads, the level's "baffs" string fills up to three slots, each with a
 * point cost. Update adds points on a timer, marks each slot ready or not ready against the
 * current points, and counts down the running spells. Starting a spell, through StartSpellCmd, a
 * number key or TryUseAnySpell, subtracts the matching slot's cost, records use counts for
 * achievements, and adds a timed entry to runningSpells. Spell starts and stops, point changes and
 * slot state changes all go out as published events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GartaLin.Components;
using GartaLin.Classes;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    [WBClassAlias("ss")]
    public class SpellService : SystemServiceMonoBehavior
    {
        /// <summary>
        /// A single record type serves both lists: slots use spellType, points, isReady and index,
        /// and running spells use spellType, timeout and startTimeout.
        /// </summary>
        public class sSpellData
        {
            public eSpellType spellType;
            public float timeout;
            public float startTimeout;
            public bool isReady;
            public float points;
            public int index;
        }
        
        public UISpellTutorialWindow spellTutorialWindow;
        
        /// <summary>
        /// Upper bound for Points and for powerValue; Points is clamped to 0..150.
        /// </summary>
        public const float pointsMax = 150;
        
        [Inject]
        public InputService inputService;
        
        [Inject]
        public LevelSettingsService settingsService;

        // Flag for check on UI tutorial or not
        public bool isSpellUsed = true;
        
        /// <summary>
        /// One entry per active spell, added by StartSpell and removed in Update once its timeout
        /// falls below zero; StartSpell only adds a type that is not already in the list.
        /// </summary>
        public List<sSpellData> runningSpells = new List<sSpellData>();
        /// <summary>
        /// Slot order matches config order, and each entry keeps its slot index; a "none" slot has
        /// no entry, and there are at most three.
        /// </summary>
        private List<sSpellData> currentSpells = new List<sSpellData>();
        
        // Value for time travel spell
        public float powerValue = 0;

        /// <summary>
        /// Keyed by spell type. Nothing in this class clears it, so the counts build up across
        /// every level this service sees.
        /// </summary>
        private Dictionary<eSpellType, int> spellUseCount = new Dictionary<eSpellType, int>();

        public float Points
        {
            get
            {
                return _points;
            }

            // Every assignment publishes SpellPointsChanged, even when clamping leaves the value
            // the same. Example: at 140, a push of 20 gives 150, and a cost of 200 subtracted from
            // 120 gives 0.
            set
            {
                _points = Mathf.Clamp(value, 0f, pointsMax);
                Publish(new SpellPointsChanged(){ points =  _points});
            }
        }

        /// <summary>
        /// Goes through the setter, so listeners get a SpellPointsChanged with 150.
        /// </summary>
        public void Full()
        {
            Points = pointsMax;
        }

        /// <summary>
        /// Показать туториал заклинаний.
        /// Если то же заклинание используется 2 раза, то туториал покажется ОДИН раз.
        /// </summary>
        public void ShowTutorial(System.Action callback)
        {
            StartCoroutine(_ShowTutorial(callback));
        }
        /// <summary>
        /// The callback runs when the tutorial option is off, and after the loop when it is on, so
        /// callers always get it.
        /// </summary>
        IEnumerator _ShowTutorial(System.Action callback)
        {
            if (OptionsManager.Tutorial)
            {
                UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile(true);

                // isLoaded is set only after InitLevelBaffs has filled currentSpells, so the loop
                // below sees this level's slots.
                while (!isLoaded)
                {
                    yield return null;
                }
                
                for (int i = 0; i < currentSpells.Count; i++)
                {
                    // Each window waits until inputService reports no current frame, so it never
                    // opens over another open frame.
                    while (inputService.GetCurrentFrame() != null)
                    {
                        yield return null;
                    }

                    // The profile's storage uses the spell type name as a "seen" key; once it is
                    // set, later slots of that type and later levels skip the window.
                    if (!profile.storage.ContainsKey(currentSpells[i].spellType.ToString()))
                    {
                        spellTutorialWindow.ShowAdvanced(UISpellPanel.instance.GetSpellSprite(currentSpells[i].spellType),
                          "spell.header", "spell.desc." + currentSpells[i].spellType.ToString().ToLower());
                        while (inputService.GetCurrentFrame() != null)
                        {
                            yield return null;
                        }
                        
                        profile.storage[currentSpells[i].spellType.ToString()] = true;

                        UserProfileManager.GetInstance().Save();
                    }
                }
            }

            callback();
        }

        public override void Setup()
        {
            base.Setup();
            // Requests are checked against the slot at x.index, which must exist and be ready;
            // StartSpell itself does not check readiness, so other callers have to do this check
            // themselves.
            this.OnEvent<StartSpellCmd>().Subscribe(x =>
            {
                if (currentSpells.Exists(s => s.index == x.index && s.isReady))
                {
                    StartSpell(x.spellType);
                }
            });

            // InitLevelBaffs runs only for GameScene roots, so non-level scenes leave the slots
            // and isLoaded untouched.
            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Loaded && x.SceneRoot is GameScene).Subscribe(x =>
            {
                InitLevelBaffs();
                isLoaded = true;
            });

            // Goes through the setter, so pushes are clamped to 0..pointsMax and published.
            this.OnEvent<PushPointsEvent>().Subscribe((mEvent) =>
            {
                Points += mEvent.points;
            });

            // Writes the backing field directly, so no SpellPointsChanged is published here.
            _points = 0f;
            timer = 0f;
        }

        //------------------
        //BAFFS PRIVATES
        //------------------
        void InitLevelBaffs()
        {
            // The service outlives the scene: a level's slots replace the previous level's, and its
            // points, timer and running spells start from nothing, as in Setup.
            currentSpells.Clear();
            runningSpells.Clear();
            _points = 0f;
            timer = 0f;
            // Format: up to three comma-separated entries, each "none", "type" or "type:points".
            // Example: "fire:20,none,ice" gives slot 0 at 20 points, no slot 1, and slot 2 at the
            // default 81.
            string baffs = settingsService.levelConfig.GetString("baffs", string.Empty);
            // RemoveEmptyEntries drops empty fields, so "fire,,ice" puts ice in slot 1, not slot
            // 2.
            string[] entries = baffs.Split(new [] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            // With no baffs string all three slots are disabled here; the loop below then has no
            // entries.
            if (string.IsNullOrEmpty(baffs))
            {
                for (int i = 0; i < 3; i++)
                {
                    Publish(new UISpellSloDisableEvent() { index = i, isActive = false });
                }
            }
            for (int i = 0; i < entries.Length; i++)
            {
                // Entries past the third are ignored, so a slot index is always 0, 1 or 2.
                if (i < 3)
                {
                    if (entries[i].Equals("none"))
                    {
                        Publish(new UISpellSloDisableEvent() {index = i, isActive = false});
                    }
                    else
                    {
                        string[] pair = entries[i].Split(new [] { ':' }, System.StringSplitOptions.RemoveEmptyEntries);
                        
                        float point = 0;
                        // With no explicit cost the slot index sets the cost: 0, 40.5 or 81. A
                        // trailing colon ("fire:") also lands here, because the empty field is
                        // removed.
                        if (pair.Length == 1)
                        {
                            float pointDiff = 40.5f;
                            point = i * pointDiff;
                        }
                        else
                        {
                            // If the text does not parse, TryParse leaves point at 0, so the slot
                            // is ready as soon as Update next runs.
                            float.TryParse(pair[1], out point);
                        }
                        // Enum.Parse throws for a name that does not match eSpellType after
                        // upper-casing, and that stops the rest of this setup.
                        currentSpells.Add(new sSpellData()
                        {
                            spellType = (eSpellType) System.Enum.Parse(typeof(eSpellType), pair[0].ToUpper()),
                            isReady = false,
                            points = point,
                            index = i
                        });
                        Publish(new UISpellSloDisableEvent() {index = i, isActive = true});
                    }
                }
            }
            for (int i = 0; i < currentSpells.Count; i++)
            {
                Publish(new UISpellSlotPositionChange() {index = currentSpells[i].index, points = currentSpells[i].points, type = currentSpells[i].spellType});
            }

            // With no slots the panel is hidden and isSpellUsed keeps its previous value; with at
            // least one slot it is marked unused until a spell starts.
            bool isEnough = currentSpells.Count == 0;
            if (!isEnough)
            {
                isSpellUsed = false;
            }
            Publish(new UISpellPanelHideEvent(){hide = isEnough});
        }

        //------------
        //SPELL
        //------------
        public void StartSpell(eSpellType spellType)
        {
            // A type that is already running is ignored, so a second request during a spell
            // neither charges points nor restarts its timer.
            if (!IsSpellRunning(spellType))
            {
                isSpellUsed = true;

                Publish(new AchievementCounterEvent() {ev = "SPELL_STARTED", count = 1});
                
                // The duration comes from "spell.<type>.time" in the global settings, with 1
                // second when the key is missing; it becomes both the countdown and the fixed
                // reference for GetRunningSpellPercent.
                float time = ConfigDatabase.instance.GetSection("globalsettings", "global").GetFloat("spell." + spellType.ToString().ToLower() + ".time", 1f);
                runningSpells.Add(new sSpellData
                {
                    spellType = spellType,
                    timeout = time,
                    startTimeout = time
                });
                Publish(new OnSpellStartedEvent() {spellType = spellType});
                // Only the first slot of this type is charged, and the charge happens whether or
                // not that slot was ready.
                ResetSpells(spellType);
                SoundManager.GetInstance().PlaySound("bonus_activate", false, -1);

                if (!spellUseCount.ContainsKey(spellType))
                {
                    spellUseCount.Add(spellType, 0);
                }
                // Because the check is >= 3, the three-times achievement event fires on the third
                // use and on every use after it.
                spellUseCount[spellType]++;
                if (spellUseCount[spellType] >= 3)
                {
                    Publish(new AchievementCounterEvent() {ev = "SPELL_USED_THREE_TIMES_" + spellType.ToString().ToUpper(), count = 1});
                }

                UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile(true);
                profile.SetSpellUsed(spellType);
                if (profile.IsAllSpellsUsed())
                {
                    Publish(new AchievementCounterEvent() {ev = "ALL_SPELL_USED", count = 1});
                }

                // The spell was added above, so a count above one means some other type was
                // already active.
                if (runningSpells.Count > 1)
                {
                    Publish(new AchievementCounterEvent() {ev = "PARALLEL_SPELL_USED", count = 1});
                }
            }
        }

        bool isLoaded = false;
        private float _points;
        private float timer;
        public void Update()
        {
            // Points, countdowns and slot readiness all stop while inputService reports a current
            // frame.
            if (uFrameKernel.IsKernelLoaded && inputService.GetCurrentFrame() == null)
            {
                timer += Time.deltaTime;
                // The leftover time is discarded on reset. Example: with the defaults of a 1 s
                // step and 1 point, 150 points take about 150 seconds.
                if (timer >= ConfigDatabase.instance.GetSection("globalsettings", "global").GetFloat("spell.ui.time_step", 1f))
                {
                    timer = 0;
                    Points += ConfigDatabase.instance.GetSection("globalsettings", "global").GetFloat("spell.ui.points", 1f);
                }

                // At most one expired spell is removed per frame, because of the break below; any
                // other expired spells are removed on later frames.
                for (int i = 0; i < runningSpells.Count; i++)
                {
                    runningSpells[i].timeout -= Time.deltaTime;
                    if (runningSpells[i].timeout < 0f)
                    {
                        eSpellType spellType = runningSpells[i].spellType;
                        runningSpells.RemoveAt(i);
                        Publish(new OnSpellStoppedEvent() {spellType = spellType});
                        break;
                    }
                }
                
                //For time travel
                powerValue += Time.deltaTime;
                // powerValue grows by one per second of play in which this block runs, and is
                // capped at pointsMax; no other method of this class changes it.
                if (powerValue > pointsMax)
                {
                    powerValue = pointsMax;
                }

                for (int i = 0; i < currentSpells.Count; i++)
                {
                    // A slot is ready while Points is at or above its cost. The event uses
                    // isActive false for a ready slot and isActive true for one that is not ready.
                    if (Points >= currentSpells[i].points && !currentSpells[i].isReady)
                    {
                        currentSpells[i].isReady = true;
                        Publish(new UISpellSlotSetActiveEvent() {isActive = false, index = currentSpells[i].index});
                        if (GetComponent<PlayMakerFSM>() != null)
                        {
                            // When this object has no PlayMakerFSM, the AVAILABLE_<type> event
                            // goes to every FSM instead.
                            GetComponent<PlayMakerFSM>().SendEvent("AVAILABLE_" + currentSpells[i].spellType);
                        }
                        else
                        {
                            PlayMakerFSM.BroadcastEvent("AVAILABLE_" + currentSpells[i].spellType);
                        }
                    }
                    else if (Points < currentSpells[i].points && currentSpells[i].isReady)
                    {
                        currentSpells[i].isReady = false;
                        Publish(new UISpellSlotSetActiveEvent() {isActive = true, index = currentSpells[i].index});
                    }
                }
                
                // The number keys 1 to 3 map to slot indices 0 to 2 and send the same
                // StartSpellCmd as the UI, so they go through the readiness check in Setup. If a
                // key's slot is missing, the return also skips the key checks after it in this
                // frame.
                if (Input.GetKeyDown(KeyCode.Alpha1))
                {
                    if (!currentSpells.Exists(s => s.index == 0))
                    {
                        return;
                    }
                    Publish(new StartSpellCmd() {spellType = currentSpells.Find(s => s.index == 0).spellType, index = 0});
                }
                if (Input.GetKeyDown(KeyCode.Alpha2))
                {
                    if (!currentSpells.Exists(s => s.index == 1))
                    {
                        return;
                    }
                    Publish(new StartSpellCmd() {spellType = currentSpells.Find(s => s.index == 1).spellType, index = 1});
                }
                if (Input.GetKeyDown(KeyCode.Alpha3))
                {
                    if (!currentSpells.Exists(s => s.index == 2))
                    {
                        return;
                    }
                    Publish(new StartSpellCmd() {spellType = currentSpells.Find(s => s.index == 2).spellType, index = 2});
                }
            }
        }

        /// <summary>
        /// Goes through the setter, so the cost is clamped at zero and published; the slot becomes
        /// not ready at once, even if the remaining points still cover its cost.
        /// </summary>
        private void ResetSpells(eSpellType spellType)
        {
            for (int i = 0; i < currentSpells.Count; i++)
            {
                if (spellType == currentSpells[i].spellType)
                {
                    Points -= currentSpells[i].points;
                    currentSpells[i].isReady = false;
                    Publish(new UISpellSlotSetActiveEvent() {isActive = true, index = currentSpells[i].index});
                    return;
                }
            }
        }
        
        //--------------
        //ADDITIONAL USE
        //--------------
        public bool IsSpellRunning(eSpellType spellType)
        {
            for (int i = 0; i < runningSpells.Count; i++)
            {
                if (runningSpells[i].spellType == spellType)
                {
                    return true;
                }
            }
            return false;
        }
        
        public float GetRunningSpellPercent(eSpellType spellType)
        {
            if (runningSpells == null || runningSpells.Count == 0 || runningSpells.All(x => x.spellType != spellType))
            {
                return -1f;
            }
            for (int i = 0; i < runningSpells.Count; i++)
            {
                if (runningSpells[i].spellType == spellType && System.Math.Abs(runningSpells[i].startTimeout) > 0.0001f)
                {
                    // Gives the share of time left, which equals timeout / startTimeout. Example:
                    // a 10 s spell with 2.5 s left returns 0.25; a type that is not running
                    // returns -1.
                    return 1 - (runningSpells[i].startTimeout - runningSpells[i].timeout) / runningSpells[i].startTimeout;
                }
            }
            return -1f;
        }
        
        public bool IsHaveAnySpell()
        {
            return currentSpells != null && currentSpells.Count > 0;
        }
        
        /// <summary>
        /// Returns the readiness of the first slot of this type; false when there are no slots or
        /// no slot of this type.
        /// </summary>
        public bool IsAvalible(eSpellType spellType)
        {
            if (currentSpells == null || currentSpells.Count == 0 || currentSpells.All(x => x.spellType != spellType))
            {
                return false;
            }
            for (int i = 0; i < currentSpells.Count; i++)
            {
                if (currentSpells[i].spellType == spellType)
                {
                    return currentSpells[i].isReady;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Starts every ready slot in order. Each start takes points, so a later slot that was
        /// ready stays marked ready during this loop even if the points no longer cover it, and it
        /// starts anyway.
        /// </summary>
        public void TryUseAnySpell()
        {
            if (currentSpells != null)
            {
                for (int i = 0; i < currentSpells.Count; i++)
                {
                    if (currentSpells[i].isReady)
                    {
                        StartSpell(currentSpells[i].spellType);
                    }
                }
            }
        }
    }
}
