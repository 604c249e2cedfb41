namespace drarira.game_object.danmaku{
    public class DanmakuPlayerTarget : Danmaku{
        public static DanmakuInfo create(GameObjectInfo go, int wait, int count, float s, float a, float limit, string imageId, int r, int g, int b){ return null; }
    }
}
