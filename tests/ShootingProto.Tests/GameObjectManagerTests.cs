/*
 * Tests GameObjectManager's pools, its per-frame action step, collisions and removal, calling the
 * engine directly without the game thread. xUnit makes a new instance for each test, so before
 * each one the constructor clears the lists, turns magic stop off and sets a 480 by 560 screen.
 * Obj is a handler whose move hook, death() answer and death check are set by the test. make
 * places an object at (x, 100) with a circle of radius 5, so objects at the same x overlap and
 * objects 50 apart do not. Each test then calls action or death and reads hp, liveFlag, counts,
 * lists and pools.
 */
using System;
using System.Collections.Generic;
using drarira.bounding;
using drarira.game_object;
using drarira.game_object.danmaku;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.manager;
using drarira.shooting_info;
using Xunit;

namespace ShootingProto.Tests{
    public class GameObjectManagerTests{
        /// <summary>Test object: optional move hook, death() result and an hp-only isDeath unless baseIsDeath.</summary>
        class Obj : GameObject{
            public Action<GameObjectInfo> onMove;
            /// <summary>
            /// keep makes death() answer false, which the tests expect to keep a hit object alive;
            /// baseIsDeath swaps the hp check for the engine's own check, which the off-screen test
            /// uses.
            /// </summary>
            public bool keep, baseIsDeath;
            /// <summary>
            /// Counts death() calls, so tests can tell removal by the action step, which calls it,
            /// from GameObjectManager.death, which the tests expect not to call it.
            /// </summary>
            public int deaths;
            protected override void move(GameObjectInfo info){ onMove?.Invoke(info); }
            protected override void paint(GameObjectInfo info){ }
            public override bool death(GameObjectInfo info){ deaths++; return !keep; }
            public override bool isDeath(GameObjectInfo info){ return baseIsDeath ? base.isDeath(info) : info.hp <= 0; }
        }

        /// <summary>
        /// Fills the fields that the collision and removal code reads; hp and attack decide how
        /// much each side of a hit loses.
        /// </summary>
        static GameObjectInfo make(GameObjectInfo info, GameObject h, float x, int hp, int attack){
            info.handler = h;
            info.pos.X = x;
            info.pos.Y = 100;
            info.hp = hp;
            info.attack = attack;
            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 5;
            return info;
        }

        public GameObjectManagerTests(){
            GameObjectManager.clear();
            ShootingInfo.magicStopFlag = false;
            GameManager.width = 480;
            GameManager.height = 560;
        }

        [Fact]
        public void PoolsAndDeathRemoveAtOnceWithoutRewardOrTouchingParent(){
            Obj h = new Obj();
            // Creating the player also makes it GameObjectManager.player.
            GameObjectInfo p = make(GameObjectManager.createPlayerInfo(), h, 0, 1, 0);
            Assert.Same(p, GameObjectManager.player);
            GameObjectManager.death(p);
            Assert.Same(p, GameObjectManager.player);
            // Killing the player only clears its liveFlag; the reference stays.
            Assert.False(p.liveFlag);

            // Each createEnemyBInfo adds one to this running total, which is checked as +3 below.
            int total = ShootingInfo.enemyBulletTotal;
            GameObjectInfo parent = make(GameObjectManager.createEnemyInfo(), h, 0, 1, 0);
            for(int i = 0; i < 3; i++){
                parent.children.Add(make(GameObjectManager.createEnemyBInfo(), h, 0, 1, 0));
            }
            Assert.Equal(total + 3, ShootingInfo.enemyBulletTotal);
            GameObjectInfo first = GameObjectManager.enemyBList[0];
            // A nonzero count on the first bullet shows below whether reuse resets it.
            first.count = 7;
            int n = GameObjectManager.enemyBList.Count;
            // n is read once because each death shrinks the list, so index 0 is always the next
            // live bullet.
            for(int i = 0; i < n; i++){
                GameObjectManager.death(GameObjectManager.enemyBList[0]);
            }
            GameObjectManager.death(first); // a second death must not pool it twice
            Assert.Empty(GameObjectManager.enemyBList);
            // Killing the bullets leaves the parent's children list at 3 entries.
            Assert.Equal(3, parent.children.Count);
            Assert.Equal(0, h.deaths);

            var made = new HashSet<GameObjectInfo>();
            for(int i = 0; i < 4; i++){
                // Four requests yield four distinct objects. The three pooled bullets come back,
                // including first with liveFlag on and count reset to 0, and the fourth is new.
                made.Add(GameObjectManager.createEnemyBInfo());
            }
            Assert.Equal(4, made.Count);
            Assert.Contains(first, made);
            Assert.True(first.liveFlag);
            Assert.Equal(0, first.count);
            // A dead player is not handed out as an enemy bullet.
            Assert.NotSame(p, GameObjectManager.createEnemyBInfo());

            GameObjectManager.clear();
            Assert.Empty(GameObjectManager.enemyBList);
            Assert.Empty(GameObjectManager.enemyList);
            // clear empties the lists but leaves the player reference set.
            Assert.Same(p, GameObjectManager.player);
        }

