using drarira.manager;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Runs along the field's edges. It flies on heading d; on passing an edge of the field
    /// (0..GameManager.width, 0..GameManager.height) it is put back on that edge and turns to run
    /// along it, clockwise or not. After count turns it flies out through the next edge. iVal[1]
    /// holds the edge it runs along (0 right, 1 bottom, 2 left, 3 top), and bVal[1] is set once an
    /// edge has been reached. Speed s, a and aLimit as in BasicMover. Never ends.
    /// </summary>
    public class WallMover : Mover
    {
        private static WallMover handler = new WallMover();
        private static readonly int[] dirX = { 1, 0, -1, 0 };
        private static readonly int[] dirY = { 0, 1, 0, -1 };

        public static MoverInfo create(float d, bool clockwise, int count, float s, float a, float aLimit)
        {
            // fVal: 0 d, 1 s, 2 a, 3 aLimit, 4 current speed, 5/6 direction.
            // iVal: 0 count, 1 edge, 2 turns made. bVal: 0 clockwise, 1 edge reached.
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.fVal[0] = d;
            info.fVal[1] = s;
            info.fVal[2] = a;
            info.fVal[3] = aLimit;
            info.iVal[0] = count;
            info.bVal[0] = clockwise;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.fVal[4] = info.fVal[1];
                info.fVal[5] = cos(info.fVal[0]);
                info.fVal[6] = sin(info.fVal[0]);
                info.iVal[1] = 0;
                info.iVal[2] = 0;
                info.bVal[1] = false;
            }
            float x = go.pos.X + info.fVal[5] * info.fVal[4];
            float y = go.pos.Y + info.fVal[6] * info.fVal[4];
            int edge = x > GameManager.width ? 0 : y > GameManager.height ? 1 : x < 0 ? 2 : y < 0 ? 3 : -1;
            if (edge >= 0 && info.iVal[2] < info.iVal[0])
            {
                x = System.Math.Min(System.Math.Max(x, 0), GameManager.width);
                y = System.Math.Min(System.Math.Max(y, 0), GameManager.height);
                // The heading along the edge: edge 0 (right) turns to 90 clockwise, to 270 otherwise.
                int k = (edge + (info.bVal[0] ? 1 : 3)) % 4;
                info.fVal[5] = dirX[k];
                info.fVal[6] = dirY[k];
                info.iVal[1] = edge;
                info.iVal[2]++;
                info.bVal[1] = true;
            }
            go.pos.X = x;
            go.pos.Y = y;
            go.d.X = info.fVal[5];
            go.d.Y = info.fVal[6];
            go.d.Z = 0;
            info.fVal[4] = accel(info.fVal[4], info.fVal[2], info.fVal[3]);
            return true;
        }
    }
}
