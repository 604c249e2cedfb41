using System;
using drarira.util;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Orbit around center, following it as it moves. The angle starts at the object's angle
    /// around the centre plus d and turns by s degrees a frame (the sign of s is the direction; its
    /// size changes by a up to aLimit). The radius starts at the object's distance from the centre
    /// and grows by rs a frame (rs changes by ra up to raLimit). End types: 0 never, 1 after endValue
    /// frames, 2 after endValue pixels of path around the centre.
    /// </summary>
    public class RotateMover : Mover
    {
        private static RotateMover handler = new RotateMover();

        public static MoverInfo create(GameObjectInfo center, float d, float s, float a, float aLimit, float rs, float ra, float raLimit, int endType, float endValue)
        {
            // fVal: 0 d, 1 s, 2 a, 3 aLimit, 4 rs, 5 ra, 6 raLimit, 7 endValue, 8 angle, 9 radius,
            // 10 angular speed, 11 radial speed, 12 path length. iVal: 0 endType.
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.goTarget = center;
            info.fVal[0] = d;
            info.fVal[1] = s;
            info.fVal[2] = a;
            info.fVal[3] = aLimit;
            info.fVal[4] = rs;
            info.fVal[5] = ra;
            info.fVal[6] = raLimit;
            info.fVal[7] = endValue;
            info.iVal[0] = endType;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            GameObjectInfo c = info.goTarget;
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.cnt = 0;
                info.fVal[8] = Util.toDegrees(c.pos.X, c.pos.Y, go.pos.X, go.pos.Y) + info.fVal[0];
                info.fVal[9] = Util.length(c.pos.X, c.pos.Y, go.pos.X, go.pos.Y);
                info.fVal[10] = Math.Abs(info.fVal[1]);
                info.fVal[11] = info.fVal[4];
                info.fVal[12] = 0;
            }
            float oldX = info.fVal[9] * cos(info.fVal[8]);
            float oldY = info.fVal[9] * sin(info.fVal[8]);
            info.fVal[8] = (info.fVal[8] + (info.fVal[1] < 0 ? -info.fVal[10] : info.fVal[10])) % 360;
            info.fVal[9] += info.fVal[11];
            float x = info.fVal[9] * cos(info.fVal[8]);
            float y = info.fVal[9] * sin(info.fVal[8]);
            moveTo(go, c.pos.X + x, c.pos.Y + y);
            info.fVal[12] += Util.length(oldX, oldY, x, y);
            info.fVal[10] = accel(info.fVal[10], info.fVal[2], info.fVal[3]);
            info.fVal[11] = accel(info.fVal[11], info.fVal[5], info.fVal[6]);
            info.cnt++;
            if (info.iVal[0] == 1)
            {
                return info.cnt < info.fVal[7];
            }
            if (info.iVal[0] == 2)
            {
                return info.fVal[12] < info.fVal[7];
            }
            return true;
        }
    }
}
