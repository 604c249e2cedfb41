/*
 * Runs the staged defeat of the boss kaede. Each call while ShootingInfo.bossHpStock is 5 down to
 * 1 counts as losing one stock: it removes every enemy in GameObjectManager.enemyBList, awards a
 * bonus if time remains, refills the boss's hp with a new time limit, clears its per-phase
 * counters and sends it to a new point. Every stock branch lowers bossHpStock by one, so
 * successive calls step through the branches in order. With no stock left, the calls drive a
 * finishing sequence counted in info.iVal[9], which ends by returning true.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.shooting_info;
using drarira.util;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.sound;
using drarira.effect;

namespace drarira.game_object {
    // ボス かえで
    public partial class EnemyGameObject : GameObject {
        /// <summary>
        /// Returns false while the boss goes on, either after refilling a stock or during the
        /// finishing sequence. It returns true only on the call that ends that sequence. Each call
        /// handles exactly one branch, because every stock branch returns before the next test.
        /// </summary>
        private static bool kaedeFinal(GameObjectInfo info) {
			// Stocks 5, 3 and 1 share one setup: children cleared, 5000 hp, 2400 frames, move to
			// (240,100). Stocks 4 and 2 use 3200 hp, keep children and also clear fVal[0].
			if (ShootingInfo.bossHpStock == 5) {
				SoundManager.playSE("zako_death",true);

				// ボス培養中断
				int size = GameObjectManager.enemyBList.Count;
				// The count is read before the loop, and each pass reads and removes entry 0
				// rather than entry j. The burst is spawned at that enemy's position, offset by
				// GameManager.x/y, before it is removed.
				for (int j = 0; j < size; j++) {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,
                        GameManager.x + GameObjectManager.enemyBList[0].pos.X,GameManager.y + GameObjectManager.enemyBList[0].pos.Y,
                        0,360,50,2f,5f,1f,10f,5f,10,1,1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
				}

				// The defeat score and the +10 buster count are awarded only if the stock was
				// broken before bossTime ran out.
				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
					ShootingInfo.enemyBusterCount += 10;
				}

				info.children.Clear();
				info.hp = 5000;
				info.score = 5000;
				info.elementPow = 10f;

				// Lowering the stock here means the next call lands in the branch for the next
				// lower stock. The new bossMaxHp taken from the refilled hp sets the new phase's
				// full value.
				info.danmakuActionFirst = true;
				ShootingInfo.bossHpStock--;
				ShootingInfo.bossTime = 2400;
				ShootingInfo.bossMaxHp = info.hp;

				// iVal[4] to iVal[9] are cleared so the next phase's counters start from zero.
				// iVal[9] reaching zero in the stock 1 branch is what starts the finishing
				// sequence at its first step.
				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
				info.iVal[7] = 0;
				info.iVal[8] = 0;
				info.iVal[9] = 0;

				info.count = 0;
				// The old mover is disposed before it is replaced. The new mover gets the heading
				// from the boss's current position to (240,100) and the distance to that point,
				// and movingFlag marks the boss as moving there.
				MoverInfo.dispose(info.moverInfo);
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3f,0,0,2,Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
				info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,100,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
				return false;
			}

			// Stock 4 refills to 3200 hp with an 1800 frame limit and targets (240,180). It does
			// not clear info.children, unlike stocks 5, 3 and 1.
			if (ShootingInfo.bossHpStock == 4) {
				SoundManager.playSE("zako_death",true);
				
				// ボス培養中断
				int size = GameObjectManager.enemyBList.Count;
				for (int j = 0; j < size; j++) {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,
                        GameManager.x + GameObjectManager.enemyBList[0].pos.X,GameManager.y + GameObjectManager.enemyBList[0].pos.Y,
                        0,360,50,2f,5f,1f,10f,5f,10,1,1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
				}

				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
					ShootingInfo.enemyBusterCount += 10;
				}

				info.hp = 3200;
				info.score = 5000;
				info.elementPow = 10f;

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
				// fVal[0] is reset only in the stock 4 and stock 2 branches.
				info.fVal[0] = 0;

				info.count = 0;
				MoverInfo.dispose(info.moverInfo);
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 180), 3f,0,0,2,Util.length(info.pos.X, info.pos.Y, 240, 180)), info);
				info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,100,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
				return false;
			}

			if (ShootingInfo.bossHpStock == 3) {
				SoundManager.playSE("zako_death",true);
				// ボス培養中断
				int size = GameObjectManager.enemyBList.Count;
				for (int j = 0; j < size; j++) {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,
                        GameManager.x + GameObjectManager.enemyBList[0].pos.X,GameManager.y + GameObjectManager.enemyBList[0].pos.Y,
                        0,360,50,2f,5f,1f,10f,5f,10,1,1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
				}

				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
					ShootingInfo.enemyBusterCount += 10;
				}

				info.children.Clear();
				info.hp = 5000;
				info.score = 5000;
				info.elementPow = 10f;

				info.danmakuActionFirst = true;
				ShootingInfo.bossHpStock--;
				ShootingInfo.bossTime = 2400;
				ShootingInfo.bossMaxHp = info.hp;

				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
				info.iVal[7] = 0;
				info.iVal[8] = 0;
				info.iVal[9] = 0;

				info.count = 0;
				MoverInfo.dispose(info.moverInfo);
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3f,0,0,2,Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
				info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,100,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
				return false;
			}

			// Stock 2 raises the score to 10000 and gives the longest limit, 3000 frames, with its
			// target at (240,140).
			if (ShootingInfo.bossHpStock == 2) {
				SoundManager.playSE("zako_death",true);
				// ボス培養中断
				int size = GameObjectManager.enemyBList.Count;
				for (int j = 0; j < size; j++) {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,
                        GameManager.x + GameObjectManager.enemyBList[0].pos.X,GameManager.y + GameObjectManager.enemyBList[0].pos.Y,
                        0,360,50,2f,5f,1f,10f,5f,10,1,1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
				}

				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
					ShootingInfo.enemyBusterCount += 10;
				}

				info.hp = 3200;
				info.score = 10000;
				info.elementPow = 10f;

				info.danmakuActionFirst = true;
				ShootingInfo.bossHpStock--;
				ShootingInfo.bossTime = 3000;
				ShootingInfo.bossMaxHp = info.hp;

				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
				info.iVal[7] = 0;
				info.iVal[8] = 0;
				info.iVal[9] = 0;
				info.fVal[0] = 0;

				info.count = 0;
				MoverInfo.dispose(info.moverInfo);
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 140), 3f,0,0,2,Util.length(info.pos.X, info.pos.Y, 240, 140)), info);
				info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,100,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
				return false;
			}

			// This is the last refill. After the decrement the stock is 0, so every later call
			// skips all five branches and runs the finishing sequence below.
			if (ShootingInfo.bossHpStock == 1) {
				SoundManager.playSE("zako_death",true);
				// ボス培養中断
				int size = GameObjectManager.enemyBList.Count;
				for (int j = 0; j < size; j++) {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,
                        GameManager.x + GameObjectManager.enemyBList[0].pos.X,GameManager.y + GameObjectManager.enemyBList[0].pos.Y,
                        0,360,50,2f,5f,1f,10f,5f,10,1,1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
				}

				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
					ShootingInfo.enemyBusterCount += 10;
				}

				info.children.Clear();
				info.hp = 5000;
				info.score = 10000;
				info.elementPow = 10f;

				info.danmakuActionFirst = true;
				ShootingInfo.bossHpStock--;
				ShootingInfo.bossTime = 2400;
				ShootingInfo.bossMaxHp = info.hp;

				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
				info.iVal[7] = 0;
				info.iVal[8] = 0;
				info.iVal[9] = 0;

				info.count = 0;
				MoverInfo.dispose(info.moverInfo);
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3f,0,0,2,Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
				info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,100,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
				return false;
			}

            // During the finishing sequence a blood burst and sound play on every tenth call, when
            // iVal[9] is 0, 10, 20 and so on. Each of those calls also scores again while bossTime
            // is positive.
            if (info.iVal[9] % 10 == 0){
				if (ShootingInfo.bossTime > 0) {
					deathScore(info);
				}
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image,255,200,200,
                                                    GameManager.x + info.pos.X,GameManager.y + info.pos.Y,
                                                    270,360,300,20f,1f,0.1f,10f,3f,30,1,1);
                SoundManager.playSE("zako_death",true);
            }
			
			// iVal[9] counts calls in the finishing sequence. The burst test above sees the value
			// from before this increment.
			info.iVal[9]++;

            // (iVal[9]-1)/10 is the pre-increment value divided by ten. For example, when iVal[9]
            // was 180, the call bursts at 180, increments to 181, and (181-1)/10 = 18 ends the
            // sequence. That comes after 181 calls and 19 bursts.
            if ((info.iVal[9] - 1) / 10 == 18){
                // This is the only path that returns true. It sets clearCount to 400 and adds 10
                // more to the buster count.
                ShootingInfo.clearCount = 400;
                ShootingInfo.enemyBusterCount += 10;

                return true;
            }


            // Reached during the finishing sequence on the calls before iVal[9] gets to 181.
            return false;
        }
    }
}
