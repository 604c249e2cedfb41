namespace drarira.game_object.mover.d2{
    public class SplineMover : Mover{
        public static MoverInfo create(float x, float y, float s, float a, float aLimit, int turnD, float curvePow){ return null; }
    }
}
