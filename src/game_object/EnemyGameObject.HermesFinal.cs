/*
 * Runs a boss through its health stocks. The static hermesFinal method takes the boss's info and
 * branches on ShootingInfo.bossHpStock, a counter shared across the game. For stocks 5 down to 1,
 * a branch clears enemyBList and scores the broken phase if time remains. It then loads the next
 * phase's hp, score and timer, zeroes the per-phase counters, and sends the boss and its four
 * children to new points with fresh movers. Each branch lowers the stock by one, so the next call
 * takes the next branch. Once no stock branch matches, later calls play a timed closing explosion
 * that ends by setting clearCount and returning true.
 */
using Microsoft.Xna.Framework;
using drarira.util;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.game_object.danmaku;
using drarira.shooting_info;
using drarira.manager;
using drarira.effect;
using drarira.sound;

namespace drarira.game_object
{
    public partial class EnemyGameObject : GameObject
    {
        /// <summary>
        /// One shared instance, created when the class is first initialized, so every info that
        /// uses it shares this one handler object.
        /// </summary>
        private static EnemyGameObject handler = new EnemyGameObject();

        /// <summary>
        /// Reads and writes the global ShootingInfo counters as well as the given info. Each stock
        /// branch ends in its own return, so exactly one branch runs per call. Every phase change
        /// returns false. The closing sequence returns true only on its last step. The stock
        /// branches index children[0] to children[3], so info.children must hold at least four
        /// entries until the closing sequence empties it.
        /// </summary>
        private static bool hermesFinal(GameObjectInfo info)
        {
            // Stock 5 phase: hp 4000, timer 3600. The boss heads to (240,100), and the four
            // children spread to the corners (380,400), (420,80), (60,80) and (100,400).
            if (ShootingInfo.bossHpStock == 5)
            {
                SoundManager.playSE("zako_death", true);
                // The count is read once before the loop, and index 0 is used on every pass. This
                // empties the list only if GameObjectManager.death removes the entry it is given.
                for (int i = 0, n = GameObjectManager.enemyBList.Count; i < n; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0.0f, 360.0f, 50.0f, 2.0f, 5.0f, 1.0f, 10.0f, 5.0f, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                // Score and the +10 buster bonus are given only while the phase timer is above
                // zero. At 0 or below, the phase ends with no reward.
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                // bossMaxHp is copied from info.hp a few lines below, so hp has to be assigned
                // before that copy.
                info.hp = 4000;
                info.score = 5000;
                info.elementPow = 10.0f;
                info.danmakuActionFirst = true;
                // This decrement is what sends the next call to the stock 4 branch. Without it,
                // the same phase would be reloaded on every call.
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 3600;
                ShootingInfo.bossMaxHp = info.hp;
                // iVal[4] to iVal[9] and count are zeroed so the new phase's counters start from
                // zero. iVal[0] to iVal[3] keep their values.
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.iVal[8] = 0;
                info.iVal[9] = 0;
                info.count = 0;
                // The old mover is disposed before the new one is assigned. Each new BasicMover
                // gets an angle from toDegrees, pointing from the object's current position to its
                // target point, and the straight-line distance from length as its last argument.
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3.0f, 0.0f, 0.0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
                info.movingFlag = true;
                MoverInfo.dispose(info.children[0].moverInfo);
                info.children[0].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, 380, 400), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[0].pos.X, info.children[0].pos.Y, 380, 400)), info.children[0]);
                info.children[0].movingFlag = true;
                MoverInfo.dispose(info.children[1].moverInfo);
                info.children[1].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, 420, 80), 5.0f, -0.02f, 1.0f, 2, Util.length(info.children[1].pos.X, info.children[1].pos.Y, 420, 80)), info.children[1]);
                info.children[1].movingFlag = true;
                MoverInfo.dispose(info.children[2].moverInfo);
                info.children[2].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, 60, 80), 5.0f, -0.02f, 1.0f, 2, Util.length(info.children[2].pos.X, info.children[2].pos.Y, 60, 80)), info.children[2]);
                info.children[2].movingFlag = true;
                MoverInfo.dispose(info.children[3].moverInfo);
                info.children[3].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, 100, 400), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[3].pos.X, info.children[3].pos.Y, 100, 400)), info.children[3]);
                info.children[3].movingFlag = true;
                // A blood burst at the boss marks the phase break. Like the enemyB particles, its
                // position is offset by GameManager.x and GameManager.y.
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            // Stock 4 phase: hp 1800, timer 3400. The boss goes to (240,280), and the children
            // form a diamond 50 units around it: (290,280), (240,330), (190,280) and (240,230).
            if (ShootingInfo.bossHpStock == 4)
            {
                SoundManager.playSE("zako_death", true);
                for (int i = 0, n = GameObjectManager.enemyBList.Count; i < n; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0.0f, 360.0f, 50.0f, 2.0f, 5.0f, 1.0f, 10.0f, 5.0f, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                info.hp = 1800;
                info.score = 5000;
                info.elementPow = 10.0f;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 3400;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.iVal[8] = 0;
                info.iVal[9] = 0;
                // Only the stock 4 and stock 2 branches also reset fVal[0].
                info.fVal[0] = 0.0f;
                info.count = 0;
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 280), 4.0f, -0.02f, 2.0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 280)), info);
                info.movingFlag = true;
                MoverInfo.dispose(info.children[0].moverInfo);
                info.children[0].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, 290, 280), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[0].pos.X, info.children[0].pos.Y, 290, 280)), info.children[0]);
                info.children[0].movingFlag = true;
                MoverInfo.dispose(info.children[1].moverInfo);
                info.children[1].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, 240, 330), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[1].pos.X, info.children[1].pos.Y, 240, 330)), info.children[1]);
                info.children[1].movingFlag = true;
                MoverInfo.dispose(info.children[2].moverInfo);
                info.children[2].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, 190, 280), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[2].pos.X, info.children[2].pos.Y, 190, 280)), info.children[2]);
                info.children[2].movingFlag = true;
                MoverInfo.dispose(info.children[3].moverInfo);
                info.children[3].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, 240, 230), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[3].pos.X, info.children[3].pos.Y, 240, 230)), info.children[3]);
                info.children[3].movingFlag = true;
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            // Stock 3 phase: hp 4000, timer 4000. The boss returns to (240,100), and all four
            // children use the same mover settings (2.0, 0.05, 6.0) toward (280,150), (200,150),
            // (320,60) and (160,60).
            if (ShootingInfo.bossHpStock == 3)
            {
                SoundManager.playSE("zako_death", true);
                for (int i = 0, n = GameObjectManager.enemyBList.Count; i < n; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0.0f, 360.0f, 50.0f, 2.0f, 5.0f, 1.0f, 10.0f, 5.0f, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                info.hp = 4000;
                info.score = 5000;
                info.elementPow = 10.0f;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 4000;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.iVal[8] = 0;
                info.iVal[9] = 0;
                info.count = 0;
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3.0f, 0.0f, 0.0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
                info.movingFlag = true;
                MoverInfo.dispose(info.children[0].moverInfo);
                info.children[0].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, 280, 150), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[0].pos.X, info.children[0].pos.Y, 280, 150)), info.children[0]);
                info.children[0].movingFlag = true;
                MoverInfo.dispose(info.children[1].moverInfo);
                info.children[1].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, 200, 150), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[1].pos.X, info.children[1].pos.Y, 200, 150)), info.children[1]);
                info.children[1].movingFlag = true;
                MoverInfo.dispose(info.children[2].moverInfo);
                info.children[2].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, 320, 60), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[2].pos.X, info.children[2].pos.Y, 320, 60)), info.children[2]);
                info.children[2].movingFlag = true;
                MoverInfo.dispose(info.children[3].moverInfo);
                info.children[3].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, 160, 60), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[3].pos.X, info.children[3].pos.Y, 160, 60)), info.children[3]);
                info.children[3].movingFlag = true;
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            // Stock 2 phase: the largest hp (7000), a doubled score of 10000, and timer 5940. The
            // children surround the boss's target (240,100) at (240,50), (240,150), (320,100) and
            // (160,100).
            if (ShootingInfo.bossHpStock == 2)
            {
                SoundManager.playSE("zako_death", true);
                for (int i = 0, n = GameObjectManager.enemyBList.Count; i < n; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0.0f, 360.0f, 50.0f, 2.0f, 5.0f, 1.0f, 10.0f, 5.0f, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                info.hp = 7000;
                info.score = 10000;
                info.elementPow = 10.0f;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 5940;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.iVal[8] = 0;
                info.iVal[9] = 0;
                info.fVal[0] = 0.0f;
                info.count = 0;
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3.0f, 0.0f, 0.0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
                info.movingFlag = true;
                MoverInfo.dispose(info.children[0].moverInfo);
                info.children[0].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, 240, 50), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[0].pos.X, info.children[0].pos.Y, 240, 50)), info.children[0]);
                info.children[0].movingFlag = true;
                MoverInfo.dispose(info.children[1].moverInfo);
                info.children[1].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, 240, 150), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[1].pos.X, info.children[1].pos.Y, 240, 150)), info.children[1]);
                info.children[1].movingFlag = true;
                MoverInfo.dispose(info.children[2].moverInfo);
                info.children[2].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, 320, 100), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[2].pos.X, info.children[2].pos.Y, 320, 100)), info.children[2]);
                info.children[2].movingFlag = true;
                MoverInfo.dispose(info.children[3].moverInfo);
                info.children[3].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, 160, 100), 2.0f, 0.05f, 6.0f, 2, Util.length(info.children[3].pos.X, info.children[3].pos.Y, 160, 100)), info.children[3]);
                info.children[3].movingFlag = true;
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            // Stock 1 phase: hp 3000 and the shortest timer, 1800. Unlike the other branches, it
            // also removes children[1]'s own children and sets children[0]'s alpha to 255. The
            // children form a tight diamond 20 units around (240,100).
            if (ShootingInfo.bossHpStock == 1)
            {
                SoundManager.playSE("zako_death", true);
                for (int i = 0, n = GameObjectManager.enemyBList.Count; i < n; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0.0f, 360.0f, 50.0f, 2.0f, 5.0f, 1.0f, 10.0f, 5.0f, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                // Each entry under children[1] gets a blood burst and a death call. The list is
                // cleared only after the loop, because the foreach is still enumerating it.
                foreach (GameObjectInfo innerInfo in info.children[1].children)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + innerInfo.pos.X, GameManager.y + innerInfo.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                    GameObjectManager.death(innerInfo);
                }
                info.children[1].children.Clear();
                info.children[0].image.alpha(255);
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                info.hp = 3000;
                info.score = 10000;
                info.elementPow = 10.0f;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 1800;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.iVal[8] = 0;
                info.iVal[9] = 0;
                // Zeroing iVal[9] here matters beyond this phase, since the closing sequence below
                // counts its steps with it.
                info.count = 0;
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 4.0f, -0.02f, 2.0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
                info.movingFlag = true;
                MoverInfo.dispose(info.children[0].moverInfo);
                info.children[0].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, 260, 100), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[0].pos.X, info.children[0].pos.Y, 260, 100)), info.children[0]);
                info.children[0].movingFlag = true;
                MoverInfo.dispose(info.children[1].moverInfo);
                info.children[1].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, 240, 120), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[1].pos.X, info.children[1].pos.Y, 240, 120)), info.children[1]);
                info.children[1].movingFlag = true;
                MoverInfo.dispose(info.children[2].moverInfo);
                info.children[2].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, 220, 100), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[2].pos.X, info.children[2].pos.Y, 220, 100)), info.children[2]);
                info.children[2].movingFlag = true;
                MoverInfo.dispose(info.children[3].moverInfo);
                info.children[3].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, 240, 80), 6.0f, -0.02f, 2.0f, 2, Util.length(info.children[3].pos.X, info.children[3].pos.Y, 240, 80)), info.children[3]);
                info.children[3].movingFlag = true;
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 100.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            // Reached when bossHpStock is outside 1 to 5, for example 0 after the stock 1 branch
            // has run. The children get hp -1 and the list is emptied, so on later calls this loop
            // does nothing.
            foreach (GameObjectInfo innerInfo in info.children)
            {
                innerInfo.hp = -1;
            }
            info.children.Clear();
            // On every tenth value of iVal[9] (0, 10, 20, …), this makes a wider blood burst
            // (300.0 where the phase breaks use 100.0) and a sound, plus score while bossTime > 0.
            // This path gives no buster bonus.
            if (info.iVal[9] % 10 == 0)
            {
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                }
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270.0f, 360.0f, 300.0f, 20.0f, 1.0f, 0.1f, 10.0f, 3.0f, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
            }
            // The post-increment means the test uses the old value, so it passes when that value
            // is 180 to 189. Starting from 0, this happens on the 181st call, which has just made
            // the 19th burst (values 0 through 180). That call sets clearCount to 400, adds the
            // buster bonus, sets info.target's hp to -1 and returns true.
            if (((info.iVal[9]++) / 10) == 18)
            {
                ShootingInfo.clearCount = 400;
                ShootingInfo.enemyBusterCount += 10;
                info.target.hp = -1;
                return true;
            }
            return false;

        }
    }
}
