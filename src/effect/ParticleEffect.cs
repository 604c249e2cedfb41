/*
 * Runs a fixed pool of particle emitters. setParticle claims the first free ParticleEffectInfo,
 * action moves each used emitter forward by one step per call by spawning bursts and moving its
 * particles along straight rays from the emitter point, and paint passes every live particle to
 * Sprite3D as a point sprite. init must run first because it fills the pool that every other
 * method uses, and clear frees all emitters and particles. With r > 0 particles fly outward from
 * the centre; with r <= 0 they start on a random radius and move in toward the centre.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.sound;
using drarira.graphics;

namespace drarira.effect {
/**********************************************************************
*
*	ParticleEffect
*
**********************************************************************/
	public class ParticleEffect {
		
		/**********************************************************
		*	変数定義
		**********************************************************/
		public const int PARTICLE_EFFECT_MAX = 1000;
		/// <summary>
		/// 1000 emitters, each with room for 300 particles; the objects are made once in init and
		/// reused.
		/// </summary>
		private static ParticleEffectInfo[] info = new ParticleEffectInfo[PARTICLE_EFFECT_MAX];
		private static Random random = new Random();

		/**********************************************************
		*	初期化
		**********************************************************/
		public static void init(){
			for(int i=0;i<info.Length;i++){
				info[i] = new ParticleEffectInfo();
			}
			clear();
		}

		/**********************************************************
		*	パーティクルをセットする
		**********************************************************/
		public static void setParticle(Texture2D tex, byte cr, byte cg, byte cb,
				float x, float y, float v, float d, float r, float size, float scaleMax, float scaleMin,
				float speedMax, float speedMin, int count, int wait, int loopCount) {
			
			// Uses a linear search for the first unused emitter; when all 1000 are in use, the
			// request is ignored.
			for (int i = 0; i < info.Length; i++) {
				if (!info[i].used) {
					info[i].used = true;
					info[i].tex = tex;
					info[i].cr = cr;
					info[i].cg = cg;
					info[i].cb = cb;
					info[i].x = x;
					info[i].y = y;
					info[i].v = v;
					info[i].d = d;
					info[i].r = r;
					info[i].size = size;
					info[i].scaleMax = scaleMax;
					info[i].scaleMin = scaleMin;
					info[i].speedMax = speedMax;
					info[i].speedMin = speedMin;
					info[i].count = count;
					info[i].wait = wait;
					info[i].loopCount = loopCount;
					// A wait counter of 0 makes the first burst fire on the next action call.
					info[i].nowWait = 0;
					break;
				}
			}
		}
		
		/**********************************************************
		*	パーティクルの動作
		**********************************************************/
		public static void action() {
			foreach (ParticleEffectInfo peInfo in info) {
				if (peInfo.used) {
					// The post-decrement tests the old value, so with wait 3 the counter goes 3,
					// 2, 1, 0 and a burst fires on every fourth call, that is every wait+1 calls.
					if (peInfo.nowWait-- <= 0) {
						// loopCount is the number of bursts still to fire: -1 means endless and 0
						// means none are left.
						if (peInfo.loopCount > 0 || peInfo.loopCount == -1) {
							for (int j = 0; j < peInfo.count; j++) {
								// Each new particle takes the first free one of the emitter's 300
								// slots; when all are in use, that particle is not made.
								for (int h = 0; h < peInfo.pUsed.Length; h++) {
									if (!peInfo.pUsed[h]) {
										peInfo.pUsed[h] = true;
										
										peInfo.pSize[h] = peInfo.size;
										// Picks a random value between scaleMin and scaleMax;
										// speed is chosen the same way below.
										peInfo.pScale[h] = (float)(random.NextDouble() * (peInfo.scaleMax - peInfo.scaleMin) + peInfo.scaleMin);
										peInfo.pSpeed[h] = (float)(random.NextDouble() * (peInfo.speedMax - peInfo.speedMin) + peInfo.speedMin);

										// The direction in degrees is spread evenly over a width
										// of d centred on v: with v 90 and d 60 it falls between
										// 60 and 120.
										peInfo.pv[h] = peInfo.v - peInfo.d/2f + (float)(random.NextDouble() * peInfo.d);
										
										// Outward particles start at the centre and end at a
										// random radius below r; inward ones start on that radius
										// and end at the centre.
										if(peInfo.r > 0){
											peInfo.px[h] = peInfo.x;
											peInfo.py[h] = peInfo.y;
											peInfo.pr[h] = (float)(random.NextDouble() * peInfo.r);
											peInfo.nowR[h] = 0;
										}else{
											peInfo.pr[h] = (float)(random.NextDouble() * Math.Abs(peInfo.r));
											peInfo.nowR[h] = peInfo.pr[h];
											peInfo.px[h] = peInfo.x + peInfo.nowR[h] * (float)Math.Cos(MathHelper.ToRadians(peInfo.pv[h]));
											peInfo.py[h] = peInfo.y + peInfo.nowR[h] * (float)Math.Sin(MathHelper.ToRadians(peInfo.pv[h]));
										}
										
										// Turns the ratio into a total change in size, then
										// spreads it over the pr/speed steps of the particle's
										// life. Example: size 10 and scale 0.5 give -5; pr 20 and
										// speed 4 give 5 steps, so -1 per step. A life shorter
										// than one step gets no change.
										peInfo.pScale[h] = peInfo.pSize[h] * peInfo.pScale[h] - peInfo.pSize[h];
										peInfo.pScale[h] = peInfo.pr[h] / peInfo.pSpeed[h] >= 1 ? peInfo.pScale[h] / (peInfo.pr[h] / peInfo.pSpeed[h]) : 0;
										
										break;
									}
								}
							}
							if (peInfo.loopCount > 0) {
								peInfo.loopCount--;
							}
							// Reloads the counter after each burst, so the gap between bursts
							// starts again.
							peInfo.nowWait = peInfo.wait;
						}
					}
					
					// Set when any particle of this emitter is still alive after this step.
					bool flag = false;
					for (int j = 0; j < peInfo.pUsed.Length; j++) {
						if (peInfo.pUsed[j]) {
							
							// Each particle ends when it reaches its own radius (outward) or
							// passes the centre (inward).
							if (peInfo.r > 0) {
								if (peInfo.nowR[j] >= peInfo.pr[j]) {
									peInfo.pUsed[j] = false;
									continue;
								}
							} else {
								if (peInfo.nowR[j] < 0) {
									peInfo.pUsed[j] = false;
									continue;
								}
							}
							
							// Position is worked out again from the emitter centre and the current
							// radius on every step instead of being moved bit by bit.
							peInfo.px[j] = peInfo.x + peInfo.nowR[j] * (float)Math.Cos(MathHelper.ToRadians(peInfo.pv[j]));
							peInfo.py[j] = peInfo.y + peInfo.nowR[j] * (float)Math.Sin(MathHelper.ToRadians(peInfo.pv[j]));
							
							peInfo.pSize[j] += peInfo.pScale[j];
							
							if(peInfo.r > 0){
								peInfo.nowR[j] += peInfo.pSpeed[j];
							}else{
								peInfo.nowR[j] -= peInfo.pSpeed[j];
							}
							
							flag = true;
						}
					}
					
					// The emitter is freed only after its particles are all gone and no bursts or
					// wait remain; an endless one (-1) only by clear().
					if (!flag && peInfo.loopCount == 0 && peInfo.nowWait <= 0) {
						peInfo.used = false;
						peInfo.tex = null;
					}
				}
			}
		}

		/**********************************************************
		*	パーティクルの描画
		**********************************************************/
		public static void paint() {
			// Particles from all emitters go into one point-sprite pass; Sprite3D groups them by
			// texture and colour.
			Sprite3D.beginPointSprite();
			foreach (ParticleEffectInfo peInfo in info) {
				if (peInfo.used) {
					for (int j = 0; j < peInfo.pUsed.Length; j++) {
						if (peInfo.pUsed[j]) {
							Sprite3D.drawPointSprite(peInfo.tex, peInfo.px[j], peInfo.py[j], peInfo.pSize[j], peInfo.cr, peInfo.cg, peInfo.cb);
						}
					}
				}
			}
			Sprite3D.endPointSprite();
		}

		/**********************************************************
		*	全てのパーティクルの暗殺
		**********************************************************/
		public static void clear() {
			// Unlike the release in action, this also clears each particle flag, so a reused
			// emitter starts with no particles.
			foreach (ParticleEffectInfo peInfo in info) {
				peInfo.used = false;
				peInfo.tex = null;
				for (int j = 0; j < peInfo.pUsed.Length; j++) {
					peInfo.pUsed[j] = false;
				}
			}
		}
	}

