/*
 * Spawns pooled star pickups when resources are hit or when a ThrowStarsCmd arrives, each time
 * only if a configured chance passes. The chances and type weights are read once from the global
 * settings in Setup. GetTypeIndex picks a star type from those weights, based on the game mode and
 * on whether the level has any spell slots. Every star that is thrown is tracked in a list until
 * ReturnStar gives it back to the pool, and that list is emptied when a scene unloads.
 */
using GartaLin.Classes;
using GartaLin.Utils;
using UnityEngine;
using System.Collections.Generic;
using UniRx;
using uFrame.IOC;
using uFrame.Kernel;

namespace GartaLin.Services
{
    public class ThrowStarsCmd
    {
        public Vector3 position;
    }

    public class StarGeneratorService : SystemServiceMonoBehavior
    {
        public StarResourceEntity original;

        [Inject]
        public PoolService poolService;
        [Inject]
        public LevelRuleController levelRuleController;
        [Inject]
        public SpellService spellService;

        /// <summary>
        /// Holds the stars that are currently out; ReturnStar removes a star and releases it, and a
        /// scene unload clears the list without releasing anything.
        /// </summary>
        List<StarResourceEntity> entities = new List<StarResourceEntity>();

        /// <summary>
        /// These are read once in Setup from "star.*" keys, with the defaults shown when a key is
        /// missing; the type weights default to 10, 3, 2 and 3 for score, daytime, level time and
        /// spell.
        /// </summary>
        float dropChance;
        float dropHitChance;
        float scoreChance;
        float daytimeChance;
        float leveltimeChance;
        float spellChance;

        public override void Setup()
        {
            base.Setup();

            IniSectionAccessor globalIni = Services.ConfigDatabase.instance.GetSection("globalsettings", "global");
            dropChance = globalIni.GetFloat("star.drop_chance", 40f);
            dropHitChance = globalIni.GetFloat("star.drop_hit_chance", 10f);
            scoreChance = globalIni.GetFloat("star.score_chance", 10f);
            daytimeChance = globalIni.GetFloat("star.daytime_chance", 3f);
            leveltimeChance = globalIni.GetFloat("star.leveltime_chance", 2f);
            spellChance = globalIni.GetFloat("star.spell_chance", 3f);
            
            poolService.Register(original, 0);
            
            this.OnEvent<SceneLoaderEvent>().Where (x => x.State == SceneState.Unloaded).Subscribe (x => {
                entities.Clear();
            });
            

            this.OnEvent<OnResourceHitEvent>().Subscribe(x => {
                
                // A hit uses dropHitChance (default 10) and a ThrowStarsCmd uses dropChance
                // (default 40); after the roll, both go the same way.
                if (MathfHelper.Chance(dropHitChance))
                {
                    ThrowStars(x.target);
                }
            });

            this.OnEvent<ThrowStarsCmd>().Subscribe(x =>
            {
                
                if (MathfHelper.Chance(dropChance))
                {
                    ThrowStars(x.position);
                }
            });
        }

        /// <summary>
        /// Throws the stars.
        /// </summary>
        /// <param name="target">The event resource.</param>
        public void ThrowStars(ResourceMapEntity target)
        {
            // Stars come from the pool under the prefab's name, which is the name registered in
            // Setup.
            StarResourceEntity star = (poolService.Fetch(original.name) as StarResourceEntity);

            int typeIdx = GetTypeIndex();

            // The index maps to the weight arrays built in GetTypeIndex: 0 score, 1 daytime, 2
            // level time, and 3 spell.
            if (typeIdx == 0)
            {
                star.starType = StarResourceEntity.eStarType.SCORE;
            }
            else if (typeIdx == 1)
            {
                star.starType = StarResourceEntity.eStarType.DAYTIME;
            }
            else if (typeIdx == 2)
            {
                star.starType = StarResourceEntity.eStarType.TIME;
            }
            else
            {
                star.starType = StarResourceEntity.eStarType.SPELL;
            }
            
            // The star drops from the target's FX position, not from its transform position.
            star.DropFrom(target.GetFXPosition());
            entities.Add(star);
        }

        public int GetTypeIndex()
        {
            // With no level rule controller the star is always SCORE.
            if (levelRuleController == null)
            {
                return 0;
            }
            
            // RELAX mode leaves out level-time stars, and a level with no spell slots leaves out
            // spell stars.
            if (levelRuleController.GetGameMode() == eGameMode.RELAX)
            {
                if (spellService.IsHaveAnySpell())
                {
                    int idx = MathfHelper.SelectIndexByPriorities(new float[] { scoreChance, daytimeChance, spellChance });
                    // In RELAX mode the weight array has no level-time entry, so its index 2
                    // (spell) is mapped to 3, the SPELL case in ThrowStars.
                    return idx == 2 ? 3 : idx;
                }

                return MathfHelper.SelectIndexByPriorities(new float[] { scoreChance, daytimeChance });
            }
            
            if (spellService.IsHaveAnySpell())
            {
                // The order of these weights is the type index: 0 score, 1 daytime, 2 level time,
                // 3 spell.
                return MathfHelper.SelectIndexByPriorities(new float[] { scoreChance, daytimeChance, leveltimeChance, spellChance });
            }

            return MathfHelper.SelectIndexByPriorities(new float[] { scoreChance, daytimeChance, leveltimeChance });
        }

        public void ThrowStars(Vector3 position)
        {
            StarResourceEntity star = (poolService.Fetch(original.name) as StarResourceEntity);

            int typeIdx = GetTypeIndex();

            if (typeIdx == 0)
            {
                star.starType = StarResourceEntity.eStarType.SCORE;
            }
            else if (typeIdx == 1)
            {
                star.starType = StarResourceEntity.eStarType.DAYTIME;
            }
            else if (typeIdx == 2)
            {
                star.starType = StarResourceEntity.eStarType.TIME;
            }
            else
            {
                star.starType = StarResourceEntity.eStarType.SPELL;
            }

            star.DropFrom(position);
            entities.Add(star);
        }

        /// <summary>
        /// Callers hand back a star that has finished, and it is removed from tracking before it
        /// returns to the pool.
        /// </summary>
        public void ReturnStar(StarResourceEntity entity)
        {
            entities.Remove(entity);
            poolService.Release(entity);
        }
    }
}
