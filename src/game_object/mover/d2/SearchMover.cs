namespace drarira.game_object.mover.d2{
    public class SearchMover : Mover{
        public static MoverInfo create(GameObjectInfo target, float d, int p3, float p4, int p5, float s, float a, float limit){ return null; }
    }
}
