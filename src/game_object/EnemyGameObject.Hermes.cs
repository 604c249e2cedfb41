/*
 * Runs one update step of a boss enemy: an opening talk sequence, then a different bullet pattern
 * for each value of ShootingInfo.bossHpStock from 5 down to 1, with any other value (including 0)
 * using a final pattern. Most stages share one shape: a danmakuActionFirst block that waits for
 * movement to stop and seeds counters, a charge sub-step (iVal[4] == 0) that plays a particle
 * burst and sound and moves on at count 70, and an attack sub-step (iVal[4] == 1). All state lives
 * in info.count, the iVal and fVal slots of the boss and of its four children, and the shared
 * ShootingInfo flags and timer. Slot meanings change from stage to stage, so read each stage's
 * setup block to learn what a slot holds there. The four children added when the talk ends are
 * addressed by index 0 to 3 everywhere below.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.effect;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.sound;
using drarira.shooting_info;
using drarira.util;
using drarira.bounding;

namespace drarira.game_object
{
    public partial class EnemyGameObject : GameObject
    {
        /// <summary>
        /// Called once per update with the boss's own info and returns false on every path in this
        /// method. Stage selection is by ShootingInfo.bossHpStock rather than by anything stored in
        /// info, so lowering the stock elsewhere switches patterns on the next call. Any branch
        /// that reads info.children[0..3] relies on the four stone effects added when the talk
        /// ends.
        /// </summary>
        static private bool hermes(GameObjectInfo info)
        {
            // Talk handling runs first and, except on the frame the talk ends, returns before any
            // attack code, so no bullets are fired while bossFirstFlag or bossTalkingFlag is set.
            if (ShootingInfo.bossFirstFlag || ShootingInfo.bossTalkingFlag)
            {
                if (info.danmakuActionFirst)
                {
                    // The talk only starts once the boss's entry movement has finished. Until
                    // then, every call returns false here and nothing else changes.
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        // Setting bossTalkingFlag and clearing bossFirstFlag together keeps the
                        // outer condition true, so the following calls reach the bossTalk() branch
                        // instead of repeating this start-up block.
                        ShootingInfo.bossTalkingFlag = true;
                        ShootingInfo.bossFirstFlag = false;

                        ShootingInfo.bossTalkEnemySubName = "全てを統べし者";
                        ShootingInfo.bossTalkEnemyName = "天空橋水星";
                        ShootingInfo.bossTalkEnemyNameColor = new Color(200, 110, 200);
                    }
                    return false;
                }
                else
                {
                    // bossTalk() returning true means the dialogue is still running, so the boss
                    // stays idle for this frame.
                    if (bossTalk())
                    {
                        return false;
                    }
                    else
                    {
                        ShootingInfo.bossTalkingFlag = false;
                        // When the talk ends, the collision shape is switched to BOX and count
                        // restarts at 0. The method does not return here, so the same call falls
                        // through into the stage code below.
                        info.bounding.div = Bounding.BOX;
                        info.count = 0;

                        info.target = HermesTraceEffect.create(info);

                        // The add order fixes the child indexes used by every stage: children[0]
                        // is the first stone added and children[3] the last. Reordering these
                        // lines changes which stone fires which bullet image in every pattern.
                        info.children.Add(HermesStoneEffect.create(info, "hermesStoneMizu"));
                        info.children.Add(HermesStoneEffect.create(info, "hermesStoneTi"));
                        info.children.Add(HermesStoneEffect.create(info, "hermesStoneHi"));
                        info.children.Add(HermesStoneEffect.create(info, "hermesStoneKaze"));
                    }
                }

            }
            // With no stock left, an expired timer or hp at or below zero ends processing before
            // bossTime is decremented again. This keeps the timer from running further below zero.
            if (ShootingInfo.bossHpStock == 0)
            {
                if (ShootingInfo.bossTime <= 0 || info.hp <= 0)
                {
                    return false;
                }
            }
            // bossTime counts down by one per call. On reaching zero, hp is forced to -1 and the
            // frame ends, so a timeout is reported through the same hp field as a kill.
            ShootingInfo.bossTime--;
            if (ShootingInfo.bossTime <= 0)
            {
                info.hp = -1;
                return false;
            }


            // Stock 5: the four stones take turns firing aimed shots, while the boss adds two
            // alternating fans on a 100-frame cycle kept in iVal[5].
            if (ShootingInfo.bossHpStock == 5)
            {
                // Setup only waits for the boss to stop moving and restarts count. The pattern's
                // own counters are reset at charge frame 1.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                }
                else if (info.iVal[4] == 0)
                {

                    // Charge: at count 1 a yellow particle burst and charge sound play, and
                    // iVal[5], the fan cycle counter, is cleared.
                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                  GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                        info.iVal[5] = 0;
                    }
                    // At count 70 the attack sub-step begins with count set to 1, so the first
                    // stone volley (count % 28 == 0) lands 27 frames later, at count 28.
                    if (info.count == 70)
                    {
                        info.iVal[4] += 1;
                        info.count = 1;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // Every 28 frames each stone fires one bullet from its own position toward the
                    // player. The imageBullets order matches the order in which the stones were
                    // added.
                    if (info.count % 28 == 0)
                    {
                        String[] imageBullets = new String[] { "vBullet_mizu", "vBullet_ti", "vBullet_hi", "vBullet_kaze" };

                        for (int i = 0; i < 4; i++)
                        {
                            // The jitter is a random magnitude up to 6 with a random sign. Each
                            // stone's shot therefore deviates from the exact aim by up to about 6
                            // degrees either way, chosen per bullet.
                            float ofs = (Util.randInt(1) == 0) ? Util.randFloat(6.0f) : -Util.randFloat(6.0f);
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[i].pos.X,info.children[i].pos.Y,
                                               BasicMover.create(
                                                    Util.toDegrees(info.children[i].pos.X, info.children[i].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) + ofs,
                                                    1.5f
                                               ), imageBullets[i]);

                            
                        }

                        SoundManager.playSE("bullet1_mini", true);
                    }
                    // iVal[5] advances once per attack frame and drives a 100-frame loop: a
                    // 10-bullet fan at 50, a 9-bullet fan at 100, then a reset to 0.
                    info.iVal[5]++;
                    if (info.iVal[5] == 50)
                    {

                        int reviseMaxNum = 100;
                        int division = 10;
                        // Integer maths: reviseMaxNum/2=50 and reviseMaxNum/division/2=5, so with the
                        // player at 90° the start is 45° and the bullets go out at 45,55,...,135,
                        // centred on the player.
                        float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2 + reviseMaxNum / division / 2;
                        for (int i = 0; i < division; i++)
                        {

                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                               BasicMover.create(baseAngle + reviseMaxNum / division * i, 2.0f), "pinkBullet");

                        }
                        SoundManager.playSE("bullet2", true);
                    }
                    else if (info.iVal[5] == 100)
                    {

                        int reviseMaxNum = 80;
                        int division = 9;
                        // Integer maths: reviseMaxNum / 2 = 40 and the step is a literal 10, so
                        // nine bullets cover player angle -40 to +40. With the player at 90
                        // degrees they leave at 50, 60, ..., 130, centred on the player.
                        float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2;
                        for (int i = 0; i < division; i++)
                        {

                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                               BasicMover.create(baseAngle + 10 * i, 3.0f), "maruBullet");

                        }
                        SoundManager.playSE("bullet2", true);
                        // Resetting at 100 restarts the fan loop, so the next pink fan fires 50
                        // frames later.
                        info.iVal[5] = 0;
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 4)
            {
                // Stock 4: each stone fires 8-way spinning rings, whose offset drifts and reverses
                // every 130-frame cycle, while the boss fires the same two aimed fans as stock 5.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[6] = 0;
                        info.iVal[7] = 5;
                        info.iVal[8] = 0;

                        // fVal[0] is the accumulated ring rotation in degrees, fVal[2] the
                        // per-frame rotation speed, and fVal[1] how much that speed drops each
                        // frame. iVal[6] picks the rotation direction (0 adds, anything else
                        // subtracts).
                        info.fVal[0] = 0.0f;
                        info.fVal[1] = 0.0004f;
                        info.fVal[2] = 0.25f;
                    }
                }
                else if (info.iVal[4] == 0)
                {

                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                  GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                        info.iVal[5] = 0;
                    }
                    if (info.count == 70)
                    {
                        info.iVal[4] += 1;
                        info.count = 1;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // Count 1 marks the start of each 130-frame cycle, and the shot sound plays
                    // once for the whole burst rather than per volley.
                    if (info.count == 1)
                    {
                        SoundManager.playSE("bullet1", true);
                    }
                    // count % 3 == 1 and count < 80 give volleys at counts 1, 4, 7, ..., 79, which
                    // is 27 volleys per cycle, each putting 32 bullets on screen (8 from each
                    // stone).
                    if (info.count % 3 == 1 && info.count < 80)
                    {

                        // Within a stone the 8 bullets are 45 degrees apart. The base angles (200,
                        // 80, 10, 340) differ per stone, and stones 0 and 2 add fVal[0] while
                        // stones 1 and 3 subtract it, so neighbouring rings turn in opposite
                        // directions.
                        for (int j = 0; j < 8; j++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                               BasicMover.create(200 + 45 * j + info.fVal[0], 7), "vBullet_mizu");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[1].pos.X, info.children[1].pos.Y,
                                               BasicMover.create(80 + 45 * j - info.fVal[0], 7), "vBullet_ti");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[2].pos.X, info.children[2].pos.Y,
                                               BasicMover.create(10 + 45 * j + info.fVal[0], 7), "vBullet_hi");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[3].pos.X, info.children[3].pos.Y,
                                               BasicMover.create(340 + 45 * j - info.fVal[0], 7), "vBullet_kaze");


                        }
                    }

                    // The ring only starts turning at count 60, so volleys 60 to 79 sweep while
                    // the earlier ones are fixed. The turning continues through count 130 even
                    // though no rings fire after 79, and the offset carries into the next cycle.
                    if (info.count >= 60)
                    {
                        if (info.iVal[6] == 0)
                        {
                            info.fVal[0] += info.fVal[2];
                        }
                        else
                        {
                            info.fVal[0] -= info.fVal[2];
                        }
                        // The speed drops by 0.0004 per frame from 0.25. Over counts 60 to 130 (71
                        // frames) fVal[0] moves by 71 × 0.25 - 0.0004 × (0 + 1 + ... + 70) = 17.75
                        // - 0.994, or about 16.76 degrees.
                        info.fVal[2] -= info.fVal[1];

                    }

                    // At count 55, the same 10-bullet pink fan as stock 5 is fired from the boss,
                    // aimed around the player.
                    if (info.count == 55)
                    {

                        int reviseMaxNum = 100;
                        int division = 10;
                        float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2 + reviseMaxNum / division / 2;
                        for (int i = 0; i < division; i++)
                        {

                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                               BasicMover.create(baseAngle + reviseMaxNum / division * i, 2.0f), "pinkBullet");

                        }
                        SoundManager.playSE("bullet2", true);

                    }
                    else if (info.count == 75)
                    {

                        // At count 75, the same 9-bullet round fan as stock 5 is fired, aimed
                        // around the player.
                        int reviseMaxNum = 80;
                        int division = 9;
                        float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2;
                        for (int i = 0; i < division; i++)
                        {

                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                               BasicMover.create(baseAngle + 10 * i, 3.0f), "maruBullet");

                        }
                        SoundManager.playSE("bullet2", true);
                        info.iVal[5] = 0;
                    }
                    // At count 60 a charge burst and sound play. The same frame is when the ring
                    // rotation begins.
                    if (info.count == 60)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                  GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    // Closing the 130-frame cycle restores the rotation speed, flips the rotation
                    // direction and adds a random jump of up to 45 degrees to fVal[0]. Each new
                    // cycle therefore starts from a less predictable angle.
                    if (info.count == 130)
                    {
                        info.count = 0;
                        info.fVal[2] = 0.25f;
                        info.iVal[6] = (info.iVal[6] == 0) ? 1 : 0;
                        info.fVal[0] += Util.randFloat(45.0f);
                    }


                }

            }
            else if (ShootingInfo.bossHpStock == 3)
            {
                // Stock 3: the four stones circle the boss and stream outward-facing bullets every
                // frame, reversing their orbit every 860 frames. Setup waits until the boss and
                // all four stones have stopped, because their movers are about to be replaced.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag
                        && !info.children[0].movingFlag
                        && !info.children[1].movingFlag
                        && !info.children[2].movingFlag
                        && !info.children[3].movingFlag
                        )
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[5] = 1;
                        info.iVal[6] = 0;
                        info.iVal[7] = 0;

                        // Each stone's old mover is disposed before a RotateMover centred on the
                        // boss is attached. Setting movingFlag marks the stone as moving under the
                        // new mover. iVal[5] = 1 is the orbit direction sign used later.
                        for (int i = 0; i <= 3; i++)
                        {
                            MoverInfo.dispose(info.children[i].moverInfo);
                            info.children[i].moverInfo = Util.setMoverInfo(RotateMover.create(info, 0.000f, 0.5f, 0.005f, 2.5f, 0, 0f, 0, 1, 900.0f), info.children[i]);
                            info.children[i].movingFlag = true;

                        }
                    }
                }
                else if (info.iVal[4] == 0)
                {

                    // Charge burst at count 1. Unlike stock 5, count is not reset at 70 here, so
                    // the attack sub-step continues from count 71.
                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                    GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    if (info.count == 70)
                    {
                        info.iVal[4]++;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // iVal[6] is a plain frame counter. Once it reaches 200, iVal[7] starts
                    // counting too, and every 200th step of iVal[7] fires a slow 8-way ring. The
                    // first ring fires when iVal[6] is 399, then every 200 frames after that.
                    info.iVal[6]++;
                    if (info.iVal[6] >= 200)
                    {
                        info.iVal[7]++;
                        if (info.iVal[7] == 200)
                        {
                            SoundManager.playSE("bullet2", true);
                            info.iVal[7] = 0;
                            for (int i = 0; i < 8; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                                   BasicMover.create(22.5f + 45 * i, 0.5f), "maruBullet");
                            }
                        }
                    }

                    // Between counts 70 and 890, each stone fires one fast bullet per frame along
                    // the line from the boss through the stone. As the stones orbit, this draws a
                    // rotating four-arm stream. The sound only plays on every third frame to avoid
                    // stacking it every frame.
                    if (info.count >= 70 && info.count <= 890)
                    {
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                               BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[0].pos.X, info.children[0].pos.Y), 7.0f), "mBullet_mizu");
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[1].pos.X, info.children[1].pos.Y,
                                         BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[1].pos.X, info.children[1].pos.Y), 7.0f), "mBullet_ti");
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[2].pos.X, info.children[2].pos.Y,
                                           BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[2].pos.X, info.children[2].pos.Y), 7.0f), "mBullet_hi");
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[3].pos.X, info.children[3].pos.Y,
                                           BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.children[3].pos.X, info.children[3].pos.Y), 7.0f), "mBullet_kaze");
                        if (info.count % 3 == 1)
                        {
                            SoundManager.playSE("bullet1_mini", true);
                        }
                    }

                    // At count 870 a charge burst warns of the reversal at 920, while the stream
                    // is still running.
                    if (info.count == 870)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                    GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    if (info.count == 920)
                    {

                        // Flipping iVal[5] between 1 and -1 negates the RotateMover's second
                        // argument, so the new movers orbit the other way.
                        info.iVal[5] = (info.iVal[5] == 1) ? -1 : 1;

                        for (int i = 0; i <= 3; i++)
                        {
                            MoverInfo.dispose(info.children[i].moverInfo);
                            info.children[i].moverInfo = Util.setMoverInfo(RotateMover.create(info, 0.000f, 0.5f * info.iVal[5], 0.005f, 2.5f, 0, 0f, 0, 1, 900.0f), info.children[i]);
                            info.children[i].movingFlag = true;

                        }
                        // Setting count back to 60 rather than 0 makes the next stream start 10
                        // frames later at count 70 and skips the charge frames, giving an
                        // 860-frame loop (60 to 920).
                        info.count = 60;
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 2)
            {
                // Stock 2: the boss hops between preset spots and fires needle lasers, while each
                // stone independently repositions around the player and fires short aimed bursts.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[6] = 0;
                        info.iVal[7] = 5;
                        info.iVal[8] = 0;
                    }
                }
                else if (info.iVal[4] == 0)
                {

                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                    GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    // At the end of the charge, the boss's hop state goes into fVal[9] and iVal[9]
                    // (last spot used). Each stone i gets a state value in fVal[5 + i] and an
                    // angle index in iVal[5 + i]. The indexes start at 1000 to 1003, so each stone
                    // begins on a different entry of its angle set and has room to step down
                    // without going negative.
                    if (info.count == 70)
                    {
                        info.iVal[4]++;
                        info.count = 0;
                        info.iVal[5] = 1000;
                        info.fVal[5] = 0;
                        info.iVal[6] = 1001;
                        info.fVal[6] = 0;
                        info.iVal[7] = 1002;
                        info.fVal[7] = 0;
                        info.iVal[8] = 1003;
                        info.fVal[8] = 0;
                        info.iVal[9] = 3;
                        info.fVal[9] = 0;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // The boss's state machine counts with a float. Values 0 to 119 wait, 120
                    // starts a hop, 1000 waits for the hop to finish, 1001 to 1139 wait, 1140 to
                    // 1379 fire, 1380 to 1619 wait, and then the state returns to 0. The == tests
                    // are exact because it only ever changes by whole steps of 1 or is set to
                    // whole numbers.
                    if (info.fVal[9] < 120)
                    {
                        //   fVal[?] == 0~119
                        info.fVal[9] += 1;
                    }
                    else if (info.fVal[9] == 120)
                    {
                        // fVal[?] == 120////////////////////
                        var posArr = new[]{
                            new[]{120, 100},
                            new[]{120, 280},
                            new[]{120, 360},
                            new[]{240, 100},
                            new[]{240, 200},
                            new[]{240, 300},
                            new[]{360, 100},
                            new[]{360, 280},
                            new[]{360, 360}
                        };
                        // If the random pick equals the previous spot, the next index (wrapping
                        // with the array length) is used instead, so the boss never picks the same
                        // spot twice in a row. The initial iVal[9] of 3 keeps the first hop away
                        // from index 3. Example: last spot 3 and r = 3 gives r = 4, the (240, 200)
                        // entry.
                        int r = Util.randInt(8);
                        if (info.iVal[9] == r)
                        {
                            r = (info.iVal[9] + 1) % posArr.Length;
                        }
                        info.iVal[9] = r;

                        // Each spot is offset by randInt(80) - 40 on each axis. For spot (240,
                        // 200), an offset draw of 10 gives x = 210.
                        float xp = posArr[r][0] - 40 + Util.randInt(80);
                        float yp = posArr[r][1] - 40 + Util.randInt(80);
                        MoverInfo.dispose(info.moverInfo);
                        // The distance to the target is passed as the mover's last argument, and
                        // movingFlag is set so state 1000 can tell when the hop has ended.
                        info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, xp, yp), 2.0f, 0.1f, 9.0f, 2, Util.length(info.pos.X, info.pos.Y, xp, yp)), info);
                        info.movingFlag = true;
                        info.fVal[9] = 1000;
                    }
                    else if (info.fVal[9] == 1000)
                    {
                        // The boss waits here until its mover clears movingFlag, then shows a
                        // wider charge burst (-200 instead of -100, and 20 as the last argument)
                        // before the laser window.
                        if (!info.movingFlag)
                        {
                            // fVal[?] == 1000
                            info.fVal[9] = 1001;
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                        GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                        0.0f, 360.0f,
                                        -200.0f, 10.0f,
                                        1.0f, 0.1f,
                                        5.0f, 1.0f,
                                        10, 5, 20);
                            SoundManager.playSE("power_tame", true);
                        }
                    }
                    else if (info.fVal[9] < 1140)
                    {
                        //   fVal[?] == 1001~1139
                        info.fVal[9] += 1;
                    }
                    else if (info.fVal[9] < 1380)
                    {
                        //   fVal[?] == 1140~1379
                        if (info.fVal[9] % 3 == 1)
                        {
                            // fVal[9] % 3 == 1 fires on 1141, 1144, ..., 1378, which is 80 lasers
                            // in the window. Each is aimed at the player with up to 15 degrees of
                            // random spread either way and a random value of 4 up to 9 for the
                            // speed-position argument.
                            LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, (Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) + (Util.randFloat(30.0f) - 15.0f)), (Util.randFloat(5) + 4), 0.02f, 15, "nidle", 0.25f);
                            SoundManager.playSE("bullet1", true);
                        }
                        info.fVal[9] += 1;
                    }
                    else if (info.fVal[9] < 1620)
                    {
                        //   fVal[?] == 1380~1619
                        info.fVal[9] += 1;
                    }
                    else
                    {
                        //   fVal[?] == 1620
                        info.fVal[9] = 0;
                    }

                    // Each stone runs its own state machine in fVal[5 + i]: 0 picks a target near
                    // the player and starts moving, 1 waits for arrival, 2 to 9 pause, 10 fires,
                    // 11 to 19 pause, and 20 resets to 0.
                    for (int i = 0; i < 4; i++)
                    {

                        if (info.fVal[(5 + i)] == 0)
                        {
                            // Each stone has its own set of four placement angles, shifted by 22.5
                            // degrees from the previous stone's set. This keeps the four stones
                            // spread in different directions around the player.
                            var angles = new float[][] { new float[] { 0, 90, 180, 270 }, new float[] { 22.5f, 112.5f, (22.5f + 180), (22.5f + 270) }, new float[] { 45, 135, 225, 315 }, new float[] { 67.5f, 157.5f, 247.5f, 337.5f } };
                            // The angle comes from the stone's index mod 4. Math.Abs guards
                            // against a negative remainder if the random walk ever takes the index
                            // below zero. Example: stone 1 with iVal[6] = 1001 gives 1001 % 4 = 1,
                            // so degree = 112.5.
                            var degree = angles[i][System.Math.Abs(info.iVal[(5 + i)] % 4)];
                            // Placement distance from the player is 80 plus a random amount up to
                            // 60.
                            var dLen = Util.randFloat(60) + 80;
                            // Sin for X and Cos for Y is used here, so degree is measured in this
                            // relative-placement sense, which is not the same as the angle from
                            // Util.toDegrees.
                            var pTX = dLen * (float)Math.Sin(MathHelper.ToRadians(degree)) + GameObjectManager.player.pos.X;
                            var pTY = dLen * (float)Math.Cos(MathHelper.ToRadians(degree)) + GameObjectManager.player.pos.Y;

                            Console.WriteLine("({0},{1}, r:{2} ,d:{3}", pTX, pTY, dLen, degree);

                            // The stone's old mover is disposed before the new one is attached,
                            // the same handover used for the boss's hops.
                            MoverInfo.dispose(info.children[i].moverInfo);
                            info.children[i].moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.children[i].pos.X, info.children[i].pos.Y, pTX, pTY), 2.0f, 0.1f, 9.0f, 2, Util.length(info.children[i].pos.X, info.children[i].pos.Y, pTX, pTY)), info.children[i]);
                            info.children[i].movingFlag = true;
                            // The angle index takes a random step up or down by one, so each stone
                            // wanders around its ring of placements instead of jumping straight
                            // across.
                            if (Util.randInt(1) == 1)
                            {
                                info.iVal[(5 + i)]++;
                            }
                            else
                            {
                                info.iVal[(5 + i)]--;
                            }
                            info.fVal[(5 + i)] = 1; //  fVal[?] == 0
                        }
                        else if (info.fVal[(5 + i)] == 1)
                        {
                            // The stone moves on to the pause states only after its mover clears
                            // movingFlag, so the burst timing starts on arrival rather than when
                            // the move began.
                            if (!info.children[i].movingFlag)
                            {
                                info.fVal[(5 + i)] = 2; // fVal[?] == 1
                            }
                        }
                        else if (info.fVal[(5 + i)] < 10)
                        {
                            // fVal[?] == 2~9
                            info.fVal[(5 + i)] += 1;
                        }
                        else if (info.fVal[(5 + i)] == 10)
                        {
                            // State 10 fires five bullets from the stone, aimed within -10 to +10
                            // degrees of the player, each with random values for the speed
                            // arguments. The image order again matches the stone index.
                            String[] imageBullets = new String[] { "vBullet_mizu", "vBullet_ti", "vBullet_hi", "vBullet_kaze" };

                            for (int k = 0; k < 5; k++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[i].pos.X, info.children[i].pos.Y,
                                                   BasicMover.create(
                                                        Util.toDegrees(info.children[i].pos.X, info.children[i].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 10 + Util.randFloat(20),
                                                        Util.randFloat(5), 0.05f, 5 + Util.randFloat(8)
                                                   ), imageBullets[i]);
                            }
                            SoundManager.playSE("bullet1_mini", true);


                            info.fVal[(5 + i)] += 1; // == 10
                        }
                        else if (info.fVal[(5 + i)] < 20)
                        {
                            // fVal[?] == 11~19
                            info.fVal[(5 + i)] += 1;
                        }
                        else
                        {
                            // fVal[?] == 20
                            info.fVal[(5 + i)] = 0;
                        }

                    }



                }
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                // Stock 1: children[1] spawns wall enemies that shoot sideways, children[0]
                // alternates between teleporting and one of five random attacks, and children[2]
                // and children[3] each run a move-then-attack loop. Setup waits for the boss and
                // all four stones to stop.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag
                        && !info.children[0].movingFlag
                        && !info.children[1].movingFlag
                        && !info.children[2].movingFlag
                        && !info.children[3].movingFlag
                        )
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[5] = 1;
                        info.iVal[6] = 0;
                        info.iVal[7] = 0;

                    }
                }
                else if (info.iVal[4] == 0)
                {

                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 255, 255, 0,
                                    GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    // At the end of the charge, every counter these sub-patterns read is cleared.
                    // This includes iVal[4] of children[2] and children[3], whose own state
                    // machines start from 0.
                    if (info.count == 70)
                    {
                        info.iVal[4]++;
                        info.count = 0;
                        info.iVal[5] = 0;
                        info.iVal[6] = 0;
                        info.fVal[6] = 0;
                        info.iVal[7] = 0;
                        info.iVal[8] = 0;
                        info.children[3].iVal[4] = 0;
                        info.children[2].iVal[4] = 0;
                        info.fVal[5] = 0;
                        info.fVal[7] = 0;
                        info.iVal[8] = 1003;
                        info.fVal[8] = 0;
                        info.iVal[9] = 3;
                        info.fVal[9] = 0;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // iVal[5] counts attack frames and times both the wall spawns and the wall
                    // shots.
                    info.iVal[5]++;

                    // On frames 1, 241, 481, and so on, four wall enemies are created at
                    // children[1]'s position and added to its children list. They are created in
                    // pairs at angles 0 and 180, each paired with 1 and -1 in the next argument.
                    if (info.iVal[5] % 240 == 1)
                    {
                        info.children[1].children.Add(create("wall", "zakoGolemBlack", info.children[1].pos.X, info.children[1].pos.Y, 0, 1, 3.00f, 0.0500f, 4.0000f, 1f, 0, 0, 0f, 0f, 0f, 0, "", "", 255, 255, 255, 0, 0, 0f, 0f, 0f, 1, "", 0, 0f, null, true, info.children[1], false));
                        info.children[1].children.Add(create("wall", "zakoGolemBlack", info.children[1].pos.X, info.children[1].pos.Y, 0, -1, 3.00f, 0.0500f, 4.0000f, 1f, 0, 0, 0f, 0f, 0f, 0, "", "", 255, 255, 255, 0, 0, 0f, 0f, 0f, 1, "", 0, 0f, null, true, info.children[1], false));

                        info.children[1].children.Add(create("wall", "zakoGolemBlack", info.children[1].pos.X, info.children[1].pos.Y, 180, 1, 3.00f, 0.0500f, 4.0000f, 1f, 0, 0, 0f, 0f, 0f, 0, "", "", 255, 255, 255, 0, 0, 0f, 0f, 0f, 1, "", 0, 0f, null, true, info.children[1], false));
                        info.children[1].children.Add(create("wall", "zakoGolemBlack", info.children[1].pos.X, info.children[1].pos.Y, 180, -1, 3.00f, 0.0500f, 4.0000f, 1f, 0, 0, 0f, 0f, 0f, 0, "", "", 255, 255, 255, 0, 0, 0f, 0f, 0f, 1, "", 0, 0f, null, true, info.children[1], false));
                    }
                    bool shot = false;
                    // From frame 80, every 8 frames, each wall is checked. Only those with a mover
                    // whose bVal[1] is set may fire, and each of those fires with a chance set by
                    // Util.randInt(30) == 15.
                    if (info.iVal[5] >= 80 && info.iVal[5] % 8 == 0)
                    {


                        foreach (var wall in info.children[1].children)
                        {
                            if (wall.moverInfo != null && wall.moverInfo.bVal[1] && Util.randInt(30) == 15)
                            {
                                float shotAng;
                                // The wall mover's iVal[1] picks the shot direction: 0 gives 180,
                                // 1 gives 270, 2 gives 0, and any other value gives 90.
                                if (wall.moverInfo.iVal[1] == 0)
                                {
                                    shotAng = 180;
                                }
                                else if (wall.moverInfo.iVal[1] == 1)
                                {
                                    shotAng = 270;
                                }
                                else if (wall.moverInfo.iVal[1] == 2)
                                {
                                    shotAng = 0;
                                }
                                else
                                {
                                    shotAng = 90;
                                }
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), wall.pos.X, wall.pos.Y,
                                                   BasicMover.create(shotAng, 0.8f), "vBullet_ti");
                                shot = true;
                            }
                        }
                        // The sound plays at most once per check, however many walls fired.
                        if (shot)
                        {
                            SoundManager.playSE("bullet2", true);
                        }
                    }

                    // fVal[6] == 0 is children[0]'s teleport mode and 1 its attack mode. iVal[6]
                    // is the frame counter for whichever mode is active and is reset to 0 at each
                    // switch.
                    if (info.fVal[6] == 0)
                    {
                        //  眷属移動
                        info.iVal[6]++;

                        // At frame 10 eight outgoing afterimages spread at 45-degree steps from
                        // children[0]'s current spot.
                        if (info.iVal[6] == 10)
                        {
                            SoundManager.playSE("mikado_out", true);
                            for (int i = 0; i < 8; i++)
                            {
                                MikadoZanzoEffect.create(info.children[0].pos.X, info.children[0].pos.Y, 45 * i,
                                        true, info.children[0].imageId);
                            }
                        }
                        // The fade-out steps alpha down by 7 per frame: frame 10 gives 255, frame
                        // 45 gives 255 - 7 × 35 = 10. The byte cast cannot wrap because the range
                        // stops at 45.
                        if (info.iVal[6] >= 10 && info.iVal[6] <= 45)
                        {
                            info.children[0].image.alpha((byte)(255 - (7 * (info.iVal[6] - 10))));
                        }
                        // Frame 45 matches both this and the fade-out range. This block runs
                        // second, so alpha is 0 from frame 45 to 55.
                        if (info.iVal[6] >= 45 && info.iVal[6] <= 55)
                        {
                            info.children[0].image.alpha(0);
                        }
                        // At frame 55 children[0] is placed directly at one of five fixed points,
                        // chosen by randInt(4). Incoming afterimages are then created at the new
                        // spot.
                        if (info.iVal[6] == 55)
                        {
                            int posIndex = Util.randInt(4);
                            if (posIndex == 4)
                            {
                                info.children[0].pos.X = 80;
                                info.children[0].pos.Y = 140;
                            }
                            else if (posIndex == 3)
                            {
                                info.children[0].pos.X = 120;
                                info.children[0].pos.Y = 490;
                            }
                            else if (posIndex == 2)
                            {
                                info.children[0].pos.X = 380;
                                info.children[0].pos.Y = 230;
                            }
                            else if (posIndex == 1)
                            {
                                info.children[0].pos.X = 400;
                                info.children[0].pos.Y = 480;
                            }
                            else
                            {
                                info.children[0].pos.X = 230;
                                info.children[0].pos.Y = 280;
                            }

                            for (int i = 0; i < 8; i++)
                            {
                                MikadoZanzoEffect.create(info.children[0].pos.X, info.children[0].pos.Y, 45 * i,
                                        false, info.children[0].imageId);
                            }
                        }
                        if (info.iVal[6] == 80)
                        {
                            SoundManager.playSE("mikado_in", true);
                        }
                        // The fade-in mirrors the fade-out: frame 55 gives 0 and frame 90 gives 7
                        // × 35 = 245, which is then raised to full 255 on frame 90.
                        if (info.iVal[6] >= 55 && info.iVal[6] <= 90)
                        {
                            info.children[0].image.alpha((byte)(7 * (info.iVal[6] - 55)));
                        }
                        if (info.iVal[6] == 90)
                        {

                            info.children[0].image.alpha(255);
                        }

                        // On frame 91 children[0] switches to attack mode with its counter reset.
                        if (info.iVal[6] == 91)
                        {
                            info.fVal[6] = 1;
                            info.iVal[6] = 0;
                        }

                    }
                    else
                    {
                        info.iVal[6]++;

                        if (info.iVal[6] == 1)
                        {

                            // On the first attack frame one of five patterns is chosen into
                            // iVal[7]. Each pattern returns to teleport mode at its own end frame:
                            // 75, 79, 70, 60 or 126.
                            info.iVal[7] = Util.randInt(4);
                        }


                        if (info.iVal[7] == 0)
                        {
                            //    眷属の眷属の水の星【緑】
                            if (info.iVal[6] == 2)
                            {
                                // Pattern 0 seeds a random starting angle and a turn direction on
                                // children[0]'s own iVal slots. Those slots act as scratch space
                                // here.
                                info.children[0].iVal[6] = Util.randInt(45);
                                info.children[0].iVal[7] = Util.randInt(1);
                            }
                            // Frames 2 to 14 fire 13 six-way rings, 60 degrees apart, each turned
                            // one degree further in the chosen direction.
                            if (info.iVal[6] >= 2 && info.iVal[6] < 15)
                            {
                                SoundManager.playSE("bullet1_mini", true);
                                for (int i = 0; i < 6; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                           BasicMover.create(info.children[0].iVal[6] + 60 * i, 2.0f), "vBullet_mizu");
                                }

                                if (info.children[0].iVal[7] == 0)
                                {
                                    info.children[0].iVal[6]++;
                                }
                                else
                                {
                                    info.children[0].iVal[6]--;
                                }
                            }
                            if (info.iVal[6] == 75)
                            {
                                info.fVal[6] = 0;
                                info.iVal[6] = 0;
                            }
                        }
                        else if (info.iVal[7] == 1)
                        {// 眷属の眷属の炎の星【赤】
                            // Pattern 1 fires 8-way rings on frames 1, 13 and 25, with rings
                            // offset by 22.5 degrees fired on frames 7 and 19 between them, so the
                            // gaps of one ring are covered by the next.
                            if (info.iVal[6] == 1 || info.iVal[6] == (1 + 12) || info.iVal[6] == (1 + (12 * 2)))
                            {
                                SoundManager.playSE("bullet2", true);
                                for (int i = 0; i < 8; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                               BasicMover.create(45f * i, 4f), "mBullet_mizu");
                                }
                            }
                            if (info.iVal[6] == (6 + 1) || info.iVal[6] == (7 + 12))
                            {
                                SoundManager.playSE("bullet2", true);
                                for (int i = 0; i < 8; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                               BasicMover.create(22.5f + 45f * i, 4f), "mBullet_kaze");
                                }
                            }
                            if (info.iVal[6] == 79)
                            {
                                info.fVal[6] = 0;
                                info.iVal[6] = 0;
                            }
                        }
                        else if (info.iVal[7] == 2)
                        {// 眷属の眷属の火の星【白】
                            if (info.iVal[6] >= 1 && info.iVal[6] < 10)
                            {
                                SoundManager.playSE("bullet2", true);
                                // Pattern 2 fires on frames 1 to 9. Each frame, five bullets are
                                // aimed within -6 to +6 degrees of the player, with random small
                                // values for the third speed argument.
                                var baseAngle = Util.toDegrees(info.children[0].pos.X, info.children[0].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 6f;

                                for (int i = 0; i < 5; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                           BasicMover.create(baseAngle + Util.randFloat(12), 2.0f, 0.001f + Util.randFloat(0.1f), 7f), "maruBullet", 255, 255, 255);
                                }

                            }
                            if (info.iVal[6] == 70)
                            {
                                info.fVal[6] = 0;
                                info.iVal[6] = 0;
                            }
                        }
                        else if (info.iVal[7] == 3)
                        {
                            //   眷属の眷属の風の星【青】
                            if (info.iVal[6] == 1)
                            {
                                SoundManager.playSE("bullet1", true);

                                // Pattern 3 fires 16 needles once, 22.5 degrees apart (16 × 22.5 =
                                // 360). Each needle chains three movers in the order they are
                                // added: an outward move whose last argument sits where other
                                // calls pass a distance, a stop of 8, and a move toward the player
                                // object.
                                for (int i = 0; i < 16; i++)
                                {

                                    var moverInfo = Mover.create();
                                    moverInfo.handler.add(moverInfo, BasicMover.create(22.5f * i, 2, 0.1f, 5, 2,
                                                           80));
                                    moverInfo.handler.add(moverInfo, StopMover.create(8));
                                    moverInfo.handler.add(moverInfo, BasicMover.create(
                                                           GameObjectManager.player, 8
                                                       ));
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                  moverInfo
                                                   , "nidle", 255, 255, 255);
                                }
                            }
                            if (info.iVal[6] == 60)
                            {
                                info.fVal[6] = 0;
                                info.iVal[6] = 0;
                            }
                        }
                        else if (info.iVal[7] == 4)
                        {
                            //   眷属の眷属の地の星【茶】
                            if (info.iVal[6] == 35)
                            {
                                info.children[0].fVal[0] = 0;
                            }
                            // Pattern 4 fires on frames 36, 48 and 60, the multiples of 12 between
                            // 35 and 66. Each time, two lasers mirrored about 270 degrees are
                            // fired and fVal[0] grows by 60, giving angle pairs (285, 255), (345,
                            // 195) and (405, 135).
                            if (info.iVal[6] >= 35 && info.iVal[6] <= 66 && info.iVal[6] % 12 == 0)
                            {
                                SoundManager.playSE("bullet1", true);

                                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y
                                               , 285 + info.children[0].fVal[0]
                                               , 2, 0.05f, 6, "nidle", 0.1f);
                                LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y
                                       , 255 - info.children[0].fVal[0]
                                       , 2, 0.05f, 6, "nidle", 0.1f);
                                info.children[0].fVal[0] += 60;
                            }
                            if (info.iVal[6] == 126)
                            {
                                info.fVal[6] = 0;
                                info.iVal[6] = 0;
                            }
                        }
                    }
                    //オッドアイ

                    var p3 = info.children[3];
                    // children[3] loops through four states in iVal[4]: 0 picks a random spot and
                    // starts moving, 1 waits for arrival, 2 fires one sword bullet, and 3 to 241
                    // wait before returning to 0.
                    if (p3.iVal[4] == 0)
                    {
                        MoverInfo.dispose(p3.moverInfo);

                        // The destination is drawn from x = 100 + randInt(280) and y = 150 +
                        // randInt(150).
                        var x3 = Util.randInt(280) + 100;
                        var y3 = Util.randInt(150) + 150;
                        p3.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(p3.pos.X, p3.pos.Y, x3, y3), 2.0f, 0.1f, 9.0f, 2, Util.length(p3.pos.X, p3.pos.Y, x3, y3)), p3);
                        p3.movingFlag = true;
                        p3.iVal[4] = 1;
                    }
                    else if (p3.iVal[4] == 1)
                    {
                        if (!p3.movingFlag)
                        {
                            p3.iVal[4] = 2;
                        }
                    }
                    else if (p3.iVal[4] == 2)
                    {
                        // edge picks where the sword bullet enters: 0 from just past the left side
                        // (x = -5, random y), 1 from just above the top (y = -5, random x), and
                        // any other value from just past x = 485. It is always aimed at
                        // children[3]'s current position.
                        int edge = Util.randInt(2);
                        int divRand = Util.randInt(2);
                        // A divRand of 1 selects NOKORI_DAMA, 0 selects SUITYOKU_DAMA, and any
                        // other value selects KAKUKAKU_DAMA.
                        var div = (divRand == 1) ? SwordBullet.NOKORI_DAMA : ((divRand == 0) ? SwordBullet.SUITYOKU_DAMA : SwordBullet.KAKUKAKU_DAMA);
                        if (edge == 0)
                        {
                            var edgePos = Util.randInt(280);
                            var degree = (int)Util.toDegrees(-5.0f, edgePos, p3.pos.X, p3.pos.Y);
                            SwordBullet.create(-5.0f, edgePos, degree, div, 1);
                        }
                        else if (edge == 1)
                        {
                            var edgePos = Util.randInt(480);
                            var degree = (int)Util.toDegrees(edgePos, -5.0f, p3.pos.X, p3.pos.Y);
                            SwordBullet.create(edgePos, -5.0f, degree, div, 1);
                        }
                        else
                        {
                            var edgePos = Util.randInt(280);
                            var degree = (int)Util.toDegrees(480.0f + 5.0f, edgePos, p3.pos.X, p3.pos.Y);
                            SwordBullet.create(480.0f + 5.0f, edgePos, degree, div, 1);
                        }

                        p3.iVal[4] = 3;
                    }
                    else
                    {
                        // The wait increments from 3 while the value is at most 240, so it reaches
                        // 241 after 238 frames and then resets to 0 to start a new move.
                        if (p3.iVal[4] <= 240)
                        {
                            p3.iVal[4]++;
                        }
                        else
                        {

                            p3.iVal[4] = 0;
                        }
                    }

                    // R3
                    var p2 = info.children[2];
                    // children[2] uses the same four-state loop as children[3], but fires an aimed
                    // spread instead of a sword bullet.
                    if (p2.iVal[4] == 0)
                    {
                        MoverInfo.dispose(p2.moverInfo);
                        p2.movingFlag = true;
                        var sx = 0.0f;
                        var sy = 0.0f;
                        float speed = 0.0f;
                        // The destination depends on where the stone is now: left of 150, right of
                        // 350, or in between. A coin flip then picks one of two preset points and
                        // a start speed of 5 or 7. This tends to send the stone across the field
                        // rather than to a nearby spot.
                        if (p2.pos.X < 150)
                        {
                            if (Util.randInt(1) == 0)
                            {
                                sx = 400;
                                sy = 120;
                                speed = 7;
                            }
                            else
                            {
                                sx = 230;
                                sy = 160;
                                speed = 5;
                            }
                        }
                        else if (p2.pos.X > 350)
                        {
                            if (Util.randInt(1) == 0)
                            {
                                sx = 220;
                                sy = 180;
                                speed = 5;
                            }
                            else
                            {
                                sx = 110;
                                sy = 200;
                                speed = 7;
                            }
                        }
                        else
                        {
                            if (Util.randInt(1) == 0)
                            {
                                sx = 370;
                                sy = 190;
                                speed = 5;
                            }
                            else
                            {
                                sx = 80;
                                sy = 100;
                                speed = 5;
                            }
                        }

                        // The stone moves with a negative third argument (-0.08) and a fourth of
                        // 1.0, and is given the exact distance to its target.
                        p2.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(p2.pos.X, p2.pos.Y, sx, sy), speed, -0.08f, 1.0f, 2, Util.length(p2.pos.X, p2.pos.Y, sx, sy)), p2);
                        p2.iVal[4] = 1;
                    }
                    else if (p2.iVal[4] == 1)
                    {
                        if (!p2.movingFlag)
                        {
                            p2.iVal[4] = 2;
                        }
                    }
                    else if (p2.iVal[4] == 2)
                    {
                        // Three clusters of 15 bullets are fired at the player's angle -60, +0 and
                        // +60. Each bullet gets up to 4 degrees of random spread either way and
                        // random speed arguments, so 45 bullets leave per attack.
                        var baseAngle = Util.toDegrees(p2.pos.X, p2.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 60;
                        for (int i = 0; i < 3; i++)
                        {
                            for (int j = 0; j < 15; j++)
                            {
                                var spread = (Util.randInt(1) == 0) ? Util.randFloat(4) : -Util.randFloat(4);
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(), p2.pos.X, p2.pos.Y,
                                                       BasicMover.create(baseAngle + 60 * i + spread, Util.randFloat(2, 7), -0.05f, Util.randFloat(1f, 7)), "mBullet_hi");
                            }
                        }
                        SoundManager.playSE("bullet1", true);
                        p2.iVal[4] = 3;
                    }
                    else
                    {
                        // The same 238-frame wait as children[3] follows, then the stone picks a
                        // new destination.
                        if (p2.iVal[4] <= 240)
                        {
                            p2.iVal[4]++;
                        }
                        else
                        {
                            p2.iVal[4] = 0;
                        }
                    }
                }
            }
            else
            {
                // The final pattern is used for any bossHpStock other than 1 to 5. Setup waits for
                // the boss and all four stones to stop, clears the ring and laser angle slots, and
                // replaces every mover in one go.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag
                        && !info.children[0].movingFlag
                        && !info.children[1].movingFlag
                        && !info.children[2].movingFlag
                        && !info.children[3].movingFlag
                        )
                    {
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[5] = 0;
                        info.iVal[6] = 0;
                        info.iVal[7] = 0;
                        info.fVal[0] = 0;

                        MoverInfo.dispose(info.moverInfo);
                        // The boss gets a MugenMover built from its current position and the
                        // values 340, 120 and 300, and is marked as moving.
                        info.moverInfo = Util.setMoverInfo(MugenMover.create(info.pos.X, info.pos.Y, 340, 120, 300), info);

                        info.movingFlag = true;

                        for (int i = 0; i <= 3; i++)
                        {
                            MoverInfo.dispose(info.children[i].moverInfo);
                            // The stones again orbit the boss under RotateMover, this time with
                            // 5.5 as the fourth argument and zeros in the last three.
                            info.children[i].moverInfo = Util.setMoverInfo(RotateMover.create(info, 0.000f, 0.5f, 0.005f, 5.5f, 0, 0f, 0, 0, 0.0f), info.children[i]);
                            info.children[i].movingFlag = true;

                        }



                    }
                }
                else
                {
                    // Charge bursts in a darker orange (150, 80, 0) mark counts 1, 200, 400, 600
                    // and 1000. The count-based layers below build on one another as count rises.
                    if (info.count == 1 || info.count == 200 || info.count == 400 || info.count == 600 || info.count == 1000)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 150, 80, 0,
                                    GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                                    0.0f, 360.0f,
                                    -100.0f, 10.0f,
                                    1.0f, 0.1f,
                                    5.0f, 1.0f,
                                    10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }

                    // From count 80, every 20 frames, children[0] fires a full 32-way ring (32 ×
                    // 11.25 = 360 degrees). The ring turns 5 degrees between volleys.
                    if (info.count >= 80 && info.count % 20 == 0)
                    {
                        SoundManager.playSE("bullet1_mini", true);
                        for (int i = 0; i < 32; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[0].pos.X, info.children[0].pos.Y,
                                                   BasicMover.create(info.iVal[5] + 11.25f * i, 2.0f), "vBullet_mizu");
                        }
                        info.iVal[5] += 5;
                    }
                    // From count 280, every 20 frames, children[2] adds pink 32-way rings that
                    // turn 5 degrees the other way.
                    if (info.count >= 280 && info.count % 20 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        for (int i = 0; i < 32; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[2].pos.X, info.children[2].pos.Y,
                                                   BasicMover.create(info.iVal[6] + 11.25f * i, 3.0f), "pinkBullet");
                        }
                        info.iVal[6] -= 5;
                    }
                    // From count 480, children[1] adds faster 32-way rings every 10 frames.
                    if (info.count >= 480 && info.count % 10 == 0)
                    {
                        SoundManager.playSE("bullet1", true);
                        for (int i = 0; i < 32; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[1].pos.X, info.children[1].pos.Y,
                                                   BasicMover.create(info.iVal[6] + 11.25f * i, 4.0f), "mBullet_ti");
                        }
                        info.iVal[6] += 3;
                    }
                    // From count 680, every 20 frames, children[3] adds slow round-bullet rings
                    // that turn 3 degrees per volley.
                    if (info.count >= 680 && info.count % 20 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        for (int i = 0; i < 32; i++)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.children[3].pos.X, info.children[3].pos.Y,
                                                   BasicMover.create(info.iVal[7] + 11.25f * i, 2.0f), "maruBullet");
                        }
                        info.iVal[7] -= 3;
                    }
                    // From count 1080, every 10 frames, the boss fires two lasers mirrored about
                    // 270 degrees. Each pair opens 7.2 degrees wider, so fVal[0] covers a full 360
                    // after 50 pairs (500 frames).
                    if (info.count >= 1080 && info.count % 10 == 0)
                    {
                        SoundManager.playSE("bullet1_mini", true);
                        LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, 270 + info.fVal[0]
                                           , 2, 0.05f, 6, "nidle", 0.03f);
                        LazerBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, 270 - info.fVal[0]
                                                   , 2, 0.05f, 6, "nidle", 0.03f);
                        info.fVal[0] += 7.2f;
                    }
                }
            }
            // The stage code only changes state and spawns objects, so it reports false like every
            // other exit.
            return false;
        }
    }
}
