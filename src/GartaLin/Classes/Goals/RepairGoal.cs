using System.Linq;
using GartaLin.Components;
using uFrame.Kernel;

namespace GartaLin.Classes.Goals
{
    /// <summary>
    /// Repair count of the targets. The highlight spots the unrepaired ones in turn (SpriteHole).
    /// </summary>
    public class RepairGoal : BaseGoal
    {
        private ResourceRepairable[] targets;
        private int count;
        private int highlighted = -1;

        public RepairGoal(ResourceRepairable[] targets, int count)
        {
            this.targets = targets;
            this.count = count;
        }

        private int GetRepairedCount()
        {
            return targets.Count(x => x != null && x.isRepaired);
        }

        /// <summary>
        /// "goal.repair" with {0} repaired and {1} to repair.
        /// </summary>
        public override string GetDescription()
        {
            return string.Format(TR._("goal.repair"), System.Math.Min(GetRepairedCount(), count), count);
        }

        public override bool IsComplete()
        {
            return GetRepairedCount() >= count;
        }

        public override void OnHighlightStart()
        {
            OnHighlightTick();
        }

        public override void OnHighlightTick()
        {
            ResourceRepairable[] left = targets.Where(x => x != null && !x.isRepaired).ToArray();
            if (left.Length > 0)
            {
                highlighted = (highlighted + 1) % left.Length;
                uFrameKernel.Instance.Publish(new ShowHoleCmd() { obj = left[highlighted].gameObject });
            }
        }

        /// <summary>
        /// Hides the hole only when this hover showed one.
        /// </summary>
        public override void OnHighlightStop()
        {
            if (highlighted >= 0)
            {
                highlighted = -1;
                uFrameKernel.Instance.Publish(new HideHoleCmd());
            }
        }
    }
}
