/*
 * Extends the partial EnemyGameObject with per-frame pattern routines for two enemies, a mid-boss
 * turret and a boss. Each routine is a static function of one GameObjectInfo whose iVal/fVal slots
 * hold its counters, angles and sub-states. The three non-boss pattern routines spawn children or
 * reset slots while danmakuActionFirst is set. On later calls they advance their counters, spawn
 * bullets through BasicBullet or LazerBullet, and play sounds via SoundManager. Matching Final
 * routines remove children, clear the mid-boss flag where relevant, and give particles, sound,
 * score and the buster count when hp is at or below zero. The boss routine homura runs a talk
 * intro, a countdown on ShootingInfo.bossTime and a separate state machine per bossHpStock, using
 * homuraCharge, homuraSpread and homuraMove as helpers.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.manager;
using drarira.util;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.game_object.danmaku;
using drarira.game_object.image;
using drarira.shooting_info;
using drarira.sound;
using drarira.effect;
using drarira.bounding;

namespace drarira.game_object
{
    /// <summary>
    /// 敵GameObjectクラス
    /// 弾幕はここで設定する
    /// 当たり判定とかもここ
    /// 弾幕を作る所まで。挙動はBasicMoverにお任せ。
    /// </summary>
    public partial class EnemyGameObject : GameObject
    {
        #region 弾幕

        #region 7面ボス

        /// <summary>
        /// 鳳凰院 焔の 回転バラ撒きです
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5kaitenBaramaki(GameObjectInfo info)
        {
            //最初の動作
            if (info.danmakuActionFirst)
            {
                //子は赤、赤、赤,水、水、水、
                info.children.Add(create("rotate", "pBullet_hi", info.pos.X, info.pos.Y, 90, 0, 200, 0, 0, 4.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                // Six children of kind rotate are made: three hi at 90, 210 and 330, then three
                // mizu at 270, 150 and 30. Each trio is 120 degrees apart, and the trios differ in
                // 200 versus 100 and in the sign of 4.5 versus -3.5. The volleys below index
                // children 0–2 and 3–5, so this insertion order must stay.
                info.children.Add(create("rotate", "pBullet_hi", info.pos.X, info.pos.Y, 210, 0, 200, 0, 0, 4.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                info.children.Add(create("rotate", "pBullet_hi", info.pos.X, info.pos.Y, 330, 0, 200, 0, 0, 4.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                info.children.Add(create("rotate", "pBullet_mizu", info.pos.X, info.pos.Y, 270, 0, 100, 0, 0, -3.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                info.children.Add(create("rotate", "pBullet_mizu", info.pos.X, info.pos.Y, 150, 0, 100, 0, 0, -3.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                info.children.Add(create("rotate", "pBullet_mizu", info.pos.X, info.pos.Y, 30, 0, 100, 0, 0, -3.5f, 0, 0, 0.08f, 6.0f, 0.1f, 100, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                // iVal[4] is the start-up wait counter and iVal[5] the volley frame counter; slots
                // 6 and 7 are only zeroed here.
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.danmakuActionFirst = false;
            }

            //本当の最初の動作の後の待機時間
            if (info.iVal[4] > 30)
            {
                // Counts 0 to 30 each return early, giving 31 idle calls. At 31 the counter is
                // parked at -1, so neither branch runs again and firing starts on this same call.
                info.iVal[4] = -1;
            }else if (info.iVal[4] >= 0)
            {
                info.iVal[4]++;
                // Returning here also skips the volley counter, so iVal[5] only starts counting
                // once the wait is over.
                return false;
            }

            //rotateしてるので速度は回転状態によって求める
            if ((info.iVal[5] % info.fVal[0] == 0) && (info.iVal[5] < 530))
            {
                //発射音
                SoundManager.playSE("bullet1_mini", true);
                // A volley fires when iVal[5] is a multiple of fVal[0], which this method does not
                // set, and stops once iVal[5] reaches 530. With fVal[0] = 10 that is frames 0, 10,
                // ..., 520, or 53 volleys. The remainder is a float operation, so an fVal[0] of 0
                // gives NaN and nothing fires.
                for (int i = 0; i < 3; i++)
                {
                    // Each bullet starts at a child's current position and heads along the line
                    // from the boss centre through that child, so the spray follows the children's
                    // rotation.
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[i].pos.X, info.children[i].pos.Y, BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[i].pos.X, info.children[i].pos.Y), 3.5f, 0, 0f), "vBullet_hi");
                }
                // Children 3 to 5 get the same outward aim but the mizu bullet image.
                for (int i = 3; i < 6; i++)
                {
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[i].pos.X, info.children[i].pos.Y, BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[i].pos.X, info.children[i].pos.Y), 3.5f, 0, 0f), "vBullet_mizu");
                }
            }
            // The counter keeps growing past 530, so the pattern goes silent without any explicit
            // end state.
            info.iVal[5]++;

            // Returns false on every call; only the Final routine below returns true.
            return false;
        }

        /// <summary>
        /// 鳳凰院 焔の 後処理です
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5kaitenBaramakiFinal(GameObjectInfo info)
        {
            //子を順次すべて消滅
            foreach (GameObjectInfo child in info.children)
            {
                // Children are removed before the hp check, so they go whether or not the boss was
                // defeated.
                GameObjectManager.death(child);
            }

            //倒された時の処理
            if (info.hp <= 0)
            {
                //パーティクル飛び散る
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                //得点
                deathScore(info);
                // Enemies flagged by scriptEnemyFlag also count toward
                // ShootingInfo.enemyBusterCount; others score without being counted.
                if (info.scriptEnemyFlag)
                {
                    ShootingInfo.enemyBusterCount++;
                }
            }
            // True is returned whether or not the enemy was killed.
            return true;
        }

        #endregion

        #region 7面雑魚

        /// <summary>
        /// 小牧　空　通常弾幕
        /// あたしが、負けるわけないでしょ？
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5Zurasi3way(GameObjectInfo info)
        {
            //最初の動作
            if (info.danmakuActionFirst)
            {
                // iVal[4] is the frame within a burst, iVal[5] the number of restarts, fVal[7] the
                // current aim and fVal[8] the current speed.
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.fVal[7] = 0;
                info.fVal[8] = 0;
                info.danmakuActionFirst = false;
            }
            // The counter is incremented before the checks, so the first call after setup sees 1
            // and fires at once.
            info.iVal[4]++;

            //1弾
            if (info.iVal[4] == 1 || info.iVal[4] == 5 || info.iVal[4] == 9 || info.iVal[4] == 13 || info.iVal[4] == 17)
            {
                // Volleys land on frames 1, 5, 9, 13 and 17. Only the first one aims, offsetting
                // 10 degrees to a side picked by fVal[0]: 0 subtracts and any other value adds. It
                // also sets speed 2.
                if (info.iVal[4] == 1)
                {
                    //発射音
                    SoundManager.playSE("bullet2", true);
                    // The player angle is read once per burst; later volleys in the burst do not
                    // track the player.
                    info.fVal[7] = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                    //中から三つ
                    if (info.fVal[0] == 0)
                    {
                        //左へ
                        info.fVal[7] -= 10;
                    }
                    else
                    {
                        //右へ
                        info.fVal[7] += 10;
                    }
                    //スピード
                    info.fVal[8] = 2;
                }
                else
                {
                    //角度変更
                    if (info.fVal[0] == 0)
                    {
                        //左の人
                        info.fVal[7] += 2.5f;
                    }
                    else
                    {
                        //右の人
                        info.fVal[7] -= 2.5f;
                    }
                    //スピード
                    info.fVal[8] += 1.5f;
                }
    
                //3Way
                for (int i = 0; i < 3; i++)
                {
                    // Before each later volley the centre steps 2.5 degrees back toward the aim
                    // and speeds up by 1.5. For fVal[0] = 0 the centres are aim-10, -7.5, -5, -2.5
                    // and 0, with speeds 2, 3.5, 5, 6.5 and 8. Each volley fires at centre-15,
                    // centre and centre+15.
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(info.fVal[7] - 15 + i * 15, info.fVal[8], 0, 0f), "maruBullet");
                }
            }
            // At frame 70 the burst restarts while fewer than three restarts have happened, giving
            // four bursts of five volleys. After that iVal[4] runs on past 70 and nothing more
            // fires.
            if (info.iVal[4] == 70 && info.iVal[5] < 3)
            {
                info.iVal[4] = 0;
                info.iVal[5]++;
            }

            return false;
        }
        /// <summary>
        /// 小牧　空　通常弾幕後処理
        /// あたしが、負けるわけないでしょ？
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5Zurasi3wayFinal(GameObjectInfo info)
        {
            //倒された時の処理
            if (info.hp <= 0)
            {
                //パーティクル飛び散る
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                // Death effects apply only when hp is at or below zero; this enemy has no children
                // to remove.
                SoundManager.playSE("zako_death", true);
                //得点
                deathScore(info);
                if (info.scriptEnemyFlag)
                {
                    ShootingInfo.enemyBusterCount++;
                }
            }
            return true;
        }
        #endregion

        #region 7面中ボス　幽霊船

        #region 中ボス　幽霊船　砲台部分

        /// <summary>
        /// 中ボス砲台ルーチン
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5MiddleBoss(GameObjectInfo info)
        {
            //中ボスなのでマーク
            if (info.danmakuActionFirst)
            {
                // middleBossFlag stays set until the 2245-frame limit below or the Final routine
                // clears it.
                ShootingInfo.middleBossFlag = true;
                // The six option children form mirrored pairs in their x value: hi at ±30, mizu at
                // ±100 and kaze at ±50. Indices 0–1 fire aimed bullets, 2–3 lasers and 4–5 rings,
                // so this order matters.
                info.children.Add(create("option", "pBullet_hi", info.pos.X, info.pos.Y, 30, 50, 5, info));
                info.children.Add(create("option", "pBullet_hi", info.pos.X, info.pos.Y, -30, 50, 5, info));
                info.children.Add(create("option", "pBullet_mizu", info.pos.X, info.pos.Y, 100, -20, 5, info));
                info.children.Add(create("option", "pBullet_mizu", info.pos.X, info.pos.Y, -100, -20, 5, info));
                info.children.Add(create("option", "pBullet_kaze", info.pos.X, info.pos.Y, 50, -80, 5, info));
                info.children.Add(create("option", "pBullet_kaze", info.pos.X, info.pos.Y, -50, -80, 5, info));
                // iVal[4] drives the same 31-call start-up wait as the rotating routine; iVal[8]
                // counts pattern frames after it.
                info.iVal[4] = 0;
                info.iVal[8] = 0;
                // 砲台のフレーム数
                info.iVal[5] = 70;
                // 左右ショットの角度
                info.fVal[0] = 0;
                info.fVal[1] = 0;
                //レーザー
                info.iVal[6] = 0;
                info.fVal[2] = 0;
                //風
                info.iVal[7] = 0;
                info.fVal[3] = 0;
                info.danmakuActionFirst = false;
            }
            //本当の最初の動作の後の待機時間
            if (info.iVal[4] > 30)
            {
                // Same wait as the rotating routine: 31 early returns, then the counter parks at
                // -1 and firing starts on that call.
                info.iVal[4] = -1;
            }
            else if (info.iVal[4] >= 0)
            {
                info.iVal[4]++;
                return false;
            }
            //創作弾幕のフレーム数
            info.iVal[8]++;
            // iVal[8], iVal[6] and iVal[7] all start at 0 and rise once per pattern frame, so they
            // stay equal while the pattern runs. After frame 2245 every call clears middleBossFlag
            // and returns before firing anything.
            if (info.iVal[8] > 2245)
            {
                //中ボス消滅
                ShootingInfo.middleBossFlag = false;
                return false;
            }
            //火は通常弾幕です。
            info.iVal[5]++;
            // The aimed salvo repeats every 80 frames, with one bullet from children 0 and 1 at
            // offsets 0, 5, 10, 15 and 20. iVal[5] starts at 70 and is incremented first, so the
            // first salvo lands on pattern frame 10, when it reaches 80.
            switch (info.iVal[5] % 80)
            {
                case 0:
                case 5:
                case 10:
                case 15:
                case 20:
                    //発射音
                    SoundManager.playSE("bullet1_mini", true);
                    //最初だけ角度
                    if (info.iVal[5] % 80 == 0)
                    {
                        // Aim is refreshed only at offset 0, so the four follow-up shots keep that
                        // direction at speed 5.
                        info.fVal[0] = Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                        info.fVal[1] = Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                    }
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y, BasicMover.create(info.fVal[0], 5, 0f, 0f), "vBullet_hi");
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[1].pos.X, info.children[1].pos.Y, BasicMover.create(info.fVal[1], 5, 0f, 0f), "vBullet_hi");
                    break;
            }

            //水は通常レーザー
            info.iVal[6]++;
            // Lasers fire every 15 frames while iVal[8] is under 2200, on frames 15 to 2190, for
            // 146 volleys. Each mizu child emits a pair at 110+fVal[2] and 70-fVal[2], mirrored
            // about 90 degrees.
            if (info.iVal[6] % 15 == 0 && info.iVal[8] < 2200)
            {
                SoundManager.playSE("bullet1", true);
                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[2].pos.X, info.children[2].pos.Y, 110 + info.fVal[2], 2.5f, 0, 0, "nidle", 0.015f);
                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[2].pos.X, info.children[2].pos.Y, 70 - info.fVal[2], 2.5f, 0, 0, "nidle", 0.015f);
                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[3].pos.X, info.children[3].pos.Y, 110 + info.fVal[2], 2.5f, 0, 0, "nidle", 0.015f);
                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[3].pos.X, info.children[3].pos.Y, 70 - info.fVal[2], 2.5f, 0, 0, "nidle", 0.015f);
                // The pair opens by 22.5 per volley. The second volley, on frame 30 and before any
                // ring, fires at 132.5 and 47.5.
                info.fVal[2] += 22.5f;
            }

            //風は丸弾
            info.iVal[7]++;
            // Rings fire every 100 frames while iVal[8] is under 2000, on frames 100 to 1900, for
            // 19 rings.
            if (info.iVal[7] % 100 == 0 && info.iVal[8] < 2000)
            {
                //発射音
                SoundManager.playSE("bullet2", true);
                for (int i = 0; i < 16; i++)
                {
                    // Sixteen bullets 22 degrees apart cover 0 to 330. The left ring is turned by
                    // +fVal[2] and the right by -fVal[2]. Both the laser block and this block
                    // advance fVal[2], so each pattern's rotation depends on both.
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[4].pos.X, info.children[4].pos.Y, BasicMover.create((22.0f * i + info.fVal[2]), 1.0f, 0f, 0f), "maruBullet");
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[5].pos.X, info.children[5].pos.Y, BasicMover.create((22.0f * i - info.fVal[2]), 1.0f, 0f, 0f), "maruBullet");
                }
                info.fVal[2] += 9.5f;
            }
            return false;
        }
        /// <summary>
        /// 中ボス砲台ルーチン後処理
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool stage5MiddleBossFinal(GameObjectInfo info)
        {
            //中ボスマーク消す
            ShootingInfo.middleBossFlag = false;
            //子も消す
            foreach (GameObjectInfo child in info.children)
            {
                // This cleanup runs on any exit, defeat or not, and comes after the flag is
                // cleared.
                GameObjectManager.death(child);
            }

            //倒された時の処理
            if (info.hp <= 0)
            {
                //パーティクル飛び散る
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                //得点
                deathScore(info);
                // The buster count follows the same scriptEnemyFlag rule as the other Final
                // routines.
                if (info.scriptEnemyFlag)
                {
                    ShootingInfo.enemyBusterCount++;
                }
            }
            return true;
        }
        #endregion

        #endregion

        #region 7面ボス　本体

        /// <summary>
        /// 鳳凰院 焔 ボス本体ルーチン
        /// 会話、時間切れ、体力ストックごとの弾幕
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        private static bool homura(GameObjectInfo info)
        {
            //登場と会話
            if (ShootingInfo.bossFirstFlag || ShootingInfo.bossTalkingFlag)
            {
                // The first intro call waits for the entry movement to end. It then switches to
                // talk mode and sets the subtitle, name and red name colour used during the talk.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        ShootingInfo.bossTalkingFlag = true;
                        ShootingInfo.bossFirstFlag = false;
                        ShootingInfo.bossTalkEnemySubName = "火の守護者";
                        ShootingInfo.bossTalkEnemyName = "鳳凰院 焔";
                        ShootingInfo.bossTalkEnemyNameColor = new Color(255, 0, 0, 255);
                    }
                    return false;
                }
                // While bossTalk reports that the talk is still running, the boss does nothing
                // else.
                if (bossTalk())
                {
                    return false;
                }
                // When the talk ends, the boss gets BOX bounding and count restarts at 0.
                // Execution falls through, so the current stock's pattern begins on this call with
                // danmakuActionFirst already false.
                ShootingInfo.bossTalkingFlag = false;
                info.bounding.div = Bounding.BOX;
                info.count = 0;
            }

            //最後のストックで時間切れか倒されたら何もしない
            if (ShootingInfo.bossHpStock == 0 && (ShootingInfo.bossTime <= 0 || info.hp <= 0))
            {
                // Once the last stock is timed out or drained, the routine stops acting entirely,
                // including the timer.
                return false;
            }

            //制限時間
            ShootingInfo.bossTime--;
            // A timeout is reported as a defeat by setting hp to -1. The timer is decremented only
            // after the talk, so talk time is not charged.
            if (ShootingInfo.bossTime <= 0)
            {
                info.hp = -1;
                return false;
            }

            // Each stock runs its own sub-state in iVal[4]. homura only ever resets info.count to
            // 0, and every threshold below is measured against it.
            if (ShootingInfo.bossHpStock == 2)
            {
                // homuraMove sets danmakuActionFirst again, so after each move the boss waits for
                // movingFlag to clear and count to reset.
                if (info.danmakuActionFirst)
                {
                    //移動が終わるまで待つ
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                }
                else
                {
                    // Stock 2 cycles iVal[4] through 0 → 1 → 2 → 3 → 4 → 5 → 0. State 0 charges
                    // for 120 frames, the odd states fire rings, and states 2 and 4 fire three-way
                    // shots. A move follows every state.
                    bool moveFlag = false;
                    if (info.iVal[4] == 0 && info.count == 1)
                    {
                        homuraCharge(info);
                    }
                    //全方位弾
                    if (info.iVal[4] == 1 || info.iVal[4] == 3 || info.iVal[4] == 5)
                    {
                        // Each firing state shoots on counts 20, 25 and 30, which give steps 0, 1
                        // and 2.
                        if (info.count >= 20 && info.count % 5 == 0)
                        {
                            int step = (info.count - 20) / 5;
                            DanmakuInfo.dispose(info.danmakuInfo);
                            // Step 1 uses 16 bullets and steps 0 and 2 use 17, with step + 2 (2,
                            // 3, 4) in the ninth argument. The previous danmakuInfo is disposed
                            // first, so only one is held.
                            info.danmakuInfo = DanmakuNWay.create(info, step == 1 ? 16 : 17, 90, 360, 0, false, 0, 1, step + 2, 0, 0, "vBullet_hi", 255, 255, 255);
                            info.danmakuFlag = true;
                            SoundManager.playSE("bullet2", true);
                            // On step 2 the state advances, with 5 wrapping to 0, and count resets
                            // to 0. That reset keeps the next state's checks below from firing on
                            // the same call.
                            if (step == 2)
                            {
                                if (info.iVal[4] == 5)
                                {
                                    info.iVal[4] = 0;
                                }
                                else
                                {
                                    info.iVal[4]++;
                                }
                                info.count = 0;
                                moveFlag = true;
                            }
                        }
                    }
                    //加速する3Way
                    if (info.iVal[4] == 2 || info.iVal[4] == 4)
                    {
                        if (info.count >= 20 && info.count % 5 == 0)
                        {
                            int step = (info.count - 20) / 5;
                            DanmakuInfo.dispose(info.danmakuInfo);
                            // The value 0.02 + 0.03 * step gives 0.02, 0.05 and 0.08 for the three
                            // shots, each a 3-way over 60 degrees.
                            info.danmakuInfo = DanmakuNWay.create(info, 3, 90, 60, 0, true, 0, 1, 1, 0.02f + 0.03f * step, 8, "mBullet_hi", 255, 255, 255);
                            info.danmakuFlag = true;
                            SoundManager.playSE("bullet2", true);
                            if (step == 2)
                            {
                                info.iVal[4]++;
                                moveFlag = true;
                                info.count = 0;
                            }
                        }
                    }
                    //溜め終わり
                    if (info.iVal[4] == 0 && info.count >= 120)
                    {
                        // This check sits after the firing checks, so the state-1 ring cannot fire
                        // on the call that ends the charge. Count is not reset here because the
                        // following move resets it when it ends.
                        info.iVal[4]++;
                        moveFlag = true;
                    }
                    if (moveFlag)
                    {
                        // A move starts only on the call that finished a state.
                        homuraMove(info);
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                if (info.danmakuActionFirst)
                {
                    //移動が終わるまで待つ
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                }
                else
                {
                    // Stock 1 alternates two states without moving. State 0 charges, then fires
                    // from count 120 to 300; state 1 sprays until count 100.
                    if (info.iVal[4] == 0 && info.count == 1)
                    {
                        homuraCharge(info);
                    }
                    if (info.iVal[4] == 0 && info.count >= 120)
                    {
                        // elapsed counts from the end of the 120-frame charge.
                        int elapsed = info.count - 120;
                        //扇状の丸弾
                        if (elapsed % 30 == 0)
                        {
                            float baseAngle = 0;
                            // A fan fires every 30 frames, seven in all; elapsed / 30 picks the
                            // base angle, so elapsed 60 gives 139.
                            switch (elapsed / 30)
                            {
                                case 0: baseAngle = 49; break;
                                case 1: baseAngle = 109; break;
                                case 2: baseAngle = 139; break;
                                case 3: baseAngle = 109; break;
                                case 4: baseAngle = 79; break;
                                case 5: baseAngle = 49; break;
                                case 6: baseAngle = 19; break;
                            }
                            // Each fan is two triples, at base+16/19/22 and base+6/3/0, with
                            // speeds 4, 3.5 and 3 in that order.
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 16, 4, 0f, 0f), "maruBullet");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 19, 3.5f, 0f, 0f), "maruBullet");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 22, 3, 0f, 0f), "maruBullet");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 6, 4, 0f, 0f), "maruBullet");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 3, 3.5f, 0f, 0f), "maruBullet");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle, 3, 0f, 0f), "maruBullet");
                            SoundManager.playSE("bullet2", true);
                        }
                        //回る針弾
                        if (elapsed % 2 == 0)
                        {
                            // Two needles every 2 frames sweep in opposite directions at 2.5
                            // degrees per frame, so elapsed 60 gives 390 and 150. elapsed is even
                            // here, so the integer division is exact.
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(240 + 5 * elapsed / 2, 1, 0.05f, 5), "nidle");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(300 - 5 * elapsed / 2, 1, 0.05f, 5), "nidle");
                        }
                        // At elapsed 180 the last fan has just fired on this call, after 91 needle
                        // pairs. The state then flips to the spray and count restarts.
                        if (elapsed / 30 == 6)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 1 && info.count % 5 == 0)
                    {
                        //ばら撒き
                        SoundManager.playSE("bullet2", true);
                        for (int i = 0; i < 32; i++)
                        {
                            // On each count divisible by 5, 32 bullets 11 degrees apart (352
                            // degrees in all) get a random angle offset and speed from
                            // Util.randFloat.
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(11 * i + Util.randFloat(8), Util.randFloat(1, 4), 0f, 0f), "vBullet_hi");
                        }
                        // The volley at count 100 is the last; the state then returns to the
                        // charge.
                        if (info.count / 5 == 20)
                        {
                            info.iVal[4] = 0;
                            info.count = 0;
                        }
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 0)
            {
                if (info.danmakuActionFirst)
                {
                    //移動が終わるまで待つ
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                }
                else
                {
                    bool moveFlag = false;
                    // Stock 0 runs iVal[4] through 0 → 1 → 2 → 3 → 0, and states 0 and 3 charge at
                    // count 1. States 0, 1 and 2 each fire one aimed spread and move; state 3
                    // fires a spiral and then moves.
                    if ((info.iVal[4] == 0 || info.iVal[4] == 3) && info.count == 1)
                    {
                        homuraCharge(info);
                    }
                    //自機狙いの5方向散弾
                    if ((info.iVal[4] == 0 && info.count >= 120) || ((info.iVal[4] == 1 || info.iVal[4] == 2) && info.count >= 20))
                    {
                        // The spread covers aim -60, -30, 0, +30 and +60. Each direction gets 30
                        // bullets scattered by homuraSpread(6), with random speed and limit and
                        // -0.05 acceleration: 150 bullets per volley.
                        float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 60;
                        for (int i = 0; i < 5; i++)
                        {
                            for (int j = 0; j < 30; j++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + 30 * i + homuraSpread(6), Util.randFloat(2, 7), -0.05f, Util.randFloat(1, 7)), "mBullet_hi");
                            }
                        }
                        SoundManager.playSE("bullet1", true);
                        // The increment and move make this fire once per state. State 0 waits for
                        // count 120, while states 1 and 2 wait for count 20.
                        info.iVal[4]++;
                        moveFlag = true;
                    }
                    //渦巻き丸弾
                    if (info.iVal[4] == 3 && info.count >= 120 && info.count % 2 == 0)
                    {
                        // The spiral angle steps 15 degrees per volley, so count 120 gives 15 * 20
                        // = 300.
                        int baseAngle = 15 * ((info.count - 80) / 2);
                        for (int i = 0; i < 10; i++)
                        {
                            // Speeds run from 1 to 5.5 toward a limit of 6 - 0.5 * i. The first
                            // five speed up by 0.05 and the last four slow down by 0.05, so i = 0
                            // goes from 1 toward 6 and i = 9 from 5.5 toward 1.5. i = 5 keeps 3.5,
                            // with accel and limit left at 0.
                            float speed = 1 + 0.5f * i;
                            float accel = 0;
                            float limit = 0;
                            if (i < 5)
                            {
                                accel = 0.05f;
                                limit = 6 - 0.5f * i;
                            }
                            else if (i > 5)
                            {
                                accel = -0.05f;
                                limit = 6 - 0.5f * i;
                            }
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(baseAngle + homuraSpread(6), speed, accel, limit), "maruBullet");
                        }
                        // count / 2 - 60 reaches 23 at count 166. Volleys therefore fire on counts
                        // 120 to 166, 24 in all, before the state returns to 0 and moves.
                        if (info.count / 2 - 60 >= 23)
                        {
                            info.iVal[4] = 0;
                            moveFlag = true;
                        }
                        SoundManager.playSE("bullet2", true);
                    }
                    if (moveFlag)
                    {
                        homuraMove(info);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 溜めのエフェクトと音
        /// </summary>
        /// <param name="info"></param>
        private static void homuraCharge(GameObjectInfo info)
        {
            // Red particles appear at the boss position offset by GameManager.x/y, together with
            // the charge sound.
            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 0, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
            SoundManager.playSE("power_tame", true);
        }

        /// <summary>
        /// 正負どちらかのランダムなずれ
        /// </summary>
        /// <param name="range"></param>
        /// <returns></returns>
        private static float homuraSpread(float range)
        {
            // The sign depends on whether Util.randInt(1) returns 0, and the magnitude comes from
            // Util.randFloat(range).
            return Util.randInt(1) == 0 ? Util.randFloat(range) : -Util.randFloat(range);
        }

        /// <summary>
        /// 今の位置に応じて次の位置へ移動させる
        /// </summary>
        /// <param name="info"></param>
        private static void homuraMove(GameObjectInfo info)
        {
            // The old mover is disposed before a new one is set. Setting movingFlag and
            // danmakuActionFirst makes homura stop firing until the move ends, then restart count.
            MoverInfo.dispose(info.moverInfo);
            info.movingFlag = true;
            info.danmakuActionFirst = true;
            float targetX;
            float targetY;
            float speed;
            // Targets depend on the x band: below 150, above 350, or between. Every target lies in
            // a different band from its source, since left goes to 400 or 230, right to 220 or
            // 110, and centre to 370 or 80. Consecutive positions therefore never share a band.
            if (info.pos.X < 150)
            {
                if (Util.randInt(1) == 0)
                {
                    targetX = 400;
                    targetY = 120;
                    speed = 7;
                }
                else
                {
                    targetX = 230;
                    targetY = 160;
                    speed = 5;
                }
            }
            else if (info.pos.X > 350)
            {
                if (Util.randInt(1) == 0)
                {
                    targetX = 220;
                    targetY = 180;
                    speed = 5;
                }
                else
                {
                    targetX = 110;
                    targetY = 200;
                    speed = 7;
                }
            }
            else if (Util.randInt(1) == 0)
            {
                targetX = 370;
                targetY = 190;
                speed = 5;
            }
            else
            {
                targetX = 80;
                targetY = 100;
                speed = 5;
            }
            // The mover heads straight at the target at the chosen speed with -0.08 acceleration
            // and is given the distance. From (100, 150) to (400, 120) that is the square root of
            // 300*300 + 30*30, about 301.5.
            info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, targetX, targetY), speed, -0.08f, 1, 2, Util.length(info.pos.X, info.pos.Y, targetX, targetY)), info);
        }

        #endregion

        #endregion
    }
}
