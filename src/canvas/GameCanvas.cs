using Microsoft.Xna.Framework.Content;

namespace drarira.canvas{
    /// <summary>
    /// Base of every screen. GameManager calls init on its loader thread, initSound at the swap,
    /// then action and paint every frame, and destroy before the next screen's init.
    /// </summary>
    public abstract class GameCanvas{
        public abstract void init(ContentManager content);
        public abstract void initSound();
        public abstract void action();
        public abstract void paint();
        public abstract void destroy();
    }
}
