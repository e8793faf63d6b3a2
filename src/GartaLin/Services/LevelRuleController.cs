using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GartaLin.Classes;
using GartaLin.Classes.Goals;
using GartaLin.Components;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;
using UnityEngine;

namespace GartaLin.Services
{
    public class LevelGameStart
    {
    }

    /// <summary>
    /// The rules of a level: the game mode, the goals and the start. On a level's load it makes the
    /// goals, hands them to the scene's goal rows, shows the briefing, then the spell tutorial, and
    /// then publishes LevelGameStart.
    /// </summary>
    public class LevelRuleController : SystemServiceMonoBehavior
    {
        [Inject]
        public LevelSettingsService settingsService;

        public List<BaseGoal> goals = new List<BaseGoal>();

        private UIBriefingPanel briefingPanel;
        private UIGoalEntity[] goalRows = new UIGoalEntity[0];

        public eGameMode GetGameMode()
        {
            UserProfile profile = UserProfileManager.GetInstance().GetCurrentProfile();
            return profile != null ? (eGameMode) profile.GetStorageInt("game_mode") : eGameMode.NORMAL;
        }

        public override void Setup()
        {
            base.Setup();
            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Loaded && x.SceneRoot is GameScene).Subscribe(x =>
            {
                briefingPanel = FindObjectOfType<UIBriefingPanel>(true);
                CreateGoals();
                StartCoroutine(StartLevel());
            });

            this.OnEvent<EventTaskCompleted>().Subscribe(x =>
            {
                UpdateGoalRows();
            });
        }

        /// <summary>
        /// A repair goal over the scene's repairables; "goal_repair" in the level settings says how
        /// many (all by default). Rows beyond the goals are hidden.
        /// </summary>
        private void CreateGoals()
        {
            goals.Clear();
            ResourceRepairable[] repairables = FindObjectsOfType<ResourceRepairable>();
            int repairCount = Mathf.Min(settingsService.levelConfig.GetInt("goal_repair", repairables.Length), repairables.Length);
            if (repairCount > 0)
            {
                goals.Add(new RepairGoal(repairables, repairCount));
            }

            goalRows = FindObjectsOfType<UIGoalEntity>();
            for (int i = 0; i < goalRows.Length; i++)
            {
                if (i < goals.Count)
                {
                    goalRows[i].goal = goals[i];
                }
                else
                {
                    goalRows[i].gameObject.SetActive(false);
                }
            }
            UpdateGoalRows();
        }

        private void UpdateGoalRows()
        {
            for (int i = 0; i < goalRows.Length && i < goals.Count; i++)
            {
                if (goalRows[i] != null)
                {
                    goalRows[i].UpdateState();
                }
            }
        }

        private IEnumerator StartLevel()
        {
            // A frame for the scene's components to reach KernelLoaded.
            yield return null;

            if (briefingPanel != null)
            {
                // Its KernelLoaded has hidden it; active again, its texts can be found and filled.
                briefingPanel.gameObject.SetActive(true);
                string level = "level_" + settingsService.currentLevel;
                briefingPanel.ShowWithCallback(ShowTutorial, TR._(level + ".header"), TR._(level + ".desc"), goals.Select(x => x.GetDescription()).ToArray());
            }
            else
            {
                ShowTutorial();
            }
        }

        private void ShowTutorial()
        {
            SpellService spellService = uFrameKernel.Container.Resolve<SpellService>();
            if (spellService != null)
            {
                spellService.ShowTutorial(StartGame);
            }
            else
            {
                StartGame();
            }
        }

        private void StartGame()
        {
            Publish(new LevelGameStart());
        }
    }
}
