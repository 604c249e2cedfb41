using System;
using Microsoft.Xna.Framework;
using drarira.game_object;
using drarira.game_object.mover;

namespace drarira.util{
    /// <summary>
    /// Shared helpers. All game randomness comes from one generator with a fixed seed, so a replay,
    /// which stores only the inputs, repeats the recorded game after randReset.
    /// </summary>
    public class Util{
        private const int SEED = 20081231;
        private static Random random = new Random(SEED);

        public static void randReset(){
            random = new Random(SEED);
        }

        // 0..max inclusive
        public static int randInt(int max){
            return random.Next(max + 1);
        }

        public static float randFloat(float max){
            return (float)random.NextDouble() * max;
        }

        public static float randFloat(float min, float max){
            return min + (float)random.NextDouble() * (max - min);
        }

        // Heading from (x1,y1) to (x2,y2) in degrees: 0 = right, 90 = down.
        public static float toDegrees(float x1, float y1, float x2, float y2){
            return MathHelper.ToDegrees((float)Math.Atan2(y2 - y1, x2 - x1));
        }

        // Heading of a direction vector in 0..360.
        public static float toDegrees(Vector2 v){
            float deg = toDegrees(0, 0, v.X, v.Y);
            return deg < 0 ? deg + 360 : deg;
        }

        public static float length(float x1, float y1, float x2, float y2){
            return (float)Math.Sqrt((x2 - x1) * (x2 - x1) + (y2 - y1) * (y2 - y1));
        }

        // Binds the mover and its children to the object it moves.
        public static MoverInfo setMoverInfo(MoverInfo moverInfo, GameObjectInfo goInfo){
            moverInfo.goInfo = goInfo;
            foreach(MoverInfo child in moverInfo.list){
                setMoverInfo(child, goInfo);
            }
            return moverInfo;
        }
    }
}
