using drarira.util;

namespace drarira.game_object.danmaku
{
    /// <summary>
    /// Random scatter: each volley fires n + randInt(nRange) bullets on random headings within range
    /// degrees centred on the base heading (d, or the heading to the player when aim), which turns
    /// by turn after each volley. The next volley comes wait + randInt(waitRange) frames later.
    /// All draws come from Util, so a replay repeats them.
    /// </summary>
    public class DanmakuRandomBaramaki : Danmaku
    {
        private static DanmakuRandomBaramaki handler = new DanmakuRandomBaramaki();

        public static DanmakuInfo create(GameObjectInfo go, float d, float range, float turn, int n, bool aim, int wait, int count, int nRange, int waitRange, float s, float a, float limit, string imageId, int r, int g, int b)
        {
            // iVal: 1 n, 2 nRange, 3 waitRange. fVal: 3 d, 4 range, 5 turn. bVal: 0 aim.
            DanmakuInfo info = create(handler, go, wait, count, s, a, limit, imageId, r, g, b);
            info.iVal[1] = n;
            info.iVal[2] = nRange;
            info.iVal[3] = waitRange;
            info.fVal[3] = d;
            info.fVal[4] = range;
            info.fVal[5] = turn;
            info.bVal[0] = aim;
            return info;
        }

        protected override void fire(DanmakuInfo info)
        {
            float angle = (info.bVal[0] ? aim(info) : info.fVal[3]) + info.fVal[5] * info.nowLoopCount - info.fVal[4] / 2;
            int n = info.iVal[1] + Util.randInt(info.iVal[2]);
            for (int i = 0; i < n; i++)
            {
                shot(info, angle + Util.randFloat(info.fVal[4]));
            }
            info.cnt += Util.randInt(info.iVal[3]);
        }
    }
}
