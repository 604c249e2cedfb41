using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.game_object.image{
    public class GameImageSource{
        public Texture2D image;
        public Rectangle? srcRect;
        public int width;
        public int height;
        public GameImageSource(Texture2D image){ }
        public GameImageSource(Texture2D image, int x, int y, int w, int h){ }
    }
}
