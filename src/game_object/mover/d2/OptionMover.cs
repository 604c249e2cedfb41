using drarira.util;

namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Follows target: each frame it moves toward target.pos + (offsetX, offsetY) by at most s
    /// pixels. It waits while the target is not alive. Never ends.
    /// </summary>
    public class OptionMover : Mover
    {
        private static OptionMover handler = new OptionMover();

        public static MoverInfo create(GameObjectInfo target, float offsetX, float offsetY, float s)
        {
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.goTarget = target;
            info.fVal[0] = offsetX;
            info.fVal[1] = offsetY;
            info.fVal[2] = s;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            GameObjectInfo go = info.goInfo;
            GameObjectInfo t = info.goTarget;
            if (t != null && t.liveFlag)
            {
                float x = t.pos.X + info.fVal[0];
                float y = t.pos.Y + info.fVal[1];
                float len = Util.length(go.pos.X, go.pos.Y, x, y);
                if (len > info.fVal[2])
                {
                    x = go.pos.X + (x - go.pos.X) * info.fVal[2] / len;
                    y = go.pos.Y + (y - go.pos.Y) * info.fVal[2] / len;
                }
                moveTo(go, x, y);
            }
            return true;
        }
    }
}
