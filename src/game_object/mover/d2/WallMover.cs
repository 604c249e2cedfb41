namespace drarira.game_object.mover.d2{
    public class WallMover : Mover{
        public static MoverInfo create(float d, bool clockwise, int count, float s, float a, float aLimit){ return null; }
    }
}
