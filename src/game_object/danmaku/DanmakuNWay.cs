namespace drarira.game_object.danmaku
{
    /// <summary>
    /// n bullets a volley, fanned over range degrees centred on the base heading (d, or the heading
    /// to the player when aim). A range of 360 spaces them evenly round the circle from the base
    /// heading. The base heading turns by turn after each volley.
    /// </summary>
    public class DanmakuNWay : Danmaku
    {
        private static DanmakuNWay handler = new DanmakuNWay();

        public static DanmakuInfo create(GameObjectInfo go, int n, float d, float range, float turn, bool aim, int wait, int count, float s, float a, float limit, string imageId, int r, int g, int b)
        {
            // iVal: 1 n. fVal: 3 d, 4 range, 5 turn. bVal: 0 aim.
            DanmakuInfo info = create(handler, go, wait, count, s, a, limit, imageId, r, g, b);
            info.iVal[1] = n;
            info.fVal[3] = d;
            info.fVal[4] = range;
            info.fVal[5] = turn;
            info.bVal[0] = aim;
            return info;
        }

        protected override void fire(DanmakuInfo info)
        {
            int n = info.iVal[1];
            float range = info.fVal[4];
            float angle = (info.bVal[0] ? aim(info) : info.fVal[3]) + info.fVal[5] * info.nowLoopCount;
            float step = range >= 360 ? range / n : n > 1 ? range / (n - 1) : 0;
            if (range < 360)
            {
                angle -= step * (n - 1) / 2;
            }
            for (int i = 0; i < n; i++)
            {
                shot(info, angle + step * i);
            }
        }
    }
}
