/*
 * Drives two bosses: mai runs one frame of Mai's talk, timer and attack schedule, while
 * homuraFinal and maiFinal step a boss from one hp stock to the next. They share static
 * ShootingInfo state. The Final methods decrement bossHpStock from 2 to 1 to 0, and each step
 * refills hp, bossMaxHp and bossTime and sets danmakuActionFirst. Each boss's GameObjectInfo
 * carries its schedule: count keys every shot, iVal slots hold a repeat flag, sweep state and a
 * closing-sequence counter, and children holds the spawned shooters. A step may also give the boss
 * a new mover with movingFlag set, and mai waits for that flag to clear before it resets count and
 * starts the new phase. Once the stock is spent, the Final methods return true only after a run of
 * closing explosions.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.effect;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.shooting_info;
using drarira.sound;
using drarira.util;
using drarira.bounding;

namespace drarira.game_object
{
    public partial class EnemyGameObject : GameObject
    {
        #region homuraFinal
        /// <summary>
        /// ボス赤蛮奇 その3
        /// </summary>
        private static bool homuraFinal(GameObjectInfo info)
        {
            // The branch is chosen by ShootingInfo.bossHpStock before it is changed. A value of 2
            // moves the boss to the middle phase and 1 moves it to the last phase, and both return
            // false. Any other value falls through to the closing explosion sequence at the end.
            if (ShootingInfo.bossHpStock == 2)
            {
                //1回死んだ
                SoundManager.playSE("zako_death", true);

                // size is read once, and every pass works on entry 0 of enemyBList. Each pass
                // therefore bursts particles at, and passes to death, whatever bullet is first in
                // the list at that moment. The number of passes is the list length before the
                // loop.
                int size = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < size; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                // deathScore and the buster bonus of 10 are given only while bossTime is still
                // above 0. A phase that ended with its timer spent gives neither.
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                // The middle phase gets 1200 hp and a 3600 timer. bossMaxHp is copied from the new
                // hp so it matches this phase rather than the last one.
                info.hp = 1200;
                info.score = 5000;
                info.elementPow = 5;
                info.danmakuActionFirst = true;
                // The stock drops from 2 to 1 here, so a later call of this method takes the
                // stock-1 branch below.
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 3600;
                ShootingInfo.bossMaxHp = info.hp;
                // This clears the repeat flag that the stock-1 pattern in homura uses, so the new
                // phase starts from its first pass.
                info.iVal[4] = 0;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);

                // The old mover is disposed before being replaced. The new one heads from the
                // current position toward (240, 180), and its last argument is the straight-line
                // distance to that point as Util.length measures it.
                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 180), 1f, 0f, 0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 180)), info);
                // While movingFlag is set, homura holds the next pattern until the boss arrives.
                info.movingFlag = true;
                return false;
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                //2回死んだ
                SoundManager.playSE("zako_death", true);

                int size = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < size; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }

                // The last phase gets 1000 hp and an 1800 timer. Unlike the stock-2 branch, no new
                // mover is set and movingFlag is left as it is, so the boss keeps moving as
                // before.
                info.hp = 1000;
                info.score = 3600;
                info.elementPow = 0.3f;
                info.danmakuActionFirst = true;
                // The stock drops to 0, so any later call skips both branches and runs the closing
                // sequence.
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 1800;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            //3回死んだ
            if (info.iVal[5] % 10 == 0)
            {
                // iVal[5] counts calls in the closing sequence. The enclosing test passes at 0,
                // 10, ..., 180, nineteen bursts in all, and each burst calls deathScore again
                // while bossTime is above 0.
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                }
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 300, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
            }
            // The test reads the value before the increment. The first time it reads 180, 180 / 10
            // is 18, so the method returns true on its 181st call in this sequence, right after
            // the last burst.
            if (info.iVal[5]++ / 10 == 18)
            {//180
                ShootingInfo.clearCount = 400;
                ShootingInfo.enemyBusterCount += 10;
                return true;
            }
            return false;
        }
        #endregion
        #region mai
        /// <summary>
        /// Each call runs one frame of the boss: first the opening talk, then the bossTime
        /// countdown, then the attack schedule for the current bossHpStock, keyed on info.count. It
        /// always returns false. info.count is only read and reset in this method.
        /// </summary>
        private static bool mai(GameObjectInfo info)
        {
            //初めての自機との遭遇だったら会話を開始
            if (ShootingInfo.bossFirstFlag || ShootingInfo.bossTalkingFlag)
            {
                // On the talk's first frame the talk fields are filled and the method returns
                // without calling bossTalk. It waits for as long as movingFlag is set. Clearing
                // danmakuActionFirst sends later frames on to bossTalk.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        // bossTalkingFlag keeps this block running on later frames, because
                        // bossFirstFlag is cleared on the next line.
                        ShootingInfo.bossTalkingFlag = true;
                        ShootingInfo.bossFirstFlag = false;
                        info.danmakuActionFirst = false;

                        ShootingInfo.bossTalkEnemySubName = "地の守護者";
                        ShootingInfo.bossTalkEnemyName = "地御前 舞";
                        ShootingInfo.bossTalkEnemyNameColor = new Color(200, 125, 0, 255);
                    }

                    //会話を進めないように false を返す
                    return false;
                }

                // When bossTalk returns false, the talk ends: the flag is dropped, the hitbox kind
                // becomes Bounding.BOX and count restarts at 0, and the same frame falls through
                // to the attack code. While bossTalk returns true, the frame ends here.
                if (!bossTalk())
                {
                    ShootingInfo.bossTalkingFlag = false;
                    info.bounding.div = Bounding.BOX;
                    info.count = 0;
                }
                else
                {
                    return false;
                }
            }

            // In the last phase, once the timer or hp has run out, the method returns before
            // touching bossTime. The timer stays where it is and no further shots start.
            if (ShootingInfo.bossHpStock == 0)
            {
                if (ShootingInfo.bossTime <= 0 || info.hp <= 0)
                {
                    return false;
                }
            }
            // bossTime drops by one per call. When it reaches 0, hp is set to -1 and the frame
            // ends; for example, a timer of 1 becomes 0 and triggers this at once. maiFinal gives
            // score only while bossTime is above 0, so a timeout earns none.
            ShootingInfo.bossTime--;
            if (ShootingInfo.bossTime <= 0)
            {
                info.hp = -1;
                return false;
            }

            if (ShootingInfo.bossHpStock == 2)
            {
                // The phase setup waits until movingFlag is clear, then resets count to 0 so the
                // schedule below begins from its first step.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                }
                else
                {
                    //溜め演出
                    if (info.count == 1)
                    {
                        // At count 1 the charge particles and the power_tame sound play once per
                        // cycle.
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    //弾幕の壁を生成
                    if (info.count == 60)
                    {
                        // At count 60 two rotate children are made at the boss position with
                        // mirrored arguments: angle 0 with 4, and angle 180 with -4. They are the
                        // sources of the wall bullets below.
                        info.children.Add(create("rotate", "zakoGolemBlack", info.pos.X, info.pos.Y, 0, 0, 99999, 0, 0, 4, 0, 0, 0, 0, 0.5f, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                        info.children.Add(create("rotate", "zakoGolemBlack", info.pos.X, info.pos.Y, 180, 0, 99999, 0, 0, -4, 0, 0, 0, 0, 0.5f, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                    }

                    if (info.count >= 65 && info.count <= 800 && info.count % 2 == 0)
                    {
                        SoundManager.playSE("bullet1_mini", true);
                        // This runs only while exactly two children exist. Each child fires toward
                        // the boss's current position, child 0 with vBullet_ti and child 1 with
                        // vBullet_kaze. It fires on every even count from 66 to 800, which is 368
                        // pairs per cycle.
                        if (info.children.Count == 2)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                BasicMover.create(Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, info.pos.X, info.pos.Y), 1, 0.01f, 4), "vBullet_ti");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[1].pos.X, info.children[1].pos.Y,
                                BasicMover.create(Util.toDegrees(info.children[1].pos.X, info.children[1].pos.Y, info.pos.X, info.pos.Y), 1, 0.01f, 4), "vBullet_kaze");
                        }
                    }

                    // Within 65 to 900 this matches counts 200, 400, 600 and 800, giving four
                    // single pinkBullet shots aimed at the player.
                    if (info.count >= 65 && info.count <= 900 && info.count % 200 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                            BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 1, 0, 0), "pinkBullet");
                    }

                    // At 1000 the children are passed to death, the list is cleared and count
                    // returns to 0. The cycle then replays from the charge at 1 and spawns a fresh
                    // pair at 60.
                    if (info.count == 1000)
                    {
                        info.count = 0;
                        foreach (GameObjectInfo t in info.children)
                        {
                            GameObjectManager.death(t);
                        }
                        info.children.Clear();
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        // iVal[6] is the sweep direction (0 adds, 1 subtracts), iVal[7] is the
                        // swing limit, and iVal[8] is the offset added to 90 degrees for the
                        // roaming bullets. All three start at 0, 5 and 0.
                        info.danmakuActionFirst = false;
                        info.count = 0;

                        info.iVal[6] = 0;
                        info.iVal[7] = 5;
                        info.iVal[8] = 0;
                    }
                }
                else
                {
                    //溜め演出
                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    //弾幕に必要オブジェクトを生成
                    if (info.iVal[4] == 0 && info.count == 80)
                    {
                        // Four options are made only while iVal[4] is 0, in mirrored pairs: (-210,
                        // 50) with (210, 50), and (-100, -20) with (100, -20). The fan shots below
                        // index children 0 to 3 in this order. That holds because maiFinal empties
                        // the list before this phase.
                        info.children.Add(create("option", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            -210, 50, 5, info));
                        info.children.Add(create("option", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            210, 50, 5, info));
                        info.children.Add(create("option", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            -100, -20, 5, info));
                        info.children.Add(create("option", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            100, -20, 5, info));
                    }

                    //動き回る弾
                    if (info.count >= 110 && info.count <= 680 && info.count % 10 == 0)
                    {
                        // From 110 to 680, every 10 counts, each option fires one vBullet_ti at 90
                        // plus the current iVal[8]. The sound is played once per option.
                        foreach (GameObjectInfo t in info.children)
                        {
                            SoundManager.playSE("bullet1_mini", true);
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), t.pos.X, t.pos.Y,
                                BasicMover.create(90 + info.iVal[8], 2.5f), "vBullet_ti");
                        }
                    }

                    //動き回る弾の角度作成
                    if (info.count >= 170 && info.count <= 680 && info.count % 7 == 0)
                    {
                        // Every 7 counts from 170 to 680, the offset moves 5 toward the limit; on
                        // reaching it, the direction flips and the limit grows by 5. From 0 with
                        // limit 5: it reaches 5 and flips (limit 10), then goes 0, -5, -10 and
                        // flips (limit 15), then climbs to 15, so the swing widens each pass.
                        if (info.iVal[6] == 0)
                        {
                            info.iVal[8] += 5;
                            if (info.iVal[8] >= info.iVal[7])
                            {
                                info.iVal[6] = 1;
                                info.iVal[7] += 5;
                            }
                        }
                        else
                        {
                            info.iVal[8] -= 5;
                            if (info.iVal[8] <= -info.iVal[7])
                            {
                                info.iVal[6] = 0;
                                info.iVal[7] += 5;
                            }
                        }
                    }

                    //扇弾を斬ってから撃つ
                    if (info.count >= 300 && info.count <= 320 && info.count % 4 == 0)
                    {//6
                        SoundManager.playSE("bullet2", true);
                        // A fan starts at the aimed angle minus openang / 2 and steps by openang /
                        // (kazu - 1) in integer division. With 5 bullets, 130 / 4 gives 32, so the
                        // offsets are -65, -33, -1, 31 and 63. This block fires on 300, 304, ...,
                        // 320, six volleys from child 0.
                        GameObjectInfo child = info.children[0];
                        int kazu = 5;
                        int openang = 130;
                        float ang = Util.toDegrees(child.pos.X, child.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - openang / 2;
                        for (int i = 0; i < kazu; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), child.pos.X, child.pos.Y,
                                BasicMover.create(ang, 4), "maruBullet");
                            ang += openang / (kazu - 1);
                        }
                    }

                    if (info.count >= 340 && info.count <= 380 && info.count % 4 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        // Child 1 fires 11 volleys from 340 to 380. 130 / 6 gives 21, so its seven
                        // bullets span offsets -65 to 61.
                        GameObjectInfo child = info.children[1];
                        int kazu = 7;
                        int openang = 130;
                        float ang = Util.toDegrees(child.pos.X, child.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - openang / 2;
                        for (int i = 0; i < kazu; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), child.pos.X, child.pos.Y,
                                BasicMover.create(ang, 4), "maruBullet");
                            ang += openang / (kazu - 1);
                        }
                    }

                    if (info.count >= 390 && info.count <= 510 && info.count % 4 == 0)
                    {//30
                        SoundManager.playSE("bullet2", true);
                        // Child 2 fires on 392 to 508, since 390 is not a multiple of 4. 130 / 8
                        // gives 16, so its nine bullets span offsets -65 to 63.
                        GameObjectInfo child = info.children[2];
                        int kazu = 9;
                        int openang = 130;
                        float ang = Util.toDegrees(child.pos.X, child.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - openang / 2;
                        for (int i = 0; i < kazu; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), child.pos.X, child.pos.Y,
                                BasicMover.create(ang, 4), "maruBullet");
                            ang += openang / (kazu - 1);
                        }
                    }

                    if (info.count >= 520 && info.count <= 680 && info.count % 4 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        // Child 3 covers 520 to 680 with 41 volleys of the same nine-bullet fan.
                        GameObjectInfo child = info.children[3];
                        int kazu = 9;
                        int openang = 130;
                        float ang = Util.toDegrees(child.pos.X, child.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - openang / 2;
                        for (int i = 0; i < kazu; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), child.pos.X, child.pos.Y,
                                BasicMover.create(ang, 4), "maruBullet");
                            ang += openang / (kazu - 1);
                        }
                    }

                    //全方位弾x2後にプレイヤーに向かって撃つ
                    if (info.count == 800)
                    {
                        SoundManager.playSE("bullet1", true);
                    }
                    // From 800 to 840, every 4 counts (11 volleys), each of the four options sends
                    // three mBullet_ti at -20, 0 and +20 degrees around its own aim at the player.
                    // The fixed loop reads children[0] to children[3], so all four options must
                    // exist.
                    if (info.count >= 800 && info.count <= 840 && info.count % 4 == 0)
                    {//11
                        for (int i = 0; i < 4; i++)
                        {
                            float nowAng = Util.toDegrees(info.children[i].pos.X, info.children[i].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 20;
                            for (int j = 0; j < 3; j++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[i].pos.X, info.children[i].pos.Y,
                                    BasicMover.create(nowAng, 3), "mBullet_ti");
                                nowAng += 20;
                            }
                        }
                    }

                    // Rings go out every 10 counts from 800 to 900. Counts divisible by 20 (800,
                    // 820, ..., 900, six rings) send 32 maruBullet at 90 + 11.25 * i, covering all
                    // 360 degrees. The five counts in between send pinkBullet shifted by half a
                    // step, 5.625 degrees, so those bullets fall between the others.
                    if (info.count >= 800 && info.count <= 900 && info.count % 10 == 0)
                    {//11
                        if (info.count % 20 == 0)
                        {
                            for (int i = 0; i < 32; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                    BasicMover.create(90 + 180.0f / 16 * i, 4), "maruBullet");
                            }
                        }
                        else
                        {
                            for (int i = 0; i < 32; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                    BasicMover.create(90 + 180.0f / 16 / 2 + 180.0f / 16 * i, 4), "pinkBullet");
                            }
                        }
                    }

                    // At 920 on the first pass, iVal[4] becomes 1 and count and the sweep restart,
                    // so the schedule runs once more. The second pass reuses the same four
                    // options, because the spawn at 80 needs iVal[4] at 0. With iVal[4] at 1, this
                    // reset does not fire again.
                    if (info.iVal[4] == 0 && info.count == 920)
                    {
                        info.iVal[4]++;
                        info.count = 0;

                        info.iVal[6] = 0;
                        info.iVal[7] = 5;
                        info.iVal[8] = 0;
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 0)
            {
                //溜め演出
                if (info.count == 1)
                {
                    // This phase has no danmakuActionFirst setup, so it relies on count having
                    // been reset to 0 by maiFinal.
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                    SoundManager.playSE("power_tame", true);
                }

                //弾幕に必要な移動弾四本を生成
                if (info.count >= 80 && info.count % 120 == 0)
                {
                    // From 120 onward, every 120 counts, four wall children are added at the boss
                    // position: two at angle 0 and two at 180, with second argument 1 and -1.
                    // Nothing in this branch removes them, so the list gains four each time.
                    info.children.Add(create("wall", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            0, 1, 3, 0.05f, 4, 1, 0, 0, 0, 0, 0, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                    info.children.Add(create("wall", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            0, -1, 3, 0.05f, 4, 1, 0, 0, 0, 0, 0, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                    info.children.Add(create("wall", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            180, 1, 3, 0.05f, 4, 1, 0, 0, 0, 0, 0, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                    info.children.Add(create("wall", "zakoGolemBlack", info.pos.X, info.pos.Y,
                            180, -1, 3, 0.05f, 4, 1, 0, 0, 0, 0, 0, 0, "", "", 255, 255, 255, 0, 0, 0, 0, 0, 1, "", 0, 0, null, true, info, false));
                }

                //移動弾が端で反射したら周りに弾をばら撒く
                bool bulletFlag = false;
                // On even counts from 80, each child whose mover has bVal[1] set fires a
                // vBullet_ti when randInt(30) returns 15. The mover's iVal[1] picks the angle: 0
                // gives 180, 1 gives 270, 2 gives 0, and any other value gives 90.
                if (info.count >= 80 && info.count % 2 == 0)
                {
                    foreach (GameObjectInfo t in info.children)
                    {
                        if (t.moverInfo != null && t.moverInfo.bVal[1])
                        {
                            if (Util.randInt(30) == 15)
                            {
                                float shotAng;
                                if (t.moverInfo.iVal[1] == 0)
                                {
                                    shotAng = 180;
                                }
                                else if (t.moverInfo.iVal[1] == 1)
                                {
                                    shotAng = 270;
                                }
                                else if (t.moverInfo.iVal[1] == 2)
                                {
                                    shotAng = 0;
                                }
                                else
                                {
                                    shotAng = 90;
                                }

                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), t.pos.X, t.pos.Y,
                                    BasicMover.create(shotAng, 0.8f), "vBullet_ti");
                                bulletFlag = true;
                            }
                        }
                    }
                }

                // The sound check runs only on counts divisible by 15, and bulletFlag can be set
                // only on even counts. So the sound plays only on multiples of 30 where a shot
                // happened in the same frame, and shots on other frames stay silent.
                if (info.count >= 80 && info.count % 15 == 0)
                {
                    if (bulletFlag)
                    {
                        SoundManager.playSE("bullet2", true);
                    }
                }

                //追跡弾
                if (info.count >= 150 && info.count % 200 == 0)
                {
                    // The first count at or past 150 that divides by 200 is 200. From then on, one
                    // pinkBullet is aimed at the player every 200 counts.
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                        BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 1, 0, 0), "pinkBullet");
                }
            }
            return false;
        }
        #endregion
        #region maiFinal
        /// <summary>
        /// ボス地御前 舞 その3
        /// </summary>
        private static bool maiFinal(GameObjectInfo info)
        {
            // This makes the same three-way choice on bossHpStock as homuraFinal. Each phase step
            // also passes every child to death with a blood burst, clears the list and resets
            // count to 0, so mai starts its next phase with no children.
            if (ShootingInfo.bossHpStock == 2)
            {
                //1回死んだ
                SoundManager.playSE("zako_death", true);

                int size = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < size; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }
                // Children from the ended phase are removed here so the next phase's indexes start
                // again at 0, as mai's stock-1 fans expect.
                foreach (GameObjectInfo child in info.children)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + child.pos.X, GameManager.y + child.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                    GameObjectManager.death(child);
                }
                info.children.Clear();

                // The middle phase gets 2800 hp and a 2000 timer. The new mover below heads toward
                // (240, 100), and mai holds the phase setup until movingFlag is clear.
                info.hp = 2800;
                info.score = 5000;
                info.elementPow = 5;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 2000;
                ShootingInfo.bossMaxHp = info.hp;
                // Resetting iVal[4] to 0 lets mai's stock-1 schedule spawn its four options and
                // later make its second pass.
                info.iVal[4] = 0;
                info.count = 0;

                MoverInfo.dispose(info.moverInfo);
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, 240, 100), 3f, 0f, 0f, 2, Util.length(info.pos.X, info.pos.Y, 240, 100)), info);
                info.movingFlag = true;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                //2回死んだ
                SoundManager.playSE("zako_death", true);

                int size = GameObjectManager.enemyBList.Count;
                for (int i = 0; i < size; i++)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[0].pos.X, GameManager.y + GameObjectManager.enemyBList[0].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1);
                    GameObjectManager.death(GameObjectManager.enemyBList[0]);
                }
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                    ShootingInfo.enemyBusterCount += 10;
                }
                foreach (GameObjectInfo child in info.children)
                {
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + child.pos.X, GameManager.y + child.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                    GameObjectManager.death(child);
                }
                info.children.Clear();

                // The last phase gets 4000 hp and a 3600 timer, with no move. Mai's stock-0
                // schedule skips the danmakuActionFirst setup, so the count reset below is what
                // starts it from 0.
                info.hp = 4000;
                info.score = 3600;
                info.elementPow = 0.3f;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 3600;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[4] = 0;
                info.count = 0;

                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
                return false;
            }

            //3回死んだ
            if (info.iVal[5] % 10 == 0)
            {
                // This closing sequence matches homuraFinal's: bursts at iVal[5] = 0, 10, ...,
                // 180, each calling deathScore while bossTime is above 0.
                if (ShootingInfo.bossTime > 0)
                {
                    deathScore(info);
                }
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 300, 20, 1, 0.1f, 10, 3, 30, 1, 1);
                SoundManager.playSE("zako_death", true);
            }
            if (info.iVal[5]++ / 10 == 18)
            {//180
                // clearCount is set to 400 and 10 is added to enemyBusterCount only on the single
                // call that returns true, the 181st of the sequence.
                ShootingInfo.clearCount = 400;
                ShootingInfo.enemyBusterCount += 10;
                return true;
            }
            return false;
        }
        #endregion
    }
}
