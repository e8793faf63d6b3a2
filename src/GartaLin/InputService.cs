using System.Collections.Generic;
using UniRx;
using uFrame.Kernel;

namespace GartaLin
{
    /// <summary>
    /// A stack of open input frames (a window holding the input pushes one); the top one is current.
    /// A scene's unload closes them all.
    /// </summary>
    public class InputService : SystemServiceMonoBehavior
    {
        private Stack<string> frames = new Stack<string>();

        public override void Setup()
        {
            base.Setup();
            this.OnEvent<SceneLoaderEvent>().Where(x => x.State == SceneState.Unloaded).Subscribe(x =>
            {
                frames.Clear();
            });
        }

        public void Push(string frame)
        {
            frames.Push(frame);
        }

        public void Pop()
        {
            if (frames.Count > 0)
            {
                frames.Pop();
            }
        }

        public string GetCurrentFrame()
        {
            return frames.Count > 0 ? frames.Peek() : null;
        }
    }
}