        [Fact]
        public void ObjectsCreatedOrKilledDuringTheStepAreHandled(){
            Obj bullet = new Obj();
            // On its first move, when count is 0, the spawner creates a bullet in the middle of
            // the step.
            Obj spawner = new Obj{ onMove = info => { if(info.count == 0) make(GameObjectManager.createEnemyBInfo(), bullet, 300, 1, 1); } };
            Obj boss = new Obj();
            // The boss removes every enemy bullet from inside its own move and then adds a
            // spawner, so the list changes while it is being stepped.
            boss.onMove = info => {
                int n = GameObjectManager.enemyBList.Count;
                for(int i = 0; i < n; i++){
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                make(GameObjectManager.createEnemyBInfo(), spawner, 300, 1, 1);
            };
            for(int i = 0; i < 3; i++){
                make(GameObjectManager.createEnemyBInfo(), bullet, 300, 1, 1);
            }
            make(GameObjectManager.createEnemyInfo(), boss, 0, 1, 0);
            GameObjectInfo e2 = make(GameObjectManager.createEnemyInfo(), bullet, 0, 1, 0);
            // Expected after one step: the first three bullets are gone, e2, which comes after the
            // boss, still acted once, and the two remaining bullets (the spawner and the bullet it
            // made) each acted in that same frame.
            GameObjectManager.action();
            Assert.Equal(1, e2.count);
            Assert.Equal(2, GameObjectManager.enemyBList.Count);
            foreach(GameObjectInfo b in GameObjectManager.enemyBList){
                Assert.Equal(1, b.count); // acted in the frame it was made
            }
        }

        [Fact]
        public void OnlyTheListedPairsCollideAndDamageBothSides(){
            // keep makes death() answer false, so objects stay in their lists while their hp is
            // compared.
            Obj h = new Obj{ keep = true };
            GameObjectInfo p = make(GameObjectManager.createPlayerInfo(), h, 0, 100, 30);
            GameObjectInfo eb = make(GameObjectManager.createEnemyBInfo(), h, 0, 100, 1);
            GameObjectInfo e = make(GameObjectManager.createEnemyInfo(), h, 0, 100, 1);
            GameObjectInfo shot = make(GameObjectManager.createPlayerBInfo(), h, 0, 100, 3);
            GameObjectInfo far = make(GameObjectManager.createPlayerBInfo(), h, 50, 100, 3);
            GameObjectInfo magic = make(GameObjectManager.createPlayerMagicInfo(), h, 0, 100, 7);
            GameObjectInfo fx = make(GameObjectManager.createEffectInfo(), h, 0, 100, 5);
            GameObjectInfo fx2 = make(GameObjectManager.createEffect2Info(), h, 0, 100, 5);
            // Every object except far sits at x 0 and overlaps the others. Only four pairs trade
            // damage: player with enemy bullet, player with enemy, shot with enemy, and magic with
            // enemy bullet. In each pair, each side loses the other's attack.
            GameObjectManager.action();
            Assert.Equal(100 - 1 - 1, p.hp);          // enemy bullet + enemy body
            Assert.Equal(100 - 30 - 7, eb.hp);        // player + magic
            Assert.Equal(100 - 30 - 3, e.hp);         // player + shot, not magic
            Assert.Equal(100 - 1, shot.hp);           // enemy only, not enemy bullet
            Assert.Equal(100, far.hp);
            Assert.Equal(100 - 1, magic.hp);          // enemy bullet only
            Assert.Equal(100, fx.hp);
            Assert.Equal(100, fx2.hp);
        }

        [Fact]
        public void EveryFlaggedBoundingPositionOfTheOtherObjectIsTried(){
            Obj h = new Obj{ keep = true };
            make(GameObjectManager.createPlayerBInfo(), h, 0, 100, 3);
            // The enemy's own circle at x 300 misses the shot at 0, and its first extra position
            // at 200 misses too. Only the second, at 0, hits, so the check must go on past a miss.
            GameObjectInfo e = make(GameObjectManager.createEnemyInfo(), h, 300, 100, 1);
            e.boundingPos[0].flag = true;
            e.boundingPos[0].x = 200;
            e.boundingPos[0].y = 100;
            e.boundingPos[1].flag = true;
            e.boundingPos[1].x = 0;
            e.boundingPos[1].y = 100;
            GameObjectManager.action();
            // 100 minus the shot's attack of 3: a single hit.
            Assert.Equal(97, e.hp);
        }

        [Fact]
        public void DeathGivesTheMoverAndPatternBackToTheirPools(){
            GameObjectInfo e = make(GameObjectManager.createEnemyInfo(), new Obj(), 0, 1, 0);
            // After death gives them back, the next create must hand back the same instances.
            MoverInfo mover = e.moverInfo = MoverInfo.create();
            DanmakuInfo danmaku = e.danmakuInfo = DanmakuInfo.create();
            GameObjectManager.death(e);
            Assert.Same(mover, MoverInfo.create());
            Assert.Same(danmaku, DanmakuInfo.create());
        }

        [Fact]
        public void HpRemovalSameFrameUnlessDeathKeepsIt(){
            Obj h = new Obj();
            Obj kept = new Obj{ keep = true };
            // The shot, with hp 1 and attack 3, meets e1 first. e1's hp of 3 drops to 0 and the
            // shot's 1 drops to 0, so e2 at the same spot is never hit.
            GameObjectInfo shot = make(GameObjectManager.createPlayerBInfo(), h, 0, 1, 3);
            GameObjectInfo e1 = make(GameObjectManager.createEnemyInfo(), h, 0, 3, 1);
            GameObjectInfo e2 = make(GameObjectManager.createEnemyInfo(), h, 0, 3, 1);
            // p at x 200 meets the enemy bullet there. Each side's hp of 1 falls to 0 or below,
            // but kept's death() answers false for the player.
            GameObjectInfo p = make(GameObjectManager.createPlayerInfo(), kept, 200, 1, 30);
            make(GameObjectManager.createEnemyBInfo(), h, 200, 1, 1);
            make(GameObjectManager.createEnemyBInfo(), h, 400, 0, 1); // hp set to 0 by its owner
            GameObjectManager.action();
            Assert.False(shot.liveFlag);              // spent on the first enemy
            Assert.False(e1.liveFlag);
            // e2 is the only enemy left, with its hp untouched.
            Assert.Same(e2, Assert.Single(GameObjectManager.enemyList));
            Assert.Equal(3, e2.hp);
            Assert.Empty(GameObjectManager.enemyBList);
            Assert.True(p.liveFlag);                  // death() said keep
            // death() runs for every object whose hp reached 0, whether it is kept or not.
            Assert.Equal(4, h.deaths);                // shot, e1, both bullets
            Assert.Equal(1, kept.deaths);
        }

        [Fact]
        public void OffScreenObjectIsRemovedAfterTheCountdown(){
            Obj h = new Obj{ baseIsDeath = true };
            // x -100 puts it off the 480-wide screen; the 10 by 10 image gives it a size for that
            // check.
            GameObjectInfo e = make(GameObjectManager.createEnemyInfo(), h, -100, 1, 0);
            e.image = new GameImage{ width = 10, height = 10 };
            // 120 steps off screen leave it alive; the 121st step removes it and drops it from the
            // list.
            for(int i = 0; i < 120; i++){
                GameObjectManager.action();
            }
            Assert.True(e.liveFlag);
            GameObjectManager.action();
            Assert.False(e.liveFlag);
            Assert.Empty(GameObjectManager.enemyList);
        }

        [Fact]
        public void MagicStopHoldsEnemyBulletsOnly(){
            // Every move adds 4 to Y, so an object that is held keeps Y at 100.
            Obj h = new Obj{ onMove = info => info.pos.Y += 4 };
            GameObjectInfo eb = make(GameObjectManager.createEnemyBInfo(), h, 0, 1, 0);
            GameObjectInfo e = make(GameObjectManager.createEnemyInfo(), h, 50, 1, 0);
            ShootingInfo.magicStopFlag = true;
            GameObjectManager.action();
            Assert.Equal(100, eb.pos.Y);
            // The held bullet's count still goes up, while the enemy moves as usual.
            Assert.Equal(1, eb.count);
            Assert.Equal(104, e.pos.Y);
            ShootingInfo.magicStopFlag = false;
            GameObjectManager.action();
            // Once the flag is cleared, the bullet moves again.
            Assert.Equal(104, eb.pos.Y);
        }
    }
}
