namespace GartaLin
{
    /// <summary>
    /// The root of a level scene (the root object is named "level&lt;n&gt;").
    /// </summary>
    public class GameScene : uFrame.Kernel.Scene
    {
    }
}
