/*
 * Runs one boss enemy frame by frame. A static step method first runs the talk before the fight.
 * It then counts down the shared boss timer and picks a bullet pattern from the number of health
 * stocks left in ShootingInfo. Each stock's pattern waits for the boss to stop moving, plays a
 * charge effect, then steps through phases kept in info.iVal[4] and timed by info.count, with fire
 * growing denser phase by phase. Bullets come from the PhantomBullet, SwordBullet and BasicBullet
 * factories, and sounds from SoundManager. All state lives in the passed GameObjectInfo's counters
 * and iVal slots and in ShootingInfo's static boss fields, so a slot can mean different things in
 * different stocks.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.game_object.image;
using drarira.shooting_info;
using drarira.sound;
using drarira.effect;
using drarira.game_object.mover;
using drarira.util;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.bounding;

namespace drarira.game_object
{
    public partial class EnemyGameObject : GameObject
    {
        /// <summary>
        /// Runs one step of this boss and returns false on every path. info.count is only ever
        /// reset here, never advanced, so each phase's frame numbers assume it grows by one between
        /// calls. The talk block can end the call early. Otherwise the timer block runs, and then
        /// at most one stock branch.
        /// </summary>
        private static bool kaede(GameObjectInfo info)
        {
            // The talk is handled while either flag is set. On the first pass danmakuActionFirst
            // is still true; it is cleared below so that later calls fall into the talk branch.
            if (ShootingInfo.bossFirstFlag || ShootingInfo.bossTalkingFlag)
            {
                // This first-entry path only sets up the talk. It returns without touching the
                // timer or any pattern, whether or not the boss has stopped.
                if (info.danmakuActionFirst)
                {
                    // Nothing starts until movingFlag drops, so the talk begins only after the
                    // boss has finished moving. Until then every call returns false here.
                    if (!info.movingFlag)
                    {
                        info.danmakuActionFirst = false;
                        // bossTalkingFlag takes over from bossFirstFlag as the flag that keeps the
                        // outer condition true on later calls.
                        ShootingInfo.bossTalkingFlag = true;
                        ShootingInfo.bossFirstFlag = false;
                        // Fills the ShootingInfo fields for the speaker's subtitle, name and name
                        // colour. The green (0, 255, 0) is the same RGB that every charge particle
                        // burst below uses.
                        ShootingInfo.bossTalkEnemySubName = "風の守護者";
                        ShootingInfo.bossTalkEnemyName = "光風台 楓";
                        ShootingInfo.bossTalkEnemyNameColor = new Color(0, 255, 0);
                    }
                    return false;
                }
                else
                {
                    // bossTalk() returning true means the talk goes on, and this call ends. Once
                    // it returns false, the talk flag is cleared and control falls through to the
                    // fight in the same call.
                    if (!bossTalk())
                    {
                        ShootingInfo.bossTalkingFlag = false;
                        // The bounding div becomes Bounding.BOX only when the talk ends. count
                        // restarts at 0. danmakuActionFirst is already false here, so whichever
                        // stock branch runs next skips its first-entry gate and goes straight into
                        // its phases, with this reset taking the place of the gate's own.
                        info.bounding.div = Bounding.BOX;
                        info.count = 0;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            // With no stocks left, once the timer has run out or hp is gone, the method returns
            // before touching the timer, so the defeated boss fires nothing more. If the stock is
            // 0 but both values are still positive, control goes on and the final else branch runs
            // its pattern.
            if (ShootingInfo.bossHpStock == 0)
            {
                if (ShootingInfo.bossTime <= 0 || info.hp <= 0)
                {
                    // Returning here also keeps bossTime from dropping further below zero on later
                    // calls.
                    return false;
                }
            }
            // The shared boss timer drops by one on each call that gets this far. Talk frames
            // return earlier and do not use it up.
            ShootingInfo.bossTime--;
            // When the timer reaches zero, hp is forced to -1 so that hp <= 0 holds, and the call
            // ends without firing. Example: bossTime 1 becomes 0 on this line, and the boss is
            // marked with hp -1 in the same call.
            if (ShootingInfo.bossTime <= 0)
            {
                info.hp = -1;
                return false;
            }
            // Stock 5: PhantomBullet spawns at random spots. The interval shrinks phase by phase:
            // every 30, 20, 10 and then 5 frames, with a charge effect between phases.
            if (ShootingInfo.bossHpStock == 5)
            {
                // On the first entry into a stock, the pattern waits for movingFlag to clear and
                // then starts its own count at 0. Every stock branch opens with this same gate.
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
                    // Phase 0 is the charge-up: a particle burst and sound at count 1. At count
                    // 70, phase 1 starts with count back at 0.
                    if (info.iVal[4] == 0)
                    {
                        if (info.count == 1)
                        {
                            // Charge burst at the boss position plus the GameManager.x and
                            // GameManager.y offsets. Every charge burst in this method uses these
                            // same arguments, so a change to its look must be made at each copy.
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        // The 70-frame wait after the burst is the same in every charge-up and
                        // every end-of-phase charge below.
                        if (info.count == 70)
                        {
                            // iVal[4] is the phase index, and count must go back to 0 with it,
                            // because the next phase's timings are measured from this reset.
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 1)
                    {
                        // count % 30 == 0 fires on counts 30, 60 and so on up to 420: fourteen
                        // spawns. Firing carries on through the charge effect at 360 and stops
                        // when the phase changes at 430.
                        if (info.count % 30 == 0)
                        {
                            SoundManager.playSE("bullet3", true);
                            // x is Util.randInt(460) shifted up by 10 and y is Util.randInt(540)
                            // shifted up by 10, so both start at 10 rather than at 0.
                            int rand1 = Util.randInt(460) + 10;
                            int rand2 = Util.randInt(540) + 10;
                            PhantomBullet.create(rand1, rand2, PhantomBullet.KAZE);
                        }
                        // The charge at 360 plays while spawns go on. The phase changes only 70
                        // frames later, at 430, matching the 70-frame charge of phase 0.
                        if (info.count == 360)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        // Written as 360 + 70 to show the tie to the charge frame. If the charge
                        // frame changes, this frame must move with it.
                        if (info.count == 360 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 2)
                    {
                        // Phase 2 repeats phase 1 with a 20-frame interval: counts 20 to 420 give
                        // 21 spawns before the switch at 430.
                        if (info.count % 20 == 0)
                        {
                            SoundManager.playSE("bullet3", true);
                            int rand1 = Util.randInt(460) + 10;
                            int rand2 = Util.randInt(540) + 10;
                            PhantomBullet.create(rand1, rand2, PhantomBullet.KAZE);
                        }
                        if (info.count == 360)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 360 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 3)
                    {
                        // Phase 3 spawns every 10 frames and lasts longer, charging at 700 and
                        // switching at 770. The check at 770 comes after the spawn, so counts 10
                        // to 770 give 77 spawns.
                        if (info.count % 10 == 0)
                        {
                            SoundManager.playSE("bullet3", true);
                            int rand1 = Util.randInt(460) + 10;
                            int rand2 = Util.randInt(540) + 10;
                            PhantomBullet.create(rand1, rand2, PhantomBullet.KAZE);
                        }
                        if (info.count == 700)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 700 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 4)
                    {
                        // Phase 4 has no end condition. It spawns every 5 frames until the stock
                        // count changes and another branch takes over.
                        if (info.count % 5 == 0)
                        {
                            SoundManager.playSE("bullet3", true);
                            int rand1 = Util.randInt(460) + 10;
                            int rand2 = Util.randInt(540) + 10;
                            PhantomBullet.create(rand1, rand2, PhantomBullet.KAZE);
                        }
                    }

                }
            }
            else if (ShootingInfo.bossHpStock == 4)
            {
                // Stock 4: SwordBullet volleys from three screen edges. Each phase is denser than
                // the last: one, then two, then three swords every 120 frames, each phase ended by
                // the 70-frame charge.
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
                else
                {
                    if (info.iVal[4] == 0)
                    {
                        if (info.count == 1)
                        {
                            // Same charge-up as stock 5: burst at count 1, phase 1 from count 70.
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 1)
                    {
                        // count % 120 == 1 fires once per 120-frame cycle. With the count < 500
                        // guard, that is counts 1, 121, 241, 361 and 481: five swords before the
                        // charge at 500.
                        if (info.count % 120 == 1)
                        {
                            if (info.count < 500)
                            {
                                // rand picks the edge: 0 starts the sword at x -5 on the left, 1
                                // at y -5 on the top, and any other result at x 485 on the right.
                                int rand = Util.randInt(2);
                                if (rand == 0)
                                {
                                    // Left edge: the start y is rand2, and the base angle falls
                                    // from 45 toward 0 as y grows. It is then shifted by -15 plus
                                    // Util.randInt(30). Example: rand2 140 gives 45 - 6300 / 280 =
                                    // 45 - 22 = 23 with integer division, then 8 plus the random
                                    // part.
                                    int rand2 = Util.randInt(280);
                                    int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    // Every stock-4 sword uses NOKORI_DAMA and a last argument of
                                    // 3. Stock 2 and the final branch pass 1 and draw the kind at
                                    // random.
                                    SwordBullet.create(-5, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                                else if (rand == 1)
                                {
                                    // Top edge: the base angle rises from 45 at x 0 toward 135 as
                                    // x nears 480. Example: rand2 240 gives 45 + 21600 / 480 = 90,
                                    // then 75 plus Util.randInt(30).
                                    int rand2 = Util.randInt(480);
                                    int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                    SwordBullet.create(rand2, -5, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                                else
                                {
                                    // Right edge at x 485: the base angle rises from 135 toward
                                    // 180 as y grows, mirroring the left edge. Example: rand2 140
                                    // gives 135 + 22 = 157, then 142 plus the random part.
                                    int rand2 = Util.randInt(280);
                                    int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(485, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                            }
                        }
                        // The charge at 500 follows the last volley at 481, and phase 2 starts at
                        // 570.
                        if (info.count == 500)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 500 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 2)
                    {
                        // Two consecutive frames per cycle, so two swords arrive almost together,
                        // each with its own edge and angle.
                        if (info.count % 120 == 1
                            || info.count % 120 == 2
                            )
                        {
                            // The count < 1000 guard lets through cycles starting at 1, 121 and so
                            // on up to 961: nine cycles and eighteen swords.
                            if (info.count < 1000)
                            {
                                int rand = Util.randInt(2);
                                if (rand == 0)
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(-5, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                                else if (rand == 1)
                                {
                                    int rand2 = Util.randInt(480);
                                    int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                    SwordBullet.create(rand2, -5, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                                else
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(485, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                                }
                            }
                        }
                        // The charge lands 39 frames after the last volley pair at 961 and 962.
                        // The next phase starts at 1070.
                        if (info.count == 1000)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 1000 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 3)
                    {
                        // Phase 3 has no count guard and no exit: three swords per 120-frame cycle
                        // for as long as stock 4 lasts.
                        if (info.count % 120 == 1
                            || info.count % 120 == 2
                            || info.count % 120 == 3
                            )
                        {
                            int rand = Util.randInt(2);
                            if (rand == 0)
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(-5, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                            }
                            else if (rand == 1)
                            {
                                int rand2 = Util.randInt(480);
                                int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                SwordBullet.create(rand2, -5, degree, SwordBullet.NOKORI_DAMA, 3);
                            }
                            else
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(485, rand2, degree, SwordBullet.NOKORI_DAMA, 3);
                            }
                        }
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 3)
            {
                // Stock 3: first a rotating double spiral, then the same spiral with pink fans
                // added, with short random patterns chosen through iVal[5] in the even phases from
                // 4 to 10.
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
                    // Same 70-frame charge-up as the other stocks.
                    if (info.iVal[4] == 0)
                    {
                        if (info.count == 1)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 1)
                    {
                        // Phase 1 runs in 15-frame cycles. count resets at 15, and iVal[5] counts
                        // finished cycles.
                        if (info.count == 1)
                        {
                            // The sound plays once per cycle, at its first frame, rather than on
                            // every shot.
                            SoundManager.playSE("bullet1", true);
                        }
                        // Every third frame, two nidle bullets leave in opposite directions,
                        // iVal[6] and iVal[6] + 180, and the angle steps back 4 degrees. If count
                        // runs 1 to 15, shots at 3, 6, 9, 12 and 15 total -20 degrees; with the
                        // +39 at 15, the spiral turns a net +19 degrees per cycle.
                        if (info.count % 3 == 0)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                info.pos.X,
                                info.pos.Y,
                                BasicMover.create(info.iVal[6], 2.5f, 0),
                                "nidle");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                info.pos.X,
                                info.pos.Y,
                                BasicMover.create(info.iVal[6] + 180, 2.5f, 0),
                                "nidle");
                            info.iVal[6] -= 4;
                        }
                        // The reset at 15 comes after the shot on the same frame, so the fifteenth
                        // frame still fires before the angle jumps by 39.
                        if (info.count == 15)
                        {
                            info.iVal[5]++;
                            info.iVal[6] += 39;
                            info.count = 0;
                        }
                        // count is 0 only right after the reset above, so this fires once, in the
                        // call where iVal[5] reaches 25. Phase 2 begins five cycles later, when
                        // iVal[5] reaches 30.
                        if (info.iVal[5] == 25 && info.count == 0)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        // count is not reset here, but it is already 0 from the reset above in the
                        // same call. iVal[5] keeps its value of 30 and becomes the start angle of
                        // the first pink fan.
                        if (info.iVal[5] == 30)
                        {
                            info.iVal[4]++;
                        }
                    }
                    else if (info.iVal[4] == 2)
                    {
                        // Phase 2 keeps phase 1's spiral with the same 15-frame cycle and adds
                        // pink fans. It repeats for the rest of the stock.
                        if (info.count == 1)
                        {
                            SoundManager.playSE("bullet1", true);
                        }
                        // A second sound at count 8 joins the one at count 1 to mark the fans.
                        if (info.count == 8)
                        {
                            SoundManager.playSE("bullet3", true);
                        }
                        if (info.count % 3 == 0)
                        {
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                info.pos.X,
                                info.pos.Y,
                                BasicMover.create(info.iVal[6], 2.5f, 0),
                                "nidle");
                            BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                info.pos.X,
                                info.pos.Y,
                                BasicMover.create(info.iVal[6] + 180, 2.5f, 0),
                                "nidle");
                            info.iVal[6] -= 4;
                        }
                        // Counts 5, 10 and 15 each add a fan of eight pinkBullets, 3 degrees apart
                        // and 21 degrees wide, starting at iVal[5]. The start moves 35 degrees per
                        // fan. Example: from 30, the fans start at 30, 65 and 100.
                        if (info.count == 5 || info.count == 5 + 5 || info.count == 5 + 10)
                        {
                            for (int i = 0; i < 8; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(info.iVal[5] + 3 * i, 2f, 0),
                                    "pinkBullet");
                            }
                            info.iVal[5] += 35;
                        }
                        // Unlike phase 1, iVal[5] is not advanced here. It now holds the fan
                        // angle, so the fans alone add 105 degrees to it per cycle.
                        if (info.count == 15)
                        {
                            info.iVal[6] += 39;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 4 || info.iVal[4] == 6 || info.iVal[4] == 8 || info.iVal[4] == 10)
                    {
                        // Each of these phases draws a pattern number into iVal[5] at count 1,
                        // overwriting its earlier use as a cycle or angle counter. Each pattern
                        // ends by raising iVal[4] and resetting count.
                        if (info.count == 1)
                        {
                            info.iVal[5] = Util.randInt(3);
                        }
                        if (info.iVal[5] == 0)
                        {
                            // Pattern 0: at count 2 it picks a random start angle and a turn
                            // direction. It then fires an 8-way ring every frame from count 2 to
                            // 19, eighteen rings in all.
                            if (info.count == 2)
                            {
                                info.iVal[6] = Util.randInt(45);
                                info.iVal[7] = Util.randInt(1);
                            }
                            if (info.count >= 2)
                            {
                                SoundManager.playSE("bullet1_mini", true);
                                // Eight bullets 45 degrees apart form a full ring. The ring's
                                // start turns by one degree per frame: up when iVal[7] is 0, down
                                // otherwise.
                                for (int i = 0; i < 8; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                       info.pos.X,
                                       info.pos.Y,
                                       BasicMover.create(info.iVal[6] + 45 * i, 2, 0),
                                       "vBullet_mizu");
                                }
                                if (info.iVal[7] == 0)
                                {
                                    info.iVal[6]++;
                                }
                                else
                                {
                                    info.iVal[6]--;
                                }
                            }
                            // Written as 2 + 17: the ring runs 17 frames past its start at count
                            // 2, and because the check comes after firing, count 19 still fires.
                            if (info.count == 2 + 17)
                            {
                                info.iVal[4]++;
                                info.count = 0;
                            }
                        }
                        else if (info.iVal[5] == 1)
                        {
                            // Pattern 1: five 16-way rings, 22.5 degrees apart. Counts 1, 13 and
                            // 25 fire mizu bullets on the base angles. Counts 7 and 19 fire kaze
                            // bullets shifted by 11.25 degrees, half a gap, so each ring covers
                            // the gaps of the one before.
                            if (info.count == 1 || info.count == 13 || info.count == 25)
                            {
                                SoundManager.playSE("bullet2", true);
                                for (int i = 0; i < 16; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                       info.pos.X,
                                       info.pos.Y,
                                       BasicMover.create(22.5f * i, 4, 0),
                                       "mBullet_mizu");
                                }
                            }
                            // The six-frame spacing between rings is the same for both kinds, so
                            // mizu and kaze rings alternate evenly.
                            if (info.count == 7 || info.count == 19)
                            {
                                SoundManager.playSE("bullet2", true);
                                for (int i = 0; i < 16; i++)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                       info.pos.X,
                                       info.pos.Y,
                                       BasicMover.create(11.25f + 22.5f * i, 4, 0),
                                       "mBullet_kaze");
                                }
                            }
                            // Ends on 25, after the last mizu ring has fired in the same frame.
                            if (info.count == 25)
                            {
                                info.iVal[4]++;
                                info.count = 0;
                            }
                        }
                        else if (info.iVal[5] == 2)
                        {
                            // Pattern 2: a stream aimed near the player from count 1 to 19, ten
                            // bullets per frame, 190 in all.
                            if(info.count >=1)
                            {
                                SoundManager.playSE("bullet2", true);
                                // Util.toDegrees gives the angle from the boss to the player.
                                // Subtracting 12 and adding Util.randFloat(25) per bullet spreads
                                // the shots around that line, centred on the player when the float
                                // falls between 0 and 25.
                                float angle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 12;
                               
                                for (int i = 0; i < 10; i++)
                                {
                                    // Each bullet gets its own random third mover argument, 0.001
                                    // plus Util.randFloat(0.1), alongside the fixed 2 and 7, and a
                                    // 255, 255, 255 tint.
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                       info.pos.X,
                                       info.pos.Y,
                                       BasicMover.create(angle + Util.randFloat(25), 2, 0.001f + Util.randFloat(0.1f), 7),
                                       "maruBullet",255, 255, 255);
                                }
                            }

                            // Written as 0 + 19 to match pattern 0's length: both end on count 19.
                            if (info.count == 0 + 19)
                            {
                                info.iVal[4]++;
                                info.count = 0;
                            }
                        }
                        else if (info.iVal[5] == 3)
                        {
                            // Pattern 3: one burst of 32 nidle bullets at count 1, 11.25 degrees
                            // apart so they fill 360 degrees. The phase then ends at once.
                            if (info.count == 1)
                            {
                                SoundManager.playSE("bullet1", true);
                                for (int i = 0; i < 32; i++)
                                {
                                    // Each bullet gets its own MoverInfo, built by adding three
                                    // movers to its handler in this order: a BasicMover along the
                                    // ring angle, a StopMover with 8, and a BasicMover given
                                    // GameObjectManager.player instead of an angle.
                                    MoverInfo mov = Mover.create();
                                    mov.handler.add(mov, BasicMover.create(11.25f * i, 2f, 0.1f, 5, 2, 80));
                                    mov.handler.add(mov, StopMover.create(8));
                                    mov.handler.add(mov, BasicMover.create(GameObjectManager.player, 8, 0, 0));
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        mov,
                                        "nidle",255, 255, 255);
                                }
                                // Advancing inside the count-1 branch makes this pattern last one
                                // frame.
                                info.iVal[4]++;
                                info.count = 0;
                            }
                        }

                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 2)
            {
                // Stock 2: the stock-4 sword pattern with one more sword per cycle in each phase
                // and a random kind for every sword. It passes 1 as the last SwordBullet argument.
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
                else
                {
                    if (info.iVal[4] == 0)
                    {
                        if (info.count == 1)
                        {
                            // Same 70-frame charge-up as the other stocks.
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 1)
                    {
                        // Two swords per cycle, at count % 120 of 1 and 2, under count < 500:
                        // counts 1, 2, 121, 122 and so on up to 481, 482, ten swords in all.
                        if (info.count % 120 == 1
                            || info.count % 120 == 2
                            )
                        {
                            if (info.count < 500)
                            {
                                // rand picks the edge, and a separate draw below picks the sword
                                // kind, so edge and kind are chosen independently for each sword.
                                int rand = Util.randInt(2);
                                // div is 2 when Util.randInt(1) returns 1, and 0 otherwise.
                                int div = Util.randInt(1) == 1 ? SwordBullet.SUITYOKU_DAMA : SwordBullet.NOKORI_DAMA;
                                if (rand == 0)
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(-5, rand2, degree, div, 1);
                                }
                                else if (rand == 1)
                                {
                                    int rand2 = Util.randInt(480);
                                    int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                    SwordBullet.create(rand2, -5, degree, div, 1);
                                }
                                else
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(485, rand2, degree, div, 1);
                                }
                            }
                        }
                        // Charge at 500, then phase 2 from 570, as in stock 4.
                        if (info.count == 500)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 500 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 2)
                    {
                        // Three swords per cycle. The count < 1000 guard leaves nine cycles, 27
                        // swords, before the charge at 1000.
                        if (info.count % 120 == 1
                            || info.count % 120 == 2
                            || info.count % 120 == 3
                            )
                        {
                            if (info.count < 1000)
                            {
                                int rand = Util.randInt(2);
                                int div = Util.randInt(1) == 1 ? SwordBullet.SUITYOKU_DAMA : SwordBullet.NOKORI_DAMA;
                                if (rand == 0)
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(-5, rand2, degree, div, 1);
                                }
                                else if (rand == 1)
                                {
                                    int rand2 = Util.randInt(480);
                                    int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                    SwordBullet.create(rand2, -5, degree, div, 1);
                                }
                                else
                                {
                                    int rand2 = Util.randInt(280);
                                    int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                    SwordBullet.create(485, rand2, degree, div, 1);
                                }
                            }
                        }
                        if (info.count == 1000)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 1000 + 70)
                        {
                            info.iVal[4]++;
                            info.count = 0;
                        }
                    }
                    else if (info.iVal[4] == 3)
                    {
                        // Final phase with no guard: four swords every 120 frames for the rest of
                        // the stock.
                        if (info.count % 120 == 1
                            || info.count % 120 == 2
                            || info.count % 120 == 3
                            || info.count % 120 == 4
                            )
                        {
                            int rand = Util.randInt(2);
                            // A fresh kind is drawn for each sword, so one cycle can mix kinds.
                            int div = Util.randInt(1) == 1 ? SwordBullet.SUITYOKU_DAMA : SwordBullet.NOKORI_DAMA;
                            if (rand == 0)
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(-5, rand2, degree, div, 1);
                            }
                            else if (rand == 1)
                            {
                                int rand2 = Util.randInt(480);
                                int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                SwordBullet.create(rand2, -5, degree, div, 1);
                            }
                            else
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(485, rand2, degree, div, 1);
                            }
                        }
                    }
                }
            }
            else if (ShootingInfo.bossHpStock == 1)
            {
                // Stock 1 works differently. iVal[5] is its own frame clock and iVal[8] is the
                // length of the first hold in each sweep cycle, while iVal[4] runs a separate
                // 50-frame aimed pattern on top.
                if (info.danmakuActionFirst)
                {
                    if (!info.movingFlag)
                    {
                        // Every iVal slot this stock reads is reset here, because earlier stocks
                        // left their own values in slots 4 to 8. iVal[8] makes the first hold 300
                        // frames long.
                        info.danmakuActionFirst = false;
                        info.count = 0;
                        info.iVal[4] = 0;
                        info.iVal[5] = 0;
                        info.iVal[7] = 0;
                        info.iVal[6] = 0;
                        info.iVal[7] = 0;
                        info.iVal[8] = 300;
                    }
                }
                else
                {
                    // iVal[6] is only a flag here: 0 during the 70-frame charge, then 1 for the
                    // rest of the stock.
                    if (info.iVal[6] == 0)
                    {
                        if (info.count == 1)
                        {
                            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                            SoundManager.playSE("power_tame", true);
                        }
                        if (info.count == 70)
                        {
                            // Setting the flag rather than iVal[4] keeps iVal[4] free for the
                            // aimed pattern.
                            info.iVal[6]++;
                            info.count = 0;
                        }
                    }
                    else
                    {
                        // iVal[5] advances on every call in this branch, independent of count.
                        // Each part of the sweep cycle is measured against iVal[8].
                        info.iVal[5]++;
                        // Hold: for the first iVal[8] frames, every third frame fires four fast
                        // kaze bullets at fixed angles, 280 to 310 when iVal[7] is 0, or the
                        // mirror 230 to 260 otherwise.
                        if (info.iVal[5] < info.iVal[8])
                        {
                            // The sound plays every sixth frame, half as often as the shots, in
                            // the hold, the sweep and the second hold alike.
                            if (info.iVal[5] % 6 == 0)
                            {
                                SoundManager.playSE("bullet1_mini", true);
                            }
                            if (info.iVal[5] % 3 == 0)
                            {
                                if (info.iVal[7] == 0)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(310, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(300, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(290, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(280, 8, 0),
                                        "vBullet_kaze");
                                }
                                else
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(230, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(240, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(250, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(260, 8, 0),
                                        "vBullet_kaze");
                                }
                            }
                        }
                        else if (info.iVal[5] < info.iVal[8] + 60)
                        {
                            // Sweep: for the next 60 frames, bullets come every frame, not every
                            // third. Each angle moves linearly with t = iVal[5] - iVal[8], from 0
                            // to 59, carrying the hold angles toward the second hold's angles.
                            if (info.iVal[5] % 6 == 0)
                            {
                                SoundManager.playSE("bullet1_mini", true);
                            }
                            if (info.iVal[7] == 0)
                            {
                                // Each rate brings t 59 close to a later fixed angle. Example: 310
                                // - 47/12 × 59 ≈ 78.9, near 75; 300 - 41/12 × 59 ≈ 98.4, near 95;
                                // 290 - 30/12 × 59 = 142.5, near 140; 280 - 18/12 × 59 = 191.5,
                                // near 190.
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(310 - 47f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(300 - 41f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(290 - 30f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(280 - 18f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                            }
                            else
                            {
                                // Mirror side: the same rates are added instead of subtracted.
                                // Example at t 59: 230 + 231.1 ≈ 461, the direction of 101, near
                                // the 105 below; 260 + 88.5 = 348.5, near -10.
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(230 + 47f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(240 + 41f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(250 + 30f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(260 + 18f / 12f * (info.iVal[5] - info.iVal[8]), 8, 0),
                                    "vBullet_kaze");
                            }
                        }
                        else if (info.iVal[5] < info.iVal[8] + 120)
                        {
                            // Second hold: 60 frames of bullets every third frame, at the angles
                            // the sweep ended near: 75, 95, 140 and 190, or 105, 85, 40 and -10 on
                            // the mirror side.
                            if (info.iVal[5] % 6 == 0)
                            {
                                SoundManager.playSE("bullet1_mini", true);
                            }
                            if (info.iVal[5] % 3 == 0)
                            {
                                if (info.iVal[7] == 0)
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(75, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(95, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(140, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(190, 8, 0),
                                        "vBullet_kaze");
                                }
                                else
                                {
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(105, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(85, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(40, 8, 0),
                                        "vBullet_kaze");
                                    BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                        info.pos.X,
                                        info.pos.Y,
                                        BasicMover.create(-10, 8, 0),
                                        "vBullet_kaze");
                                }
                            }
                        }
                        else if (info.iVal[5] >= info.iVal[8] + 130)
                        {
                            // Frames from iVal[8] + 120 up to + 129 match no branch, giving a
                            // short pause. At + 130 the clock restarts, the side flips between 0
                            // and 1, and the first hold shortens by 30 frames, down to a floor of
                            // 30. Example: 300, 270 and so on down to 30 after nine cycles, then
                            // 30 from then on.
                            info.iVal[5] = 0;
                            info.iVal[7] = 1 - info.iVal[7];
                            info.iVal[8] -= 30;
                            if (info.iVal[8] < 30)
                            {
                                info.iVal[8] = 30;
                            }
                        }
                        // iVal[4] advances on every firing call, the reset call included, giving a
                        // 50-frame cycle that runs alongside the sweeps: an aimed fan at value 1,
                        // another at 25, and a wrap at 50.
                        info.iVal[4]++;
                        if (info.iVal[4] == 1)
                        {
                            // Aimed fan of ten mBullet_kaze, 10 degrees apart and centred on the
                            // player. With integer maths, baseAngle is the player angle - 50 + 5,
                            // so the shots go at -45, -35 and so on up to +45 around it.
                            int reviseMaxNum = 100;
                            int division = 10;
                            float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2 + reviseMaxNum / division / 2;
                            for (int i = 0; i < division; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(baseAngle + reviseMaxNum / division * i, 2, 0),
                                    "mBullet_kaze");
                            }
                            // Only one sound plays for the whole fan, after the loop.
                            SoundManager.playSE("bullet2", true);
                        }
                        else if (info.iVal[4] == 25)
                        {
                            // Nine maruBullets from the player angle - 40 in steps of 10, covering
                            // -40 to +40, with the middle one aimed straight at the player.
                            int reviseMaxNum = 80;
                            int division = 9;
                            float baseAngle = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - reviseMaxNum / 2;
                            for (int i = 0; i < division; i++)
                            {
                                BasicBullet.create(GameObjectManager.createEnemyBInfo(),
                                    info.pos.X,
                                    info.pos.Y,
                                    BasicMover.create(baseAngle + 10 * i, 3, 0),
                                    "maruBullet");
                            }
                            SoundManager.playSE("bullet2", true);
                        }
                        else if (info.iVal[4] == 50)
                        {
                            // Wrapping to 0 rather than 1 keeps the cycle at 50 calls, since the
                            // increment above runs before these checks.
                            info.iVal[4] = 0;
                        }
                    }
                }
            }
            else
            {
                //弾幕
                
                if (info.danmakuActionFirst)
                {
                    // Final branch: any stock value not handled above, including 0 while the timer
                    // and hp are still positive. It runs the stock-2 sword pattern but picks from
                    // three sword kinds, waiting here for movement to stop as the other stocks do.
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
                    // The phases hang off the same else-if chain as the first-entry gate. This
                    // behaves as in the other stocks, because the gate applies only while
                    // danmakuActionFirst is set.
                    if (info.count == 1)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }
                    if (info.count == 70)
                    {
                        info.iVal[4]++;
                        info.count = 0;
                    }
                }
                else if (info.iVal[4] == 1)
                {
                    // Two swords per cycle under count < 500, as in stock 2's phase 1: ten swords
                    // before the charge.
                    if (info.count % 120 == 1
                        || info.count % 120 == 2
                        )
                    {
                        if (info.count < 500)
                        {
                            // The edge and the kind come from separate Util.randInt(2) calls, so
                            // neither depends on the other.
                            int rand = Util.randInt(2);
                            int div;
                            // The switch maps Util.randInt(2) results 1 and 0 to div 0 and 2.
                            // Any other result goes to default and gives 1.
                            switch (Util.randInt(2))
                            {
                                case 1: div = SwordBullet.NOKORI_DAMA; break;
                                case 0: div = SwordBullet.SUITYOKU_DAMA; break;
                                default: div = SwordBullet.KAKUKAKU_DAMA; break;
                            }
                            if (rand == 0)
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(-5, rand2, degree, div, 1);
                            }
                            else if (rand == 1)
                            {
                                int rand2 = Util.randInt(480);
                                int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                SwordBullet.create(rand2, -5, degree, div, 1);
                            }
                            else
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(485, rand2, degree, div, 1);
                            }
                        }
                    }
                    // Charge at 500, then phase 2 from 570.
                    if (info.count == 500)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }
                    if (info.count == 500 + 70)
                    {
                        info.iVal[4]++;
                        info.count = 0;
                    }
                }
                else if (info.iVal[4] == 2)
                {
                    // Three swords per cycle, 27 before the charge at 1000, then the last phase
                    // from 1070.
                    if (info.count % 120 == 1
                        || info.count % 120 == 2
                        || info.count % 120 == 3
             )
                    {
                        if (info.count < 1000)
                        {
                            int rand = Util.randInt(2);
                            int div;
                            switch (Util.randInt(2))
                            {
                                case 1: div = SwordBullet.NOKORI_DAMA; break;
                                case 0: div = SwordBullet.SUITYOKU_DAMA; break;
                                default: div = SwordBullet.KAKUKAKU_DAMA; break;
                            }
                            if (rand == 0)
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(-5, rand2, degree, div, 1);
                            }
                            else if (rand == 1)
                            {
                                int rand2 = Util.randInt(480);
                                int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                                SwordBullet.create(rand2, -5, degree, div, 1);
                            }
                            else
                            {
                                int rand2 = Util.randInt(280);
                                int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                                SwordBullet.create(485, rand2, degree, div, 1);
                            }
                        }
                    }
                    if (info.count == 1000)
                    {
                        ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image, 0, 255, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15);
                        SoundManager.playSE("power_tame", true);
                    }
                    if (info.count == 1000 + 70)
                    {
                        info.iVal[4]++;
                        info.count = 0;
                    }
                }
                else if (info.iVal[4] == 3)
                {
                    // Last phase: four swords every 120 frames, with no guard and no exit.
                    if (info.count % 120 == 1
                        || info.count % 120 == 2
                        || info.count % 120 == 3
                        || info.count % 120 == 4
                        )
                    {
                        int rand = Util.randInt(2);
                        int div;
                        // The kind is drawn per sword here too, so one cycle can mix all three
                        // kinds.
                        switch (Util.randInt(2))
                        {
                            case 1: div = SwordBullet.NOKORI_DAMA; break;
                            case 0: div = SwordBullet.SUITYOKU_DAMA; break;
                            default: div = SwordBullet.KAKUKAKU_DAMA; break;
                        }
                        if (rand == 0)
                        {
                            int rand2 = Util.randInt(280);
                            int degree = 45 - 45 * rand2 / 280 - 15 + Util.randInt(30);
                            SwordBullet.create(-5, rand2, degree, div, 1);
                        }
                        else if (rand == 1)
                        {
                            int rand2 = Util.randInt(480);
                            int degree = 45 + 90 * rand2 / 480 - 15 + Util.randInt(30);
                            SwordBullet.create(rand2, -5, degree, div, 1);
                        }
                        else
                        {
                            int rand2 = Util.randInt(280);
                            int degree = 135 + 45 * rand2 / 280 - 15 + Util.randInt(30);
                            SwordBullet.create(485, rand2, degree, div, 1);
                        }
                    }
                }
            }
            // Every path ends in false, so the return value tells the caller nothing about the
            // fight. Its outcome goes through hp and the ShootingInfo fields written above.
            return false;
        }
    }
}
