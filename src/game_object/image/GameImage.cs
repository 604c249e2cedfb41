using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.graphics;

namespace drarira.game_object.image{
    /// <summary>
    /// The sprite state of one object: which source it shows and its scale, rotation, colour,
    /// frame and afterimage trail. Instances are pooled: create takes one from the pool, dispose
    /// gives it back, and disposeAll gives back every instance ever made (screen teardown).
    /// </summary>
    public class GameImage{
        private static Stack<GameImage> cache = new Stack<GameImage>();
        private static List<GameImage> instanceList = new List<GameImage>();

        /// <summary>The source id; a text image has none (set it to null and msg to turn a sprite into text).</summary>
        public string id;
        /// <summary>The text drawn instead of the source when id is null.</summary>
        public string msg;
        /// <summary>The unscaled size of one frame (for a text image: its length in font cells by the cell height).</summary>
        public int width;
        public int height;

        private GameImageSource src;
        private float scaleX, scaleY;
        private float rot;
        private byte a, r, g, b;
        private int frame;
        private Vector3[] blurPos;
        private int blurSize;

        private static GameImage take(){
            GameImage image;
            if (cache.Count != 0){
                image = cache.Pop();
            }else{
                image = new GameImage();
                instanceList.Add(image);
            }
            image.scaleX = image.scaleY = 1;
            image.rot = 0;
            image.a = image.r = image.g = image.b = 255;
            image.frame = 0;
            image.blurPos = null;
            image.blurSize = 0;
            return image;
        }

        /// <summary>
        /// A fresh image of the source id, looked up in GameImageSourceMap.sub first, then in master.
        /// An id registered in neither is a missing registration: it throws KeyNotFoundException.
        /// </summary>
        public static GameImage create(string id){
            GameImageSource src = GameImageSourceMap.sub.get(id) ?? GameImageSourceMap.master.get(id)
                ?? throw new KeyNotFoundException("image id not registered: " + id);
            GameImage image = take();
            image.id = id;
            image.msg = null;
            image.src = src;
            image.width = src.width;
            image.height = src.height;
            return image;
        }

        /// <summary>A fresh text image of msg, drawn centred with the master font.</summary>
        public static GameImage createMsg(string msg){
            GameImageSource font = GameImageSourceMap.master.get("font_A");
            GameImage image = take();
            image.id = null;
            image.msg = msg;
            image.src = null;
            image.width = msg.Length * font.width;
            image.height = font.height;
            return image;
        }

        /// <summary>Gives image back to the pool; null is ignored.</summary>
        public static void dispose(GameImage image){
            if (image != null){
                cache.Push(image);
            }
        }

        /// <summary>Gives every instance back to the pool, whoever still holds it.</summary>
        public static void disposeAll(){
            cache.Clear();
            foreach (GameImage image in instanceList){
                cache.Push(image);
            }
        }

        /// <summary>
        /// Draws the image centred at (pos.X, pos.Y), after its afterimage trail if blur is on.
        /// A text image (id null, msg set) is drawn as a string at scaleX; rotation does not apply to it.
        /// </summary>
        public void draw(Vector3 pos){
            // Farthest copy first, so the nearer ones and the image itself lie on top.
            for (int i = blurSize - 1; i >= 0; i--){
                drawAt(blurPos[i], blurAlpha(i));
            }
            drawAt(pos, a);
        }

        private void drawAt(Vector3 pos, byte alpha){
            if (id == null && msg != null){
                Sprite3D.drawString(msg, pos.X, pos.Y, r, g, b, alpha, scaleX, Sprite3D.CENTER);
            }else{
                Rectangle rect = frameRect();
                Sprite3D.drawImage(src.image, pos.X, pos.Y, rect.X, rect.Y, rect.Width, rect.Height,
                    r, g, b, alpha, 0, 0, MathHelper.ToRadians(rot), scaleX, scaleY);
            }
        }

        /// <summary>
        /// The rectangle of the current frame, which draw cuts from the texture. Frame n is the source
        /// moved n widths to the right. When the texture holds frame 0, frames that would cross its
        /// right edge go on at the next row (y + height), starting from the left on the same column
        /// grid, as the font sheet is laid out. When it does not (a 1x1 placeholder texture), frames
        /// just keep moving along X.
        /// </summary>
        public Rectangle frameRect(){
            Rectangle rect = src.srcRect ?? new Rectangle(0, 0, src.width, src.height);
            if (rect.Right <= src.image.Width){
                int left = rect.X % rect.Width;
                int perRow = (src.image.Width - left) / rect.Width;
                int column = rect.X / rect.Width + frame;
                rect.X = left + column % perRow * rect.Width;
                rect.Y += column / perRow * rect.Height;
            }else{
                rect.X += frame * rect.Width;
            }
            return rect;
        }

        /// <summary>
        /// The alpha of trail copy i (0 is the nearest): the image's alpha times (n - i) / (n + 1)
        /// for a trail of n, so it fades with distance; 0 past the trail or with blur off.
        /// </summary>
        public byte blurAlpha(int i){
            return i < blurSize ? (byte)(a * (blurSize - i) / (blurSize + 1)) : (byte)0;
        }

        /// <summary>Absolute scale on both axes.</summary>
        public void scale(float s){
            scaleX = scaleY = s;
        }

        public void scale(float sx, float sy){
            scaleX = sx;
            scaleY = sy;
        }

        /// <summary>Absolute rotation in degrees.</summary>
        public void rotate(float deg){
            rot = deg;
        }

        public void alpha(byte a){
            this.a = a;
        }

        public void color(byte r, byte g, byte b){
            this.r = r;
            this.g = g;
            this.b = b;
        }

        /// <summary>Alpha first, then the colour.</summary>
        public void color(byte a, byte r, byte g, byte b){
            this.a = a;
            color(r, g, b);
        }

        /// <summary>Shows frame number frame (absolute); see frameRect.</summary>
        public void animate(int frame){
            this.frame = frame;
        }

        /// <summary>
        /// From now on draw also draws copies at oldPos[0..n-1] (0 nearest) with fading alpha. The
        /// array is kept, not copied, so the caller may go on updating it. blur(null, 0) turns it off.
        /// The positions are drawn as given, like draw's pos.
        /// </summary>
        public void blur(Vector3[] oldPos, int n){
            blurPos = oldPos;
            blurSize = n;
        }
    }
}
