namespace drarira.game_object.mover.d2{
    public class StopMover : Mover{
        public static MoverInfo create(int frames){ return null; }
    }
}
