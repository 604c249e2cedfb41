using drarira.util;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Straight line at speed s, changed by a each frame up to limit (a cap when a &gt; 0, a floor
    /// when a &lt; 0, unused when a == 0). endType 2 ends the move after endValue pixels (the last
    /// step is cut so the object stops exactly there); any other endType never ends. The target forms
    /// aim at the target's position when the step starts and then fly straight.
    /// </summary>
    public class BasicMover : Mover
    {
        private static BasicMover handler = new BasicMover();

        // fVal: 0 heading, 1 speed, 2 accel, 3 limit, 4 endValue, 5 current speed, 6 distance,
        // 7/8 direction. iVal: 0 endType. bVal: 0 aim at goTarget.
        public static MoverInfo create(float d, float s)
        {
            return create(d, s, 0, 0, 0, 0);
        }
        public static MoverInfo create(float d, float s, float a)
        {
            return create(d, s, a, a > 0 ? float.MaxValue : float.MinValue, 0, 0);
        }
        public static MoverInfo create(float d, float s, float a, float limit)
        {
            return create(d, s, a, limit, 0, 0);
        }
        public static MoverInfo create(float d, float s, float a, float limit, int endType, float endValue)
        {
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.fVal[0] = d;
            info.fVal[1] = s;
            info.fVal[2] = a;
            info.fVal[3] = limit;
            info.fVal[4] = endValue;
            info.iVal[0] = endType;
            info.bVal[0] = false;
            return info;
        }
        public static MoverInfo create(GameObjectInfo target, float s)
        {
            return create(target, s, 0, 0);
        }
        public static MoverInfo create(GameObjectInfo target, float s, float a, float limit)
        {
            MoverInfo info = create(0, s, a, limit, 0, 0);
            info.goTarget = target;
            info.bVal[0] = true;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.fVal[5] = info.fVal[1];
                info.fVal[6] = 0;
                if (!info.bVal[0])
                {
                    info.fVal[7] = cos(info.fVal[0]);
                    info.fVal[8] = sin(info.fVal[0]);
                }
                else if (info.goTarget != null && info.goTarget.liveFlag)
                {
                    float deg = Util.toDegrees(go.pos.X, go.pos.Y, info.goTarget.pos.X, info.goTarget.pos.Y);
                    info.fVal[7] = cos(deg);
                    info.fVal[8] = sin(deg);
                }
                else
                {
                    // No target to aim at: keep the current heading.
                    info.fVal[7] = go.d.X;
                    info.fVal[8] = go.d.Y;
                }
            }
            float step = info.fVal[5];
            bool end = false;
            if (info.iVal[0] == 2 && info.fVal[6] + step >= info.fVal[4])
            {
                step = info.fVal[4] - info.fVal[6];
                end = true;
            }
            go.d.X = info.fVal[7];
            go.d.Y = info.fVal[8];
            go.d.Z = 0;
            go.pos.X += info.fVal[7] * step;
            go.pos.Y += info.fVal[8] * step;
            info.fVal[6] += step;
            info.fVal[5] = accel(info.fVal[5], info.fVal[2], info.fVal[3]);
            return !end;
        }
    }
}
