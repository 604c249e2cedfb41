namespace drarira.game_object.mover.d2{
    public class OptionMover : Mover{
        public static MoverInfo create(GameObjectInfo target, float offsetX, float offsetY, float s){ return null; }
    }
}
