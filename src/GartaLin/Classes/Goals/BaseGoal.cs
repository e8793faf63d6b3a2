namespace GartaLin.Classes.Goals
{
    /// <summary>
    /// A goal of the level, shown in the briefing and in a UIGoalEntity row; hovering the row
    /// highlights what the goal is about.
    /// </summary>
    public abstract class BaseGoal
    {
        public abstract string GetDescription();

        public abstract bool IsComplete();

        public virtual void OnHighlightStart()
        {
        }

        public virtual void OnHighlightTick()
        {
        }

        public virtual void OnHighlightStop()
        {
        }
    }
}
