using drarira.util;
using drarira.game_object.mover.d2;

namespace drarira.game_object.danmaku
{
    /// <summary>
    /// Base of the danmaku patterns. play fires a volley on its first call and then every wait
    /// frames (iVal[0]), loopCount volleys in all, and returns false after the last one. fVal[0..2]
    /// hold the bullets' speed, acceleration and limit.
    /// </summary>
    public class Danmaku
    {
        public virtual bool play(DanmakuInfo info)
        {
            if (info.cnt-- > 0)
            {
                return true;
            }
            info.cnt = info.iVal[0] - 1;
            fire(info);
            return ++info.nowLoopCount < info.loopCount;
        }

        /// <summary>
        /// One volley. nowLoopCount is the number of volleys fired before it.
        /// </summary>
        protected virtual void fire(DanmakuInfo info)
        {
        }

        /// <summary>
        /// Takes a pooled DanmakuInfo and sets the fields that DanmakuInfo.init leaves alone.
        /// </summary>
        protected static DanmakuInfo create(Danmaku handler, GameObjectInfo go, int wait, int count, float s, float a, float limit, string imageId, int r, int g, int b)
        {
            DanmakuInfo info = DanmakuInfo.create();
            info.handler = handler;
            info.goInfo = go;
            info.goTarget = GameObjectManager.player;
            info.cnt = 0;
            info.loopCount = count;
            info.iVal[0] = wait;
            info.fVal[0] = s;
            info.fVal[1] = a;
            info.fVal[2] = limit;
            info.imageId = imageId;
            info.colorR = r;
            info.colorG = g;
            info.colorB = b;
            return info;
        }

        /// <summary>
        /// One enemy bullet from the shooter's current position on heading angle.
        /// </summary>
        protected static void shot(DanmakuInfo info, float angle)
        {
            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.goInfo.pos.X, info.goInfo.pos.Y,
                BasicMover.create(angle, info.fVal[0], info.fVal[1], info.fVal[2]),
                info.imageId, (byte)info.colorR, (byte)info.colorG, (byte)info.colorB);
        }

        /// <summary>
        /// Heading from the shooter to the target.
        /// </summary>
        protected static float aim(DanmakuInfo info)
        {
            return Util.toDegrees(info.goInfo.pos.X, info.goInfo.pos.Y, info.goTarget.pos.X, info.goTarget.pos.Y);
        }
    }
}
