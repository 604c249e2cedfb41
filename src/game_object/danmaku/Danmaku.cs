namespace drarira.game_object.danmaku{
    public class Danmaku{
        public virtual bool play(DanmakuInfo info){ return false; }
    }
}
