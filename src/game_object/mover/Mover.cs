namespace drarira.game_object.mover{
    public class Mover{
        public static MoverInfo create(){ return MoverInfo.create(); }
        public virtual bool move(MoverInfo info){ return false; }
        public virtual void add(MoverInfo parent, MoverInfo child){ }
        public virtual void setLoop(MoverInfo info, int loop){ }
    }
}
