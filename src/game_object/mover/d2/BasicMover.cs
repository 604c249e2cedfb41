namespace drarira.game_object.mover.d2{
    public class BasicMover : Mover{
        public static MoverInfo create(float d, float s){ return null; }
        public static MoverInfo create(float d, float s, float a){ return null; }
        public static MoverInfo create(float d, float s, float a, float limit){ return null; }
        public static MoverInfo create(float d, float s, float a, float limit, int endType, float endValue){ return null; }
        public static MoverInfo create(GameObjectInfo target, float s){ return null; }
        public static MoverInfo create(GameObjectInfo target, float s, float a, float limit){ return null; }
    }
}
