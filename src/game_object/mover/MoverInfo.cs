using System.Collections.Generic;

namespace drarira.game_object.mover
{
    /// <summary>
    /// Pooled state for one mover. Instances are reused through a stack, as DanmakuInfo does. The
    /// create-time parameters and the running state of each mover live in the value arrays.
    /// </summary>
    public class MoverInfo
    {
        private static Stack<MoverInfo> cache = new Stack<MoverInfo>();
        // True while the instance sits in the pool, so a second dispose does not push it twice.
        private bool cached;
        public Mover handler;
        public GameObjectInfo goInfo;
        public GameObjectInfo goTarget;
        public int cnt;
        public bool firstFlag;
        public int indexSet;
        public int loopCount;
        public int nowLoopCount;
        public List<MoverInfo> list = new List<MoverInfo>();
        public bool[] bVal = new bool[10];
        public int[] iVal = new int[10];
        public float[] fVal = new float[15];
        /// <summary>
        /// Clears the binding, the children and the sequence counters, and marks the mover to
        /// start again on its next move. The value arrays are left for create() to fill.
        /// </summary>
        public void init()
        {
            this.goInfo = null;
            this.goTarget = null;
            this.cnt = 0;
            this.firstFlag = true;
            this.list.Clear();
            this.indexSet = 0;
            this.loopCount = 0;
            this.nowLoopCount = 0;
        }
        public static MoverInfo create()
        {
            MoverInfo info;
            if (cache.Count != 0)
            {
                info = cache.Pop();
            }
            else
            {
                info = new MoverInfo();
                info.init();
            }
            info.cached = false;
            return info;
        }
        /// <summary>
        /// Returns the mover and its children to the pool. Null and an already pooled mover are
        /// ignored.
        /// </summary>
        public static void dispose(MoverInfo info)
        {
            if (info != null && !info.cached)
            {
                foreach (MoverInfo listInfo in info.list)
                {
                    dispose(listInfo);
                }
                info.init();
                info.cached = true;
                cache.Push(info);
            }
        }
    }
}
