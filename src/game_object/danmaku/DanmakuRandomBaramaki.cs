namespace drarira.game_object.danmaku{
    public class DanmakuRandomBaramaki : Danmaku{
        public static DanmakuInfo create(GameObjectInfo go, float p1, float p2, float p3, int p4, bool aim, int wait, int count, int p8, int p9, float s, float a, float limit, string imageId, int r, int g, int b){ return null; }
    }
}
