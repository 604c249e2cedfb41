using System.Collections.Generic;

using Microsoft.Xna.Framework;

using drarira.bounding;
using drarira.game_object.danmaku;
using drarira.manager;
using drarira.shooting_info;

namespace drarira.game_object
{
    /// <summary>
    /// Owns every game object: the player, player shots, the player's magic, enemies, enemy
    /// bullets and two effect layers. Each list has its own pool, so the player's info is never
    /// handed out as another object while <see cref="player"/> still points at it.
    ///
    /// One frame (<see cref="action"/>):
    /// 1. action: handler.action(info) for every object, lists in the order player, player shots,
    ///    magic, enemies, enemy bullets, effect, effect2. Objects created during the pass are
    ///    appended and act in the same pass if their list is not finished yet. While
    ///    ShootingInfo.magicStopFlag is set, enemy bullets still act but keep their positions.
    /// 2. collisions (Bounding.judge, mutual damage a.hp -= b.attack; b.hp -= a.attack; an object
    ///    whose hp is already 0 or less hits nothing): player shots x enemies, magic x enemy
    ///    bullets, enemy bullets x player, enemies x player. Effects never collide.
    /// 3. removal: every object where handler.isDeath and then handler.death both return true,
    ///    so a hit that brings hp to 0 is removed in the same frame.
    ///
    /// Draw order (<see cref="paint"/>), bottom to top: effect, effect2, enemies, magic, player
    /// shots, player, enemy bullets (enemy bullets on top so they stay visible).
    /// </summary>
    public class GameObjectManager
    {
        /// <summary>The player's info. It stays set (with liveFlag false) after a miss or clear().</summary>
        public static GameObjectInfo player;
        private static List<GameObjectInfo> playerList = new List<GameObjectInfo>();
        private static List<GameObjectInfo> playerBList = new List<GameObjectInfo>();
        private static List<GameObjectInfo> playerMagicList = new List<GameObjectInfo>();
        public static List<GameObjectInfo> enemyList = new List<GameObjectInfo>();
        public static List<GameObjectInfo> enemyBList = new List<GameObjectInfo>();
        private static List<GameObjectInfo> effectList = new List<GameObjectInfo>();
        private static List<GameObjectInfo> effect2List = new List<GameObjectInfo>();

        // Lists in action order; pools[n] belongs to lists[n].
        private static List<GameObjectInfo>[] lists = new List<GameObjectInfo>[] {
            playerList, playerBList, playerMagicList, enemyList, enemyBList, effectList, effect2List };
        private static Stack<GameObjectInfo>[] pools = new Stack<GameObjectInfo>[] {
            new Stack<GameObjectInfo>(), new Stack<GameObjectInfo>(), new Stack<GameObjectInfo>(),
            new Stack<GameObjectInfo>(), new Stack<GameObjectInfo>(), new Stack<GameObjectInfo>(),
            new Stack<GameObjectInfo>() };

        // Lists in draw order, bottom first.
        private static List<GameObjectInfo>[] paintLists = new List<GameObjectInfo>[] {
            effectList, effect2List, enemyList, playerMagicList, playerBList, playerList, enemyBList };

        /// <summary>Fills the danmaku cache and empties every list.</summary>
        public static void init()
        {
            DanmakuInfo.createCache();
            clear();
        }

        /// <summary>Recycles every object. player keeps pointing at its last info.</summary>
        public static void clear()
        {
            for (int n = 0; n < lists.Length; n++)
            {
                foreach (GameObjectInfo info in lists[n])
                {
                    info.init();
                    pools[n].Push(info);
                }
                lists[n].Clear();
            }
        }

        public static GameObjectInfo createPlayerInfo()
        {
            player = create(0);
            return player;
        }

        public static GameObjectInfo createPlayerBInfo() { return create(1); }

        public static GameObjectInfo createPlayerMagicInfo() { return create(2); }

        public static GameObjectInfo createEnemyInfo() { return create(3); }

        /// <summary>Also counts the bullet into ShootingInfo.enemyBulletTotal.</summary>
        public static GameObjectInfo createEnemyBInfo()
        {
            ShootingInfo.enemyBulletTotal++;
            return create(4);
        }

        public static GameObjectInfo createEffectInfo() { return create(5); }

        public static GameObjectInfo createEffect2Info() { return create(6); }

        private static GameObjectInfo create(int n)
        {
            GameObjectInfo info = pools[n].Count > 0 ? pools[n].Pop() : new GameObjectInfo();
            info.init();
            info.liveFlag = true;
            lists[n].Add(info);
            return info;
        }

        /// <summary>
        /// Removes info from its list at once and recycles it. The handler's death() is not run and
        /// a parent's children list is not touched. An info that is in no list is left alone.
        /// </summary>
        public static void death(GameObjectInfo info)
        {
            for (int n = 0; n < lists.Length; n++)
            {
                if (lists[n].Remove(info))
                {
                    info.init();
                    pools[n].Push(info);
                    return;
                }
            }
        }

        /// <summary>One frame: actions, then collisions, then removals (see the class summary).</summary>
        public static void action()
        {
            foreach (List<GameObjectInfo> list in lists)
            {
                bool stop = list == enemyBList && ShootingInfo.magicStopFlag;
                // Count is read again each time: objects created during the pass are appended.
                for (int i = 0; i < list.Count; i++)
                {
                    GameObjectInfo info = list[i];
                    Vector3 pos = info.pos;
                    info.handler.action(info);
                    if (stop)
                    {
                        info.pos = pos;
                    }
                }
            }

            hit(playerBList, enemyList);
            hit(playerMagicList, enemyBList);
            hit(enemyBList, playerList);
            hit(enemyList, playerList);

            foreach (List<GameObjectInfo> list in lists)
            {
                for (int i = 0; i < list.Count; i++)
                {
                    GameObjectInfo info = list[i];
                    if (info.handler.isDeath(info) && info.handler.death(info))
                    {
                        death(info);
                        i--;
                    }
                }
            }
        }

        private static void hit(List<GameObjectInfo> list1, List<GameObjectInfo> list2)
        {
            foreach (GameObjectInfo a in list1)
            {
                foreach (GameObjectInfo b in list2)
                {
                    if (a.hp > 0 && b.hp > 0 && Bounding.judge(a, b))
                    {
                        a.hp -= b.attack;
                        b.hp -= a.attack;
                    }
                }
            }
        }

        /// <summary>
        /// Draws every object's image at pos + (GameManager.x, GameManager.y). The caller wraps it in
        /// Sprite3D.begin(true) / Sprite3D.end().
        /// </summary>
        public static void paint()
        {
            foreach (List<GameObjectInfo> list in paintLists)
            {
                foreach (GameObjectInfo info in list)
                {
                    if (info.image != null)
                    {
                        info.image.draw(new Vector3(info.pos.X + GameManager.x, info.pos.Y + GameManager.y, 0));
                    }
                }
            }
        }
    }
}
