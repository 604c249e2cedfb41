using System;
using drarira.util;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Curve from the start position to (x, y): a quadratic Bezier whose control point lies
    /// curvePow pixels from the start, on the heading to (x, y) turned by turnD degrees. It travels
    /// s pixels a frame (s changes by a up to aLimit) and ends on arrival.
    /// </summary>
    public class SplineMover : Mover
    {
        private static SplineMover handler = new SplineMover();

        public static MoverInfo create(float x, float y, float s, float a, float aLimit, int turnD, float curvePow)
        {
            // fVal: 0/1 end, 2 s, 3 a, 4 aLimit, 5 curvePow, 6/7 start, 8/9 control point,
            // 10 curve parameter t, 11 current speed. iVal: 0 turnD.
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.fVal[0] = x;
            info.fVal[1] = y;
            info.fVal[2] = s;
            info.fVal[3] = a;
            info.fVal[4] = aLimit;
            info.fVal[5] = curvePow;
            info.iVal[0] = turnD;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            float[] v = info.fVal;
            if (info.firstFlag)
            {
                info.firstFlag = false;
                v[6] = go.pos.X;
                v[7] = go.pos.Y;
                float deg = Util.toDegrees(v[6], v[7], v[0], v[1]) + info.iVal[0];
                v[8] = v[6] + v[5] * cos(deg);
                v[9] = v[7] + v[5] * sin(deg);
                v[10] = 0;
                v[11] = v[2];
            }
            float t = v[10];
            // Derivative of the curve at t; the parameter advances by speed / |derivative|.
            float dx = 2 * (1 - t) * (v[8] - v[6]) + 2 * t * (v[0] - v[8]);
            float dy = 2 * (1 - t) * (v[9] - v[7]) + 2 * t * (v[1] - v[9]);
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            t = len > 0 ? t + v[11] / len : 1;
            if (t > 1)
            {
                t = 1;
            }
            v[10] = t;
            moveTo(go,
                (1 - t) * (1 - t) * v[6] + 2 * (1 - t) * t * v[8] + t * t * v[0],
                (1 - t) * (1 - t) * v[7] + 2 * (1 - t) * t * v[9] + t * t * v[1]);
            v[11] = accel(v[11], v[3], v[4]);
            return t < 1;
        }
    }
}
