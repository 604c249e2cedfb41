namespace drarira.game_object.mover.d2{
    public class MugenMover : Mover{
        public static MoverInfo create(float cx, float cy, float w, float h, int period){ return null; }
    }
}
