using System;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Homing. Starts on heading d; each frame of the search the heading vector is pulled toward
    /// the target: new heading = heading + pow * (unit vector to the target), turned by at most
    /// turnLimit degrees. Speed s, a and limit as in BasicMover. Without a live target the heading
    /// is kept. Never ends.
    /// </summary>
    public class SearchMover : Mover
    {
        private static SearchMover handler = new SearchMover();

        /// <param name="turnLimit">largest turn per frame in degrees, -1 for none</param>
        /// <param name="pow">pull toward the target (1 turns halfway to it each frame)</param>
        /// <param name="searchTime">frames of homing, -1 for ever; then it flies straight</param>
        public static MoverInfo create(GameObjectInfo target, float d, int turnLimit, float pow, int searchTime, float s, float a, float limit)
        {
            // fVal: 0 heading, 1 pow, 2 speed, 3 accel, 4 limit, 5 current speed, 6/7 direction.
            // iVal: 0 turnLimit, 1 searchTime.
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.goTarget = target;
            info.fVal[0] = d;
            info.fVal[1] = pow;
            info.fVal[2] = s;
            info.fVal[3] = a;
            info.fVal[4] = limit;
            info.iVal[0] = turnLimit;
            info.iVal[1] = searchTime;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.cnt = 0;
                info.fVal[5] = info.fVal[2];
                info.fVal[6] = cos(info.fVal[0]);
                info.fVal[7] = sin(info.fVal[0]);
            }
            GameObjectInfo t = info.goTarget;
            if (t != null && t.liveFlag && (info.iVal[1] < 0 || info.cnt < info.iVal[1]))
            {
                float tx = t.pos.X - go.pos.X;
                float ty = t.pos.Y - go.pos.Y;
                float tl = (float)Math.Sqrt(tx * tx + ty * ty);
                if (tl > 0)
                {
                    float hx = info.fVal[6] + info.fVal[1] * tx / tl;
                    float hy = info.fVal[7] + info.fVal[1] * ty / tl;
                    if (hx * hx + hy * hy < 1e-6f)
                    {
                        // The target lies straight behind: turn to it.
                        hx = tx;
                        hy = ty;
                    }
                    float now = (float)Math.Atan2(info.fVal[7], info.fVal[6]);
                    float turn = (float)Math.IEEERemainder(Math.Atan2(hy, hx) - now, 2 * Math.PI);
                    float max = (float)(info.iVal[0] * Math.PI / 180);
                    if (info.iVal[0] >= 0 && Math.Abs(turn) > max)
                    {
                        turn = Math.Sign(turn) * max;
                    }
                    info.fVal[6] = (float)Math.Cos(now + turn);
                    info.fVal[7] = (float)Math.Sin(now + turn);
                }
            }
            go.d.X = info.fVal[6];
            go.d.Y = info.fVal[7];
            go.d.Z = 0;
            go.pos.X += info.fVal[6] * info.fVal[5];
            go.pos.Y += info.fVal[7] * info.fVal[5];
            info.fVal[5] = accel(info.fVal[5], info.fVal[3], info.fVal[4]);
            info.cnt++;
            return true;
        }
    }
}
