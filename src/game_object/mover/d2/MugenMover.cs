using System;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Endless figure-eight (the mugen sign) w wide and h high around (cx, cy), one lap every period
    /// frames: x = cx + w/2 sin(2 pi t/period), y = cy + h/2 sin(4 pi t/period). It starts at the
    /// centre, so a mover that starts where the object stands does not jump.
    /// </summary>
    public class MugenMover : Mover
    {
        private static MugenMover handler = new MugenMover();

        public static MoverInfo create(float cx, float cy, float w, float h, int period)
        {
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.fVal[0] = cx;
            info.fVal[1] = cy;
            info.fVal[2] = w;
            info.fVal[3] = h;
            info.iVal[0] = period;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.cnt = 0;
            }
            info.cnt = (info.cnt + 1) % info.iVal[0];
            double p = 2 * Math.PI * info.cnt / info.iVal[0];
            moveTo(info.goInfo,
                info.fVal[0] + info.fVal[2] / 2 * (float)Math.Sin(p),
                info.fVal[1] + info.fVal[3] / 2 * (float)Math.Sin(2 * p));
            return true;
        }
    }
}
