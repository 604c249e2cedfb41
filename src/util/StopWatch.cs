/*
 * Accumulates elapsed milliseconds per named measurement, keeping one shared instance per name in
 * a static map. Callers pair start and stop with the same name. Each stop adds the time since the
 * last start, and the total is written to the console once every sixty stops for that name.
 */
using System;
using System.Collections.Generic;

namespace drarira.util
{
    public class StopWatch
    {
        private const int INTERVAL = 60; //表示する間隔(回数)

        /// <summary>
        /// Keyed by the name passed to start and stop; entries are added on first use and never
        /// removed.
        /// </summary>
        private static Dictionary<string, StopWatch> map = new Dictionary<string, StopWatch>();

        private string name;   //名前
        private long totalTime = 0;   //合計時間
        private long startTime;   //計測開始時間
        private int intervalCnt = 0;   //カウンタ

        /**
         * @param name
         */
        private StopWatch(String name)
        {
            this.name = name;
            this.totalTime = 0;
            this.intervalCnt = 0;
        }

        /**
         * 計測開始
         * 
         * @param name
         */
        public static void start(String name)
        {
            StopWatch sw;
            if (map.ContainsKey(name))
            {
                // 指定した名前が見つかる場合
                sw = map[name];
            }
            else
            {
                // 指定した名前が見つからない場合
                sw = new StopWatch(name);
                map[name] = sw;
            }
            // A second start before stop simply moves the start point, discarding the earlier one.
            sw.startTime = Environment.TickCount;
        }

        /**
         * 計測終了
         * 
         * @param name
         */
        public static void stop(String name)
        {
            StopWatch sw;
            if (map.ContainsKey(name))
            {
                // 指定した名前が見つかる場合
                sw = map[name];
            }
            else
            {
                // 指定した名前が見つからない場合
                sw = new StopWatch(name);
                map[name] = sw;
            }
            // TickCount counts milliseconds, so a start at 1000 and a stop at 1250 add 250 to the
            // running total.
            sw.totalTime += Environment.TickCount - sw.startTime;
            // A total prints on every 60th stop and covers those 60 measurements.
            if (++sw.intervalCnt >= StopWatch.INTERVAL)
            {
                // 指定した回数になったら
                // 標準出力に表示する

                Console.WriteLine("[SW] (" + sw.name + "):" + sw.totalTime);
                // Clearing both fields makes the next printed value cover only the following sixty
                // stops.
                sw.intervalCnt = 0;
                sw.totalTime = 0;
            }
        }
    }
}
