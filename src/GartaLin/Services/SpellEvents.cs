/*
 * Plain message types with public fields and no behaviour: a command to start a spell, spell-point
 * amounts, spell start and stop notices, and updates for UI spell slots and the spell panel. A
 * slot is named by an int index and points are floats.
 */
using GartaLin.Classes;

namespace GartaLin.Services
{
    public class StartSpellCmd
    {
        public eSpellType spellType;
        public int index;
    }

    public class PushPointsEvent
    {
        public float points;
    }

    public class SpellPointsChanged
    {
        public float points;
    }

    public class OnSpellStartedEvent
    {
        public eSpellType spellType;
    }

    public class OnSpellStoppedEvent
    {
        public eSpellType spellType;
    }

    public class UISpellSloDisableEvent
    {
        public int index;
        public bool isActive;
    }

    public class UISpellSlotPositionChange
    {
        public int index;
        public float points;
        public eSpellType type;
    }

    public class UISpellPanelHideEvent
    {
        public bool hide;
    }

    public class UISpellSlotSetActiveEvent
    {
        public bool isActive;
        public int index;
    }
}
