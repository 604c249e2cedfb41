using Microsoft.Xna.Framework;

namespace drarira.game_object.image{
    public class GameImage{
        public string id;
        public string msg;
        public int width;
        public int height;
        public static GameImage create(string id){ return null; }
        public static GameImage createMsg(string msg){ return null; }
        public static void dispose(GameImage image){ }
        public static void disposeAll(){ }
        public void draw(Vector3 pos){ }
        public void scale(float s){ }
        public void scale(float sx, float sy){ }
        public void rotate(float deg){ }
        public void alpha(byte a){ }
        public void color(byte r, byte g, byte b){ }
        public void color(byte a, byte r, byte g, byte b){ }
        public void animate(int frame){ }
        public void blur(Vector3[] oldPos, int n){ }
    }
}
