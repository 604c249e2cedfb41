/*
 * Builds and runs enemy objects: three create overloads fill a pooled GameObjectInfo for scripted
 * regular enemies, bosses and follower options, each with a mover and an image. Each frame, move
 * runs a stop-and-resume state machine kept in stopTime, starts a bullet pattern once the frame
 * counter iVal[3] reaches bulletTime, calls any danmakuAction delegate, and advances per-image
 * animation counters in iVal that paint then reads. death lets a danmakuFinal delegate decide the
 * outcome; without one, an enemy with hp at or below zero gives blood particles, a sound, score
 * and element stones. bossTalk steps a tab-separated dialogue script whose whole state lives in
 * static ShootingInfo fields.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using drarira.util;
using drarira.manager;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.shooting_info;
using drarira.sound;
using drarira.input;
using drarira.game_object.danmaku;
using drarira.effect;
using drarira.bounding;


namespace drarira.game_object {
	public partial class EnemyGameObject : GameObject {

		/// <summary>
		/// Creates a scripted enemy from a flat parameter list; id picks the mover, imageId picks
		/// the hit box and animation, and danmakuDiv with fVal picks the bullet pattern that move
		/// starts later.
		/// </summary>
		public static GameObjectInfo create(string id, string imageId, float x, float y,
				int d, int turnD, float curvePow,
				float a, float aLimit, float speed,
				int stopTime, int stopingTime,
				float turnA, float turnALimit, float turnSpeed,
				int bulletTime, string danmakuDiv, string bulletDiv,
				int bulletColorR, int bulletColorG, int bulletColorB,
				int bulletWait, int bulletCount, float bulletS, float bulletA, float bulletLimit,
				int hp, string itemDiv, int score, float elementPow, float[] val, bool effectFlag, GameObjectInfo target,
				bool scriptEnemyFlag) {

			GameObjectInfo info;
			// effectFlag takes the object from the effect pool instead of the enemy pool, so the
			// same parameters can build a non-enemy object.
			if (effectFlag) {
				info = GameObjectManager.createEffectInfo();
			} else {
				info = GameObjectManager.createEnemyInfo();
			}
			info.handler = handler;
			info.id = id;
			info.imageId = imageId;
			
			info.pos.X = x;
			info.pos.Y = y;

			// d is in degrees and becomes a unit vector; for example d = 90 gives (0, 1), and d =
			// 0 gives (1, 0).
			info.d.X = (float)Math.Cos(MathHelper.ToRadians(d));
			info.d.Y = (float)Math.Sin(MathHelper.ToRadians(d));
			info.d.Z = 0;

			info.turnD = turnD;
			info.curvePow = curvePow;

			info.a = a;
			info.aLimit = aLimit;
			info.s = speed;

			info.stopTime = stopTime;
			info.stopingTime = stopingTime;

			info.turnA = turnA;
			info.turnALimit = turnALimit;
			info.turnSpeed = turnSpeed;

			info.bulletTime = bulletTime;
			info.danmakuDiv = danmakuDiv;
			info.bulletDiv = bulletDiv;
			info.bulletColorR = bulletColorR;
			info.bulletColorG = bulletColorG;
			info.bulletColorB = bulletColorB;
			info.bulletWait = bulletWait;
			info.bulletCount = bulletCount;
			info.bulletS = bulletS;
			info.bulletA = bulletA;
			info.bulletLimit = bulletLimit;

			info.hp = hp;
			info.itemDiv = itemDiv;
			info.score = score;
			info.elementPow = elementPow;
			info.scriptEnemyFlag = scriptEnemyFlag;

			info.attack = 1;

			// val is copied into fVal index by index, so a val longer than fVal throws; a null val
			// leaves fVal untouched.
			if (val != null) {
				for (int i = 0; i < val.Length; i++) {
					info.fVal[i] = val[i];
				}
			}

			// Only the five ids below attach a mover; any other id attaches none here.
			if (id == "straight") {
				info.moverInfo = Util.setMoverInfo(BasicMover.create(d, speed,
					a, aLimit), info);
			} else if (id == "curve") {
				// The spline's target lies 200 past the screen size along the direction from (x,
				// y); with d = 0 it is (GameManager.width + 200 + x, y).
				info.moverInfo = Util.setMoverInfo(SplineMover.create(
					(GameManager.width + 200) * info.d.X + x, (GameManager.height + 200) * info.d.Y + y, speed,
					a, aLimit, turnD, curvePow), info);
			} else if (id == "straight_turn") {
				// Same mover as "straight" for now; move swaps it for a turn mover once the stop
				// has elapsed.
				info.moverInfo = Util.setMoverInfo(BasicMover.create(d, speed,
					a, aLimit), info);
			} else if (id == "rotate") {
				// A plain Mover acts as a container, and two RotateMover children go into it: the
				// first carries the turn settings and target, the second zero turn values.
				info.moverInfo = Mover.create();
				info.moverInfo.handler.add(info.moverInfo, Util.setMoverInfo(RotateMover.create(target, d, speed,
					a, aLimit, turnSpeed, turnA, turnALimit, 2, curvePow), info));
				info.moverInfo.handler.add(info.moverInfo, Util.setMoverInfo(RotateMover.create(target, 0, speed,
					a, aLimit, 0, 0, 0, 0, 0), info));
			} else if (id == "wall") {
				// turnD only gives a direction flag by its sign, and curvePow is truncated to an
				// int here.
				info.moverInfo = Util.setMoverInfo(WallMover.create(d, turnD > 0, (int)curvePow, speed, a, aLimit), info);
			}

			// All four image families get the same 40 by 40 box; other images keep the pooled
			// object's bounding.
			if (imageId == "zakoFire") {
				info.bounding.div = Bounding.BOX;
				info.bounding.w = 40;
				info.bounding.h = 40;
			} else if (info.imageId == "zakoSoldier") {
				info.bounding.div = Bounding.BOX;
				info.bounding.w = 40;
				info.bounding.h = 40;
			} else if ((info.imageId == "zakoGolem") || (info.imageId == "zakoGolemBlack")) {
				info.bounding.div = Bounding.BOX;
				info.bounding.w = 40;
				info.bounding.h = 40;
			} else if ((info.imageId == "zakoOsa") || (info.imageId == "zakoOsaBlack")) {
				info.bounding.div = Bounding.BOX;
				info.bounding.w = 40;
				info.bounding.h = 40;
			}

			info.image = GameImage.create(imageId);

			// iVal[0] is the animation counter, iVal[1] and iVal[2] the golem tilt and sway
			// direction, and iVal[3] the frame counter that move compares with bulletTime.
			info.iVal[0] = 0;
			info.iVal[1] = 0;
			info.iVal[2] = 0;
			info.iVal[3] = 0;

			return info;
		}

		/// <summary>
		/// Creates a boss by id; stopTime -1 keeps move's stop machine idle, and the empty
		/// danmakuDiv makes the bulletTime check match nothing, since bosses fire through the
		/// delegates set below.
		/// </summary>
		public static GameObjectInfo create(string id, string imageId) {
			GameObjectInfo info = GameObjectManager.createEnemyInfo();
			info.handler = handler;
			info.id = id;
			info.imageId = imageId;
			info.stopTime = -1;
			info.danmakuDiv = "";
			info.attack = 1;

			info.image = GameImage.create(imageId);

			// Each boss spawns at (-20, -20) and moves toward a fixed point; an unknown id returns
			// the object with only the shared fields set.
			if (id == "homura") {
				info.pos.X = -20;
				info.pos.Y = -20;
				info.hp = 800;
				info.score = 5000;
				info.elementPow = 5;
				info.bounding.div = Bounding.NONE;
				info.bounding.w = 35;
				info.bounding.h = 80;
				// danmakuAction runs every frame from move until it returns true; danmakuFinal is
				// then consulted by death.
				info.danmakuActionFirst = true;
				info.danmakuAction = new GameObjectInfo.DanmakuAction(homura);
				info.danmakuFinal = new GameObjectInfo.DanmakuFinal(homuraFinal);

				// Boss state is global, so creating a boss replaces any earlier ShootingInfo.boss;
				// with a stock of 2, enemyCount grows by (2 + 1) * 10 = 30, and bossTime is 45 *
				// 60 = 2700.
				ShootingInfo.bossHpStock = 2;
				ShootingInfo.bossTime = 45 * 60;
				ShootingInfo.boss = info;
				ShootingInfo.bossMaxHp = info.hp;
				ShootingInfo.enemyCount += (ShootingInfo.bossHpStock + 1) * 10;
				ShootingInfo.bossFirstFlag = true;

				// The angle and distance from the spawn point (-20, -20) to (240, 180) are passed
				// to the mover.
				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(-20, -20, 240, 180), 7, -0.08f, 1,
					2, Util.length(-20, -20, 240, 180)), info);

				// Counters at iVal[4] and above are cleared before the pattern delegates use them;
				// kaede and hermes also clear iVal[6].
				info.iVal[4] = 0;
				info.iVal[5] = 0;
			} else if (id == "mai") {
				info.pos.X = -20;
				info.pos.Y = -20;
				info.hp = 4000;
				info.score = 5000;
				info.elementPow = 5;
				info.bounding.div = Bounding.NONE;
				info.bounding.w = 49;
				info.bounding.h = 80;
				info.danmakuActionFirst = true;
				info.danmakuAction = new GameObjectInfo.DanmakuAction(mai);
				info.danmakuFinal = new GameObjectInfo.DanmakuFinal(maiFinal);

				ShootingInfo.bossHpStock = 2;
				ShootingInfo.bossTime = 50 * 60;
				ShootingInfo.boss = info;
				ShootingInfo.bossMaxHp = info.hp;
				ShootingInfo.enemyCount += (ShootingInfo.bossHpStock + 1) * 10;
				ShootingInfo.bossFirstFlag = true;

				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(-20, -20, 240, 250), 7, -0.06f, 1,
					2, Util.length(-20, -20, 240, 250)), info);

				info.iVal[4] = 0;
				info.iVal[5] = 0;
			} else if (id == "mikado") {
				info.pos.X = -20;
				info.pos.Y = -20;
				info.hp = 4000;
				info.score = 5000;
				info.elementPow = 5;
				info.bounding.div = Bounding.NONE;
				info.bounding.w = 73;
				info.bounding.h = 77;
				info.danmakuActionFirst = true;
				info.danmakuAction = new GameObjectInfo.DanmakuAction(mikado);
				info.danmakuFinal = new GameObjectInfo.DanmakuFinal(mikadoFinal);

				ShootingInfo.bossHpStock = 2;
				ShootingInfo.bossTime = 5000;
				ShootingInfo.boss = info;
				ShootingInfo.bossMaxHp = info.hp;
				ShootingInfo.enemyCount += (ShootingInfo.bossHpStock + 1) * 10;
				ShootingInfo.bossFirstFlag = true;

				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(-20, -20, 240, 150), 7, -0.06f, 1,
					2, Util.length(-20, -20, 240, 150)), info);

				info.iVal[4] = 0;
				info.iVal[5] = 0;
			} else if (id == "kaede") {
				info.pos.X = -20;
				info.pos.Y = -20;
				info.hp = 4000;
				info.score = 5000;
				info.elementPow = 5;
				info.bounding.div = Bounding.NONE;
				info.bounding.w = 56;
				info.bounding.h = 74;
				info.danmakuActionFirst = true;
				info.danmakuAction = new GameObjectInfo.DanmakuAction(kaede);
				info.danmakuFinal = new GameObjectInfo.DanmakuFinal(kaedeFinal);

				// This boss has five stocks, so enemyCount grows by (5 + 1) * 10 = 60.
				ShootingInfo.bossHpStock = 5;
				ShootingInfo.bossTime = 40 * 60;
				ShootingInfo.boss = info;
				ShootingInfo.bossMaxHp = info.hp;
				ShootingInfo.enemyCount += (ShootingInfo.bossHpStock + 1) * 10;
				ShootingInfo.bossFirstFlag = true;

				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(-20, -20, 240, 180), 7, -0.06f, 1,
					2, Util.length(-20, -20, 240, 180)), info);

				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
			} else if (id == "hermes") {
				info.pos.X = -20;
				info.pos.Y = -20;
				info.hp = 5000;
				info.score = 5000;
				info.elementPow = 5;
				info.bounding.div = Bounding.NONE;
				info.bounding.w = 56;
				info.bounding.h = 74;
				info.danmakuActionFirst = true;
				info.danmakuAction = new GameObjectInfo.DanmakuAction(hermes);
				info.danmakuFinal = new GameObjectInfo.DanmakuFinal(hermesFinal);
				ShootingInfo.bossHpStock = 5;
				ShootingInfo.bossTime = 60 * 60;
				ShootingInfo.boss = info;
				ShootingInfo.bossMaxHp = info.hp;
				ShootingInfo.enemyCount += (ShootingInfo.bossHpStock + 1) * 10;
				ShootingInfo.bossFirstFlag = true;

				info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(-20, -20, 240, 180), 7, -0.06f, 1,
					2, Util.length(-20, -20, 240, 180)), info);

				info.iVal[4] = 0;
				info.iVal[5] = 0;
				info.iVal[6] = 0;
			}

			return info;
		}

		/// <summary>
		/// Creates a follower taken from the effect pool; OptionMover tracks target using the
		/// search offsets, and hp 1 with an empty danmakuDiv means it never fires.
		/// </summary>
		public static GameObjectInfo create(string id, string imageId, float x, float y,
				float searchX, float searchY, float speed, GameObjectInfo target) {

			GameObjectInfo info = GameObjectManager.createEffectInfo();
			info.handler = handler;
			info.id = id;
			info.imageId = imageId;
			info.pos.X = x;
			info.pos.Y = y;
			info.s = speed;
			info.danmakuDiv = "";
			info.hp = 1;
			info.scriptEnemyFlag = false;
			info.stopTime = -1;

			info.moverInfo = Util.setMoverInfo(OptionMover.create(target, searchX, searchY, speed), info);

			info.image = GameImage.create(imageId);

			info.iVal[0] = 0;
			info.iVal[1] = 0;
			info.iVal[2] = 0;
			info.iVal[3] = 0;

			return info;
		}

		/// <summary>
		/// Called once per frame; order matters because the stop state set at the top is read by
		/// the golem animation at the bottom.
		/// </summary>
		protected override void move(GameObjectInfo info) {
			// stopTime counts down while it is 0 or more; at 0 the object halts and enters state
			// -2. A value of -1 disables the whole machine.
			if (info.stopTime >= 0) {
				if (info.stopTime == 0) {
					info.movingFlag = false;
					info.stopTime = -2;
				} else {
					info.stopTime--;
				}
			}

			// In state -2, stopingTime counts down and then the object resumes in state -3, which
			// matches neither branch, so it stops only once. With stopTime 30 and stopingTime 60,
			// it halts on frame 31 and moves again on frame 91.
			if (info.stopTime == -2) {
				if (info.stopingTime <= 0) {
					// The old mover is disposed before the new one takes over with turnD,
					// turnSpeed, turnA and turnALimit.
					if (info.id == "straight_turn") {
						MoverInfo.dispose(info.moverInfo);
						info.moverInfo = Util.setMoverInfo(BasicMover.create(info.turnD, info.turnSpeed, info.turnA,
							info.turnALimit), info);
					}
					info.movingFlag = true;
					info.stopTime = -3;
				} else {
					info.stopingTime--;
				}
			}

			// The post-increment compares the old value, so bulletTime 0 fires on the first frame;
			// the counter keeps rising, so each enemy starts its pattern once, and a negative
			// bulletTime never does.
			if (info.iVal[3]++ == info.bulletTime) {
				// Nway, playerTarget and randomBaramaki build a danmakuInfo and set danmakuFlag;
				// the other names install action and final delegates instead. An unmatched name
				// starts nothing.
				if (info.danmakuDiv == "Nway") {
					// fVal packs this pattern's settings: fVal[0] is cast to int, and fVal[4]
					// counts as true when nonzero.
					info.danmakuInfo = DanmakuNWay.create(info, (int)info.fVal[0], info.fVal[1], info.fVal[2], info.fVal[3],
						info.fVal[4] != 0, info.bulletWait, info.bulletCount, info.bulletS, info.bulletA, info.bulletLimit,
						info.bulletDiv, info.bulletColorR, info.bulletColorG, info.bulletColorB);
					info.danmakuFlag = true;
				} else if (info.danmakuDiv == "playerTarget") {
					info.danmakuInfo = DanmakuPlayerTarget.create(info, info.bulletWait, info.bulletCount, info.bulletS, info.bulletA,
						info.bulletLimit, info.bulletDiv, info.bulletColorR, info.bulletColorG, info.bulletColorB);
					info.danmakuFlag = true;
				} else if (info.danmakuDiv == "stage1MiddleBoss") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage1MiddleBoss);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage1MiddleBossFinal);
				} else if (info.danmakuDiv == "stage2MiddleBoss") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage2MiddleBoss);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage2MiddleBossFinal);
				} else if (info.danmakuDiv == "stage3MiddleBoss") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage3MiddleBoss);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage3MiddleBossFinal);
				} else if (info.danmakuDiv == "straightAnd3Way") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(straightAnd3Way);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(straightAnd3WayFinal);
				} else if (info.danmakuDiv == "uzumaki") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(uzumaki);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(uzumakiFinal);
				} else if (info.danmakuDiv == "randomBaramaki") {
					info.danmakuInfo = DanmakuRandomBaramaki.create(info, info.fVal[0], info.fVal[1], info.fVal[2], (int)info.fVal[3],
						info.fVal[4] != 0, info.bulletWait, info.bulletCount, (int)info.fVal[5], (int)info.fVal[6],
						info.bulletS, info.bulletA, info.bulletLimit,
						info.bulletDiv, info.bulletColorR, info.bulletColorG, info.bulletColorB);
					info.danmakuFlag = true;
				} else if (info.danmakuDiv == "stage5KaitenBaramaki") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage5kaitenBaramaki);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage5kaitenBaramakiFinal);
				} else if (info.danmakuDiv == "stage5MiddleBoss") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage5MiddleBoss);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage5MiddleBossFinal);
				} else if (info.danmakuDiv == "stage5Zurasi3way") {
					info.danmakuAction = new GameObjectInfo.DanmakuAction(stage5Zurasi3way);
					info.danmakuFinal = new GameObjectInfo.DanmakuFinal(stage5Zurasi3wayFinal);
				}
			}

			// The delegate returns true when its pattern is done; clearing it stops further calls.
			if (info.danmakuAction != null) {
				if (info.danmakuAction(info)) {
					info.danmakuAction = null;
				}
			}

			//アニメーションカウンタを足す
			if (info.imageId == "zakoFire") {
				// paint rotates by this value and also subtracts 20, so a frame with both calls
				// turns the sprite 40 further.
				info.iVal[0] -= 20;
			} else if (info.imageId == "zakoSoldier") {
				// The counter cycles 0 to 19; paint shows frame 0 for values up to 10 and frame 1
				// for 11 to 19.
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
			} else if ((info.imageId == "zakoGolem") || (info.imageId == "zakoGolemBlack")) {
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
				float degree = Util.toDegrees(new Vector2(info.d.X, info.d.Y));
				// While stopped, or for the "option" and "wall" ids, the golem sways: iVal[1]
				// moves 2 per frame toward 30, and iVal[2] flips direction at 30 and at -30.
				if ((info.stopTime == -2) || (info.id == "option") || (info.id == "wall")) {
					if (info.iVal[2] == 0) {
						info.iVal[1] += 2;
						if (info.iVal[1] >= 30) {
							info.iVal[2] = 1;
						}
					} else {
						info.iVal[1] -= 2;
						if (info.iVal[1] <= -30) {
							info.iVal[2] = 0;
						}
					}
				} else {
					// While moving, the tilt is fixed by heading: 30 within 45 degrees of 0, -30
					// within 45 degrees of 180, and 0 for headings nearer 90 or 270.
					if ((degree >= 315) || (degree <= 45)) {
						info.iVal[1] = 30;
					} else if ((degree >= 135) && (degree <= 225)) {
						info.iVal[1] = -30;
					} else {
						info.iVal[1] = 0;
					}
				}
			} else if ((info.imageId == "zakoOsa") || (info.imageId == "zakoOsaBlack")) {
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
			} else if (info.imageId == "bossHomura") {
				// This boss uses a 60-frame cycle that paint splits at 30; hermes below uses 30,
				// split at 15.
				if (++info.iVal[0] >= 60) {
					info.iVal[0] = 0;
				}
			} else if (info.imageId == "bossMai") {
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
			} else if (info.imageId == "bossMikado") {
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
			} else if (info.imageId == "bossKaede") {
				if (++info.iVal[0] >= 20) {
					info.iVal[0] = 0;
				}
			} else if (info.imageId == "bossHermes") {
				if (++info.iVal[0] >= 30) {
					info.iVal[0] = 0;
				}
			}
		}

		/// <summary>
		/// Only reads the counters that move advanced, except zakoFire, whose counter also changes
		/// here.
		/// </summary>
		protected override void paint(GameObjectInfo info) {
			if (info.imageId == "zakoFire") {
				info.image.rotate(info.iVal[0]);
				info.iVal[0] -= 20;
			} else if (info.imageId == "zakoSoldier") {
				// A stopped soldier uses frames 0 and 1; a moving one uses 4 and 5 near 0 degrees,
				// 2 and 3 near 180 degrees, and otherwise 0 and 1.
				if (info.stopTime == -2) { //足を止めているとき
					info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
				} else {
					float degree = Util.toDegrees(new Vector2(info.d.X, info.d.Y));
					if ((degree >= 315) || (degree <= 45)) {
						info.image.animate((info.iVal[0] <= 10) ? 4 : 5);
					} else if ((degree >= 135) && (degree <= 225)) {
						info.image.animate((info.iVal[0] <= 10) ? 2 : 3);
					} else {
						info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
					}
				}
			} else if ((info.imageId == "zakoGolem") || (info.imageId == "zakoGolemBlack")) {
				info.image.rotate(info.iVal[1]);
				info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
			} else if ((info.imageId == "zakoOsa") || (info.imageId == "zakoOsaBlack")) {
				info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
			} else if (info.imageId == "bossHomura") {
				info.image.animate((info.iVal[0] <= 30) ? 0 : 1);
			} else if (info.imageId == "bossMai") {
				info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
			} else if (info.imageId == "bossMikado") {
				info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
			} else if (info.imageId == "bossKaede") {
				info.image.animate((info.iVal[0] <= 10) ? 0 : 1);
			} else if (info.imageId == "bossHermes") {
				info.image.animate((info.iVal[0] <= 15) ? 0 : 1);
			}

		}

		/// <summary>
		/// Returns false while danmakuFinal reports it is not finished; once it returns true, death
		/// returns true and the blood, sound and score steps below are skipped. With no delegate
		/// and hp above zero, it returns true with no effects.
		/// </summary>
		public override bool death(GameObjectInfo info) {
			if (info.danmakuFinal != null) {
				if (!info.danmakuFinal(info)) {
					return false;
				}
			} else if (info.hp <= 0) {
				ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200,
						 GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
						270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
				SoundManager.playSE("zako_death", true);
				// Only script-placed enemies count toward enemyBusterCount.
				if (info.scriptEnemyFlag) {
					ShootingInfo.enemyBusterCount++;
				}
				deathScore(info);

				if (info.itemDiv == "bomb") {
					BobmItemEffect.create(info.pos.X, info.pos.Y);
				}
			}

			return true;
		}

		/// <summary>
		/// Score gain is max(1, elementPow * 0.01) times info.score, truncated, times 10; with a
		/// global elementPow of 500 and a score of 100 that is 5 * 100 * 10 = 5000.
		/// </summary>
		private static void deathScore(GameObjectInfo info) {
			ShootingInfo.score += (long)(Math.Max(1, ShootingInfo.elementPow * 0.01f) * info.score) * 10;

			// Each factor is at least 1: bullets on screen over 10, total bullets over 100, and
			// bombs minus 2. For example, 5 * (30 * 0.1) * 1 * 1 gives 15.
			long elementPow = (long)(info.elementPow
						* Math.Max(1, ShootingInfo.enemyBulletNow * 0.1f)
						* Math.Max(1, ShootingInfo.enemyBulletTotal * 0.01f)
						* Math.Max(1, ShootingInfo.bomb - 2));
			ShootingInfo.elementPow += elementPow;
			ShootingInfo.stageElementPow += elementPow;
			// At most 10 stones appear, each using up the largest tier that still fits (100000,
			// 10000, 1000, 100 or 1). A gain of 250 gives two tier-1 stones and then tier-0 stones
			// until the cap is reached.
			for (int i = 0; i < 10; i++) {
				float x = (Util.randInt(1) == 0) ? info.pos.X + Util.randFloat(100) : info.pos.X - Util.randFloat(100);
				float y = (Util.randInt(1) == 0) ? info.pos.Y + Util.randFloat(100) : info.pos.Y - Util.randFloat(100);
				int glowCount = -1;
				// Only the first stone carries the full gained amount as its glow count; the rest
				// get -1.
				if (i == 0) {
					glowCount = (int)elementPow;
				}
				if (elementPow >= 100000) {
					ElementStoneEffect.create(x, y, 4, glowCount);
					elementPow -= 100000;
				} else if (elementPow >= 10000) {
					ElementStoneEffect.create(x, y, 3, glowCount);
					elementPow -= 10000;
				} else if (elementPow >= 1000) {
					ElementStoneEffect.create(x, y, 2, glowCount);
					elementPow -= 1000;
				} else if (elementPow >= 100) {
					ElementStoneEffect.create(x, y, 1, glowCount);
					elementPow -= 100;
				} else {
					ElementStoneEffect.create(x, y, 0, glowCount);
					elementPow--;
				}
				if (elementPow <= 0) {
					break;
				}
			}
		}

		/// <summary>
		/// Returns true while the talk is running and false once it is over. bossTalkEndCount is
		/// negative during the talk, counts 50 frames down after it, and at 0 means done.
		/// </summary>
		private static bool bossTalk() {
			if (ShootingInfo.bossTalkEndCount > 0) {
				ShootingInfo.bossTalkEndCount--;
			} else if (ShootingInfo.bossTalkEndCount == 0) {
				return false;
			} else {
				// With no dialogue set, the boss music starts at once and the 50-frame countdown
				// begins.
				if (!ShootingInfo.bossTalk) {
					SoundManager.playSound("stage" + ShootingInfo.stage + "_boss", 0, true, 1.0f);
					ShootingInfo.bossTalkEndCount = 50;
				} else if (ShootingInfo.bossTalkStartCount > 0) {
					ShootingInfo.bossTalkStartCount--;
				} else {
					// The script moves on when the player presses, and at index 0 it moves on by
					// itself, so the first message shows without a press.
					if (InputManager.inputInfo.b1Type || InputManager.inputInfo.b3Press ||
						ShootingInfo.bossTalkScriptIndex == 0) {
						ShootingInfo.bossTalkAnimeCount = 0;
						ShootingInfo.bossTalkFlushCount = -1;

						// Earlier speakers are kept so that transitions can compare old and new
						// characters.
						ShootingInfo.bossTalkBeforeChar1 = ShootingInfo.bossTalkChar1;
						ShootingInfo.bossTalkBeforeChar2 = ShootingInfo.bossTalkChar2;
						ShootingInfo.bossTalkBeforeChar = ShootingInfo.bossTalkNowChar;

						// Commands run in order until an "m" line shows a message or "end"
						// finishes; for example, "cc1", tab, a name, followed by "m", tab, a line
						// of text, sets speaker 1 and stops at that text. Lines with a wrong field
						// count are skipped.
						while (ShootingInfo.bossTalkScriptIndex < ShootingInfo.bossTalkScripts.Length) {
							string s = ShootingInfo.bossTalkScripts[ShootingInfo.bossTalkScriptIndex++];
							string[] val = s.Split('\t');
							if (val.Length > 0) {
								if ((val[0] == "m") && (val.Length == 2)) {
									ShootingInfo.bossTalkMsg = val[1];
									break;
								} else if (val[0] == "out1") {
									ShootingInfo.bossTalkChar1 = null;
									ShootingInfo.bossTalkChar1EffectFlag = true;
								} else if (val[0] == "out2") {
									ShootingInfo.bossTalkChar2 = null;
									ShootingInfo.bossTalkChar2EffectFlag = true;
								} else if ((val[0] == "cc1") && (val.Length == 2)) {
									ShootingInfo.bossTalkChar1 = val[1];
									ShootingInfo.bossTalkChar1EffectFlag = false;
								} else if ((val[0] == "cc2") && (val.Length == 2)) {
									ShootingInfo.bossTalkChar2 = val[1];
									ShootingInfo.bossTalkChar2EffectFlag = false;
								} else if ((val[0] == "ce1") && (val.Length == 2)) {
									ShootingInfo.bossTalkChar1 = val[1];
									ShootingInfo.bossTalkChar1EffectFlag = true;
								} else if ((val[0] == "ce2") && (val.Length == 2)) {
									ShootingInfo.bossTalkChar2 = val[1];
									ShootingInfo.bossTalkChar2EffectFlag = true;
								} else if ((val[0] == "main") && (val.Length == 2)) {
									// int.Parse throws if the field is not a whole number; the
									// same holds for the fade times below.
									ShootingInfo.bossTalkNowChar = int.Parse(val[1]);
								} else if ((val[0] == "sound") && (val.Length == 2)) {
									SoundManager.playSound(val[1], 0, true, 1.0f);
								} else if ((val[0] == "se") && (val.Length == 2)) {
									SoundManager.playSE(val[1], true);
								} else if ((val[0] == "wf") && (val.Length == 3)) {
									ShootingInfo.bossTalkFlushCount = 0;
									ShootingInfo.bossTalkFlushFadeInTime = int.Parse(val[1]);
									ShootingInfo.bossTalkFlushFadeOutTime = int.Parse(val[2]);
									ShootingInfo.bossTalkFlushImage = "white";
								} else if ((val[0] == "rf") && (val.Length == 3)) {
									ShootingInfo.bossTalkFlushCount = 0;
									ShootingInfo.bossTalkFlushFadeInTime = int.Parse(val[1]);
									ShootingInfo.bossTalkFlushFadeOutTime = int.Parse(val[2]);
									ShootingInfo.bossTalkFlushImage = "red";
								} else if (val[0] == "end") {
									ShootingInfo.bossTalkEndCount = 50;
									SoundManager.playSound("stage" + ShootingInfo.stage + "_boss", 0, true, 1.0f);
									ShootingInfo.bossTalkScriptIndex = ShootingInfo.bossTalkScripts.Length;
									break;
								}
							}
						}
					} else {
						// Between presses, the text animation advances, and a running flash counts
						// up to fade-in plus fade-out before resetting to -1.
						ShootingInfo.bossTalkAnimeCount++;
						if (ShootingInfo.bossTalkFlushCount != -1) {
							ShootingInfo.bossTalkFlushCount++;
							if (ShootingInfo.bossTalkFlushCount >=
								ShootingInfo.bossTalkFlushFadeInTime + ShootingInfo.bossTalkFlushFadeOutTime) {
								ShootingInfo.bossTalkFlushCount = -1;
							}
						}
					}
				}
			}
			return true;
		}
	}
}
