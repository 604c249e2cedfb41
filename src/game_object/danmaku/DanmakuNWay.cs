namespace drarira.game_object.danmaku{
    public class DanmakuNWay : Danmaku{
        public static DanmakuInfo create(GameObjectInfo go, int n, float d, float range, float turn, bool aim, int wait, int count, float s, float a, float limit, string imageId, int r, int g, int b){ return null; }
    }
}
