using System;
using Microsoft.Xna.Framework;

namespace drarira.game_object.mover
{
    /// <summary>
    /// Base of every mover, and itself the sequence mover: its children run one after another in
    /// the order they were added. A child that ends hands over to the next child on the next frame.
    /// </summary>
    public class Mover
    {
        private static Mover handler = new Mover();

        /// <summary>
        /// An empty sequence. Steps are added with handler.add.
        /// </summary>
        public static MoverInfo create()
        {
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            return info;
        }

        /// <summary>
        /// Moves info.goInfo one frame. Returns false when the motion has ended.
        /// </summary>
        public virtual bool move(MoverInfo info)
        {
            if (info.indexSet >= info.list.Count)
            {
                return false;
            }
            MoverInfo child = info.list[info.indexSet];
            // Children added without setMoverInfo move the sequence's object.
            if (child.goInfo == null)
            {
                child.goInfo = info.goInfo;
            }
            if (!child.handler.move(child))
            {
                info.indexSet++;
                if (info.indexSet >= info.list.Count)
                {
                    // A negative loop count repeats for ever.
                    if (info.loopCount >= 0 && info.nowLoopCount >= info.loopCount)
                    {
                        return false;
                    }
                    info.nowLoopCount++;
                    info.indexSet = 0;
                    foreach (MoverInfo c in info.list)
                    {
                        restart(c);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Appends a step to the sequence.
        /// </summary>
        public virtual void add(MoverInfo parent, MoverInfo child)
        {
            parent.list.Add(child);
        }

        /// <summary>
        /// After the last step the sequence starts again from the first, loop more times
        /// (negative: for ever).
        /// </summary>
        public virtual void setLoop(MoverInfo info, int loop)
        {
            info.loopCount = loop;
        }

        private static void restart(MoverInfo info)
        {
            info.firstFlag = true;
            info.indexSet = 0;
            info.nowLoopCount = 0;
            foreach (MoverInfo c in info.list)
            {
                restart(c);
            }
        }

        /// <summary>
        /// Changes the speed s by a, stopping at limit: a cap when a &gt; 0, a floor when a &lt; 0.
        /// </summary>
        protected static float accel(float s, float a, float limit)
        {
            s += a;
            if ((a > 0 && s > limit) || (a < 0 && s < limit))
            {
                s = limit;
            }
            return s;
        }

        /// <summary>
        /// Sets goInfo.pos and writes the unit heading of the step into goInfo.d. A zero step keeps d.
        /// </summary>
        protected static void moveTo(GameObjectInfo go, float x, float y)
        {
            float dx = x - go.pos.X;
            float dy = y - go.pos.Y;
            float len = (float)Math.Sqrt(dx * dx + dy * dy);
            if (len > 0)
            {
                go.d = new Vector3(dx / len, dy / len, 0);
            }
            go.pos.X = x;
            go.pos.Y = y;
        }

        protected static float cos(float degrees)
        {
            return (float)Math.Cos(MathHelper.ToRadians(degrees));
        }

        protected static float sin(float degrees)
        {
            return (float)Math.Sin(MathHelper.ToRadians(degrees));
        }
    }
}
