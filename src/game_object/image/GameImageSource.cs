using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace drarira.game_object.image{
    /// <summary>
    /// One registered picture: a texture and, for a cell of a sheet, the rectangle cut from it.
    /// width and height are the rectangle's size, or the texture's when the whole texture is used.
    /// </summary>
    public class GameImageSource{
        public Texture2D image;
        public Rectangle? srcRect;
        public int width;
        public int height;

        /// <summary>The whole texture; srcRect stays null.</summary>
        public GameImageSource(Texture2D image){
            this.image = image;
            this.width = image.Width;
            this.height = image.Height;
        }

        /// <summary>The w x h cell at (x, y) of the texture.</summary>
        public GameImageSource(Texture2D image, int x, int y, int w, int h){
            this.image = image;
            this.srcRect = new Rectangle(x, y, w, h);
            this.width = w;
            this.height = h;
        }
    }
}
