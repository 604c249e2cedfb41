/*
 * Pools DanmakuInfo objects. createCache fills a stack with 100 instances once, and create pops
 * one or makes a new one. dispose returns an instance and, recursively, every instance in its
 * list. instanceList records each instance ever made, so disposeAll can put all of them back on
 * the stack at once, whether in use or not.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using drarira.effect;
using drarira.sound;

namespace drarira.game_object.danmaku
{
    /// <summary>
    /// init resets only the listener fields, firstFlag, list, indexSet and the loop counters.
    /// handler, goInfo, goTarget, cnt, the value arrays, imageId and the colors keep old values
    /// across reuse, so whoever takes an instance from create must set them.
    /// </summary>
    public class DanmakuInfo
    {
        private const int CACHE_SIZE = 100;
        /// <summary>
        /// Makes createCache add its 100 instances only on the first call.
        /// </summary>
        private static bool cacheFirst = true;
        private static Stack<DanmakuInfo> cache = new Stack<DanmakuInfo>();
        /// <summary>
        /// Each instance ever created is added here exactly once, by createCache or create;
        /// disposeAll depends on this.
        /// </summary>
        private static List<DanmakuInfo> instanceList = new List<DanmakuInfo>();
        public Danmaku handler;
        public DanmakuListener danmakuListener;
        public String danmakuListenerId;
        public GameObjectInfo goInfo;
        public GameObjectInfo goTarget;
        public int cnt;
        public bool firstFlag;
        public int indexSet;
        public int loopCount;
        public int nowLoopCount;
        /// <summary>
        /// Entries owned by this one; dispose sends them back to the pool along with it.
        /// </summary>
        public List<DanmakuInfo> list = new List<DanmakuInfo>();
        public bool[] bVal = new bool[10];
        public int[] iVal = new int[10];
        public float[] fVal = new float[15];
        public String imageId;
        public int colorR;
        public int colorG;
        public int colorB;
        public void init()
        {
            this.danmakuListenerId = null;
            this.danmakuListener = null;
            this.firstFlag = true;
            this.list.Clear();
            this.indexSet = 0;
            this.loopCount = 0;
            this.nowLoopCount = 0;
        }
        public static void createCache()
        {
            if (cacheFirst)
            {
                cacheFirst = false;
                for (int i = 0; i < CACHE_SIZE; i++)
                {
                    DanmakuInfo info = new DanmakuInfo();
                    info.init();
                    instanceList.Add(info);
                    cache.Push(info);
                }
            }
        }
        public static DanmakuInfo create()
        {
            DanmakuInfo info;
            // When the pool is empty a new instance is made, so create() never fails. Later
            // dispose() calls grow the pool past CACHE_SIZE.
            if (cache.Count != 0)
            {
                info = cache.Pop();
            }
            else
            {
                info = new DanmakuInfo();
                info.init();
                instanceList.Add(info);
            }
            return info;
        }
        public static void dispose(DanmakuInfo info)
        {
            if (info != null)
            {
                // The children are returned first because init then clears the list. In the other
                // order, they would never reach the pool.
                foreach (DanmakuInfo listInfo in info.list)
                {
                    dispose(listInfo);
                }
                info.init();
                cache.Push(info);
            }
        }
        public static void disposeAll()
        {
            // The stack is emptied and refilled from instanceList, so each instance appears in it
            // once, whatever was popped or pushed before. Instances still held by callers will be
            // handed out again by create.
            cache.Clear();
            foreach (DanmakuInfo info in instanceList)
            {
                info.init();
                cache.Push(info);
            }
        }
    }
}