/**********************************************************************
*
*	ParticleEffectInfo
*
**********************************************************************/
	public class ParticleEffectInfo{
		
		/// <summary>
		/// Number of particles one emitter can have alive at once.
		/// </summary>
		public const int PARTICLE_MAX = 300;

		public bool used;					// 使用の有無
		public int div;						// 液類
		public Texture2D tex;				// テクスチャ
		public byte cr, cg, cb;				// RGB
		
		public float x, y;					// 座標
		public float v, d;					// 角度
		public float r;						// 半径
		public float size;					// サイズ
		public float scaleMax, scaleMin;	// 縮小率
		public float speedMax, speedMin;	// 速度
		
		public int count;					// 表示数
		public int wait;					// 待ち
		public int loopCount;				// ループ数
		public int nowWait;					// 待ちカウント
		
		/// <summary>
		/// Parallel arrays indexed by particle slot; an entry counts only while pUsed is true at
		/// that index.
		/// </summary>
		public bool[] pUsed = new bool[PARTICLE_MAX];	// 使用の有無
		public float[] px = new float[PARTICLE_MAX];	// X座標
		public float[] py = new float[PARTICLE_MAX];	// Y座標
		public float[] pv = new float[PARTICLE_MAX];	// 角度
		public float[] pr = new float[PARTICLE_MAX];	// 半径
		
		public float[] pSize = new float[PARTICLE_MAX];	// サイズ
		public float[] pScale = new float[PARTICLE_MAX];// 縮小
		public float[] pSpeed = new float[PARTICLE_MAX];// 速度
		public float[] nowR = new float[PARTICLE_MAX];	// 現在の半径
	}
}
