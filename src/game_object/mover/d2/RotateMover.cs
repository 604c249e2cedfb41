namespace drarira.game_object.mover.d2{
    public class RotateMover : Mover{
        public static MoverInfo create(GameObjectInfo center, float d, float s, float a, float aLimit, float rs, float ra, float raLimit, int endType, float endValue){ return null; }
    }
}
