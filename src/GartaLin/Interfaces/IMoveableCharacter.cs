namespace GartaLin.Interfaces
{
    /// <summary>
    /// A character a Mover walks.
    /// </summary>
    public interface IMoveableCharacter
    {
        void SetMapLayer(int layer);

        float GetCurrentSpeed();

        float GetAnimatorSpeed();
    }
}
