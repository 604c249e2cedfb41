/*
 * Per-tick attack scripts for three stage middle bosses and two ordinary enemies, each paired with
 * a matching Final method that tears the enemy down. Every script gets the enemy's GameObjectInfo
 * and keeps its whole timeline in that object's integer slots iVal[4] to iVal[7] and float slots
 * fVal[0] and fVal[1]. Those slots, and any child objects, are set up on the call where
 * danmakuActionFirst is still true. Children are stored in info.children, and later code reaches
 * each one by list index, so the order they are added fixes which child fires what. Each stage
 * script sets the shared ShootingInfo.middleBossFlag on its first call, and its Final method
 * clears it.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.game_object.image;
using drarira.manager;
using drarira.util;
using drarira.effect;
using drarira.shooting_info;
using drarira.sound;

using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.game_object.danmaku;

namespace drarira.game_object
{
	public partial class EnemyGameObject : GameObject
	{
        /// <summary>
        /// Stage 1 middle boss. It uses DanmakuNWay pattern objects attached through
        /// danmakuInfo/danmakuFlag instead of spawning bullets itself. Every choice keys off exact
        /// values of the counter iVal[4], so the schedule depends on this method being called once
        /// per tick with no skipped or repeated calls.
        /// </summary>
        private static bool stage1MiddleBoss(GameObjectInfo info)
        {
            // One-time setup: adds the children, zeroes the counter and clears the flag so this
            // block never runs again for this object.
            if (info.danmakuActionFirst)
            {
                // Stays true until stage1MiddleBossFinal sets it back to false.
                ShootingInfo.middleBossFlag = true;
                // Three "rotate" children that differ only in the angle argument: 90, 90 + 120 =
                // 210 and 90 + 240 = 330. The boss passes itself as the parent argument.
                info.children.Add(create(
                    "rotate",
                    "pBullet_hi",
                    info.pos.X, info.pos.Y,
                    90,
                    0,
                    400,
                    0,
                    0,
                    6,
                    0,
                    0,
                    0.08f,
                    6,
                    0.1f,
                    100,
                    "", "",
                    255, 255, 255,
                    0, 0, 0,
                    0, 0,
                    1,
                    "",
                    0, 0,
                    null,
                    true,
                    info,
                    false));
                info.children.Add(create(
                    "rotate",
                    "pBullet_hi",
                    info.pos.X, info.pos.Y,
                    90 + 120,
                    0,
                    400,
                    0,
                    0,
                    6,
                    0,
                    0,
                    0.08f,
                    6,
                    0.1f,
                    100,
                    "", "",
                    255, 255, 255,
                    0, 0, 0,
                    0, 0,
                    1,
                    "",
                    0, 0,
                    null,
                    true,
                    info,
                    false));
                info.children.Add(create(
                    "rotate",
                    "pBullet_hi",
                    info.pos.X, info.pos.Y,
                    90 + 240,
                    0,
                    400,
                    0,
                    0,
                    6,
                    0,
                    0,
                    0.08f,
                    6,
                    0.1f,
                    100,
                    "", "",
                    255, 255, 255,
                    0, 0, 0,
                    0, 0,
                    1,
                    "",
                    0, 0,
                    null,
                    true,
                    info,
                    false));
                // Reset here, but it is incremented before any check, so the first tick the
                // schedule sees is 1, not 0.
                info.iVal[4] = 0;
                info.danmakuActionFirst = false;
            }
            // Incremented before the checks, so tick N below means the Nth call since setup.
            info.iVal[4]++;
            // At tick 80 every child gets its own N-way pattern and has danmakuFlag set. Nothing
            // replaces or clears these child patterns later in this method.
            if (info.iVal[4] == 80)
            {
                foreach (GameObjectInfo child in info.children)
                {
                    // The child is passed as the owner, so each of the three children fires its
                    // own copy of the pattern.
                    child.danmakuInfo = DanmakuNWay.create(
                        child,
                        3,
                        90,
                        30,
                        0,
                        true,
                        120,
                        11,
                        2.5f,
                        0,
                        0,
                        "vBullet_hi",
                        255, 255, 255);
                    child.danmakuFlag = true;
                }
            }
            // Seven ticks, 60 apart (90 to 450). They alternate with the next block, 30 ticks
            // later, so the boss's own pattern switches every 30 ticks between 16-way and 17-way.
            if (
                info.iVal[4] == 90 ||
                info.iVal[4] == 150 ||
                info.iVal[4] == 210 ||
                info.iVal[4] == 270 ||
                info.iVal[4] == 330 ||
                info.iVal[4] == 390 ||
                info.iVal[4] == 450)
            {
                // The old pattern is handed to DanmakuInfo.dispose before the field is
                // overwritten, so the boss holds one pattern at a time.
                DanmakuInfo.dispose(info.danmakuInfo);
                info.danmakuInfo = DanmakuNWay.create(
                    info,
                    16,
                    90,
                    360,
                    0,
                    false,
                    0,
                    1,
                    3,
                    0,
                    0,
                    "maruBullet",
                    255, 255, 255);
                info.danmakuFlag = true;
            }
            // Ticks 120 to 480, also 60 apart, each 30 ticks after a tick of the block above. The
            // last switch in this series lands at 480.
            if (
                info.iVal[4] == 120 ||
                info.iVal[4] == 180 ||
                info.iVal[4] == 240 ||
                info.iVal[4] == 300 ||
                info.iVal[4] == 360 ||
                info.iVal[4] == 420 ||
                info.iVal[4] == 480)
            {
                DanmakuInfo.dispose(info.danmakuInfo);
                info.danmakuInfo = DanmakuNWay.create(
                    info,
                    17,
                    90,
                    360,
                    0,
                    false,
                    0,
                    1,
                    4,
                    0,
                    0,
                    "pinkBullet",
                    255, 255, 255);
                info.danmakuFlag = true;
            }
            // Ticks 600, 800, 1000 and 1200. These alternate every 100 ticks with the block below
            // (700 to 1300), which mirrors the fifth argument, 5 versus -5. After tick 1300 no new
            // pattern is assigned and the last one stays in place.
            if (
                info.iVal[4] == 600 ||
                info.iVal[4] == 800 ||
                info.iVal[4] == 1000 ||
                info.iVal[4] == 1200)
            {
                DanmakuInfo.dispose(info.danmakuInfo);
                info.danmakuInfo = DanmakuNWay.create(
                    info,
                    8,
                    80,
                    360,
                    5,
                    false,
                    8,
                    6,
                    2,
                    0,
                    0,
                    "nidle",
                    255, 255, 255);
                info.danmakuFlag = true;
            }
            // Ticks 700, 900, 1100 and 1300, the mirrored counterpart of the block above, with the
            // second argument at 70 instead of 80.
            if (
                info.iVal[4] == 700 ||
                info.iVal[4] == 900 ||
                info.iVal[4] == 1100 ||
                info.iVal[4] == 1300)
            {
                DanmakuInfo.dispose(info.danmakuInfo);
                info.danmakuInfo = DanmakuNWay.create(
                    info,
                    8,
                    70,
                    360,
                    -5,
                    false,
                    8,
                    6,
                    2,
                    0,
                    0,
                    "nidle",
                    255, 255, 255);
                info.danmakuFlag = true;
            }
            // Returns false on every call. Only the Final methods here return true.
            return false;
        }

        /// <summary>
        /// Teardown for the stage 1 boss: clears the shared middle-boss flag, removes every child
        /// through GameObjectManager.death, and only if hp has reached zero or below adds the death
        /// effect, sound and score.
        /// </summary>
        private static bool stage1MiddleBossFinal(GameObjectInfo info)
        {
            ShootingInfo.middleBossFlag = false;
            // Children are removed whatever the hp, so the rotating children never outlive their
            // boss.
            foreach (GameObjectInfo child in info.children)
            {
                GameObjectManager.death(child);
            }
            // When the boss leaves with hp still above zero, no particles, sound or score are
            // produced.
            if (info.hp <= 0)
            {
                // info.pos is added to GameManager.x/y to get the particle position.
                ParticleEffect.setParticle(
                    GameImageSourceMap.master.get("masterParticleBlood").image,
                    255,
                    200,
                    200,
                    GameManager.x + info.pos.X,
                    GameManager.y + info.pos.Y,
                    270,
                    360,
                    100,
                    20,
                    1,
                    0.1f,
                    10,
                    3,
                    30,
                    1,
                    1);
                SoundManager.playSE("zako_death", true);
                deathScore(info);
                // The buster count rises only for enemies marked with scriptEnemyFlag, and only on
                // a kill.
                if (info.scriptEnemyFlag) ShootingInfo.enemyBusterCount++;
            }
            // Returns true, unlike the per-tick method, which always returns false.
            return true;
        }

        /// <summary>
        /// Stage 2 middle boss, run as a phase machine. iVal[5] is the phase (0 to 4) and iVal[4]
        /// is the tick within the phase. Phase 0 is a wait, phases 1 and 3 repeat one attack, and
        /// phases 2 and 4 repeat another. From phase 5 on, no branch matches: the counter keeps
        /// rising and nothing more fires.
        /// </summary>
        private static bool stage2MiddleBoss(GameObjectInfo info)
        {
            if (info.danmakuActionFirst)
            {
                ShootingInfo.middleBossFlag = true;
                // The two options become children[0] (argument -150) and children[1] (argument
                // 150). The firing code reads their positions by these indices.
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    -150,
                    -30,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    150,
                    -30,
                    5,
                    info));
                // iVal[4] is the tick counter and iVal[5] the phase. The counter is incremented
                // once, at the end of each call.
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.danmakuActionFirst = false;
            }
            // Phase 0 runs for the calls that see ticks 0 to 30 (31 calls) and fires nothing.
            if (info.iVal[5] == 0)
            {
                if (info.iVal[4] == 30)
                {
                    // Setting -1 here, rather than 0, lets the increment at the end of this call
                    // make the next phase start at tick 0.
                    info.iVal[4] = -1;
                    info.iVal[5]++;
                }
            }
            else if (info.iVal[5] == 1 || info.iVal[5] == 3)
            {
                // Ticks 0, 6, ..., 36: seven volleys. Each option fires three bullets at 75, 90
                // and 105 degrees, speed 2, for six bullets a volley.
                if (info.iVal[4] >= 0 && info.iVal[4] <= 36 && info.iVal[4] % 6 == 0)
                {
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[0].pos.X, info.children[0].pos.Y,
                            BasicMover.create(75, 2),
                            "vBullet_ti");
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[0].pos.X, info.children[0].pos.Y,
                            BasicMover.create(90, 2),
                            "vBullet_ti");
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[0].pos.X, info.children[0].pos.Y,
                            BasicMover.create(105, 2),
                            "vBullet_ti");
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[1].pos.X, info.children[1].pos.Y,
                            BasicMover.create(75, 2),
                            "vBullet_ti");
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[1].pos.X, info.children[1].pos.Y,
                            BasicMover.create(90, 2),
                            "vBullet_ti");
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[1].pos.X, info.children[1].pos.Y,
                            BasicMover.create(105, 2),
                            "vBullet_ti");
                }
                // The only multiples of 13 between 56 and 121 are 65, 78, 91, 104 and 117, so five
                // ring volleys fire.
                if (info.iVal[4] >= 56 && info.iVal[4] <= 121 && info.iVal[4] % 13 == 0)
                {
                    SoundManager.playSE("bullet1_mini", true);
                    // The rotation offset grows with the tick. At 65 it is 65 / 13 * 5 = 25
                    // degrees, and at 117 it is 45 degrees.
                    float subDeg = info.iVal[4] / 13f * 5f;
                    for (int i = 0; i < 16; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.pos.X, info.pos.Y,
                                BasicMover.create(subDeg + 22.5f * i, 3),
                                "maruBullet");
                        // A second 16-bullet ring with the offset negated: one ring turns one way
                        // from volley to volley and the other turns the opposite way. Both spawn
                        // at the boss, not at the options.
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.pos.X, info.pos.Y,
                                BasicMover.create(-subDeg + 22.5f * i, 3),
                                "pinkBullet");
                    }
                }
                // Phase 1 or 3 ends at tick 160 and hands off the same way as phase 0.
                if (info.iVal[4] == 160)
                {
                    info.iVal[4] = -1;
                    info.iVal[5]++;
                }
            }
            else if (info.iVal[5] == 2 || info.iVal[5] == 4)
            {
                // Ticks 0, 90, 180, 270, 360 and 450: six volleys. Each is 16 bullets from each
                // option, spaced 22.5 degrees apart.
                if (info.iVal[4] >= 0 && info.iVal[4] <= 500 && info.iVal[4] % 90 == 0)
                {
                    SoundManager.playSE("bullet1_mini", true);
                    for (int j = 0; j < 2; j++)
                        for (int i = 0; i < 16; i++)
                        {
                            // Each bullet gets a three-stage mover chain, added in order: an
                            // outward move along its ring angle, StopMover(20), then a move toward
                            // the player at speed 5. The order of the add calls is the order the
                            // stages run in.
                            MoverInfo moverInfo = Mover.create();
                            moverInfo.handler.add(
                                    moverInfo,
                                    BasicMover.create(
                                            22.5f * i,
                                            1f,
                                            0.1f, 5, 2, 50));
                            moverInfo.handler.add(
                                    moverInfo,
                                    StopMover.create(20));
                            // This overload takes the player object rather than an angle, so the
                            // final heading is worked out from the player, not fixed here.
                            moverInfo.handler.add(
                                    moverInfo,
                                    BasicMover.create(
                                            GameObjectManager.player,
                                            5, 0, 0
                                            ));
                            BasicBullet.create(
                                    GameObjectManager.createEnemyBInfo(),
                                    info.children[j].pos.X, info.children[j].pos.Y,
                                    moverInfo,
                                    "vBullet_ti");

                        }
                }
                // Two windows, ticks 200 to 240 and 400 to 440. Every fourth tick inside them (11
                // ticks per window) fires a scatter of 10 bullets from the boss.
                if ((info.iVal[4] >= 200 && info.iVal[4] <= 240) ||
                    (info.iVal[4] >= 400 && info.iVal[4] <= 440))
                {
                    if (info.iVal[4] % 4 == 0)
                    {
                        SoundManager.playSE("bullet2", true);
                        float subDeg = 30;
                        // The base angle is the boss-to-player angle minus half the 30-degree
                        // spread. Util.randFloat(30) is then added per bullet, along with a random
                        // term in the third mover argument.
                        float baseDeg = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - subDeg / 2;
                        for (int i = 0; i < 10; i++)
                        {
                            BasicBullet.create(
                                    GameObjectManager.createEnemyBInfo(),
                                    info.pos.X, info.pos.Y,
                                    BasicMover.create(baseDeg + Util.randFloat(subDeg), 1,
                                        0.01f + Util.randFloat(0.5f),
                                        7
                                        ),
                                    "maruBullet");
                        }
                    }
                }
                // Phases 2 and 4 last 530 ticks. Each handoff sets the counter to -1, so the
                // increment below starts the next phase at tick 0.
                if (info.iVal[4] == 530)
                {
                    info.iVal[4] = -1;
                    info.iVal[5]++;
                }
            }
            // This one increment serves every phase, including the -1 handoffs.
            info.iVal[4]++;
            return false;
        }

        /// <summary>
        /// Same teardown as the stage 1 Final: clears the flag, removes both options, and scores
        /// only if hp is at or below zero.
        /// </summary>
        private static bool stage2MiddleBossFinal(GameObjectInfo info)
        {
            ShootingInfo.middleBossFlag = false;
            foreach (GameObjectInfo child in info.children)
            {
                GameObjectManager.death(child);
            }
            if (info.hp <= 0)
            {
                ParticleEffect.setParticle(
                    GameImageSourceMap.master.get("masterParticleBlood").image,
                    255,
                    200,
                    200,
                    GameManager.x + info.pos.X,
                    GameManager.y + info.pos.Y,
                    270,
                    360,
                    100,
                    20,
                    1,
                    0.1f,
                    10,
                    3,
                    30,
                    1,
                    1);
                SoundManager.playSE("zako_death", true);
                deathScore(info);
                if (info.scriptEnemyFlag) ShootingInfo.enemyBusterCount++;
            }
            return true;
        }

        /// <summary>
        /// Stage 3 middle boss, with the same phase machine in iVal[5] and tick counter in iVal[4].
        /// It uses four options and two swept angle offsets kept in fVal[0] and fVal[1]. Phases 1
        /// and 2 share one attack and phases 3 and 4 share another. From phase 5 on, nothing fires.
        /// </summary>
        private static bool stage3MiddleBoss(GameObjectInfo info)
        {
            if (info.danmakuActionFirst)
            {
                ShootingInfo.middleBossFlag = true;
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    -150,
                    -30,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    150,
                    -30,
                    5,
                    info));
                // The two options added here become children[2] (argument -60) and children[3]
                // (argument 60). They sit behind children[0] and children[1], and the schedule
                // below refers to all four by index.
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    -60,
                    20,
                    3,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    60,
                    20,
                    3,
                    info));
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.danmakuActionFirst = false;
            }
            // Phase 0 waits through ticks 0 to 30.
            if (info.iVal[5] == 0)
            {
                if (info.iVal[4] == 30)
                {
                    // Resets to 0 rather than -1, so after the end-of-call increment every later
                    // phase starts at tick 1. Tick 0 is never seen in phases 1 to 4.
                    info.iVal[4] = 0;
                    info.iVal[5]++;
                }
            }
            else if (info.iVal[5] == 1 || info.iVal[5] == 2)
            {
                // Aimed single shots pass around the options every 5 ticks: children[2] at 5 to
                // 30, children[3] at 30 to 55, children[0] at 55 to 80, children[1] at 80 to 105.
                // Ticks 30, 55 and 80 fire from two options at once.
                if (info.iVal[4] == 5 ||
                    info.iVal[4] == 10 ||
                    info.iVal[4] == 15 ||
                    info.iVal[4] == 20 ||
                    info.iVal[4] == 25 ||
                    info.iVal[4] == 30)
                {
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[2].pos.X, info.children[2].pos.Y,
                            BasicMover.create(
                                Util.toDegrees(
                                    info.children[2].pos.X, info.children[2].pos.Y,
                                    GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y),
                                5),
                            "vBullet_mizu");
                }
                // Tick 30 also fires in the block above, so children[2] and children[3] shoot on
                // the same tick.
                if (info.iVal[4] == 30 ||
                    info.iVal[4] == 35 ||
                    info.iVal[4] == 40 ||
                    info.iVal[4] == 45 ||
                    info.iVal[4] == 50 ||
                    info.iVal[4] == 55)
                {
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[3].pos.X, info.children[3].pos.Y,
                            BasicMover.create(
                                Util.toDegrees(
                                    info.children[3].pos.X, info.children[3].pos.Y,
                                    GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y),
                                5),
                            "vBullet_mizu");
                }
                // Starts at 55, the last tick of the children[3] run.
                if (info.iVal[4] == 55 ||
                    info.iVal[4] == 60 ||
                    info.iVal[4] == 65 ||
                    info.iVal[4] == 70 ||
                    info.iVal[4] == 75 ||
                    info.iVal[4] == 80)
                {
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[0].pos.X, info.children[0].pos.Y,
                            BasicMover.create(
                                Util.toDegrees(
                                    info.children[0].pos.X, info.children[0].pos.Y,
                                    GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y),
                                5),
                                "vBullet_mizu");
                }
                // Tick 105 is shared with the fan block below.
                if (info.iVal[4] == 80 ||
                    info.iVal[4] == 85 ||
                    info.iVal[4] == 90 ||
                    info.iVal[4] == 95 ||
                    info.iVal[4] == 100 ||
                    info.iVal[4] == 105)
                {
                    SoundManager.playSE("bullet2", true);
                    BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.children[1].pos.X, info.children[1].pos.Y,
                            BasicMover.create(
                                Util.toDegrees(
                                    info.children[1].pos.X, info.children[1].pos.Y,
                                    GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y),
                                5),
                            "vBullet_mizu");
                }
                // Six fan volleys, ticks 105 to 130.
                if (info.iVal[4] == 105 ||
                    info.iVal[4] == 110 ||
                    info.iVal[4] == 115 ||
                    info.iVal[4] == 120 ||
                    info.iVal[4] == 125 ||
                    info.iVal[4] == 130)
                {
                    SoundManager.playSE("bullet2", true);
                    // Eleven angles from -10 to -10 + 20 * 10 = 190 degrees, fired from both
                    // children[0] and children[1].
                    for (int i = 0; i < 11; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[0].pos.X, info.children[0].pos.Y,
                                BasicMover.create(
                                    -10 + 20 * i,
                                    2),
                                "maruBullet");
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[1].pos.X, info.children[1].pos.Y,
                                BasicMover.create(
                                    -10 + 20 * i,
                                    2),
                                "maruBullet");
                    }
                }
                // At ticks 120 and 140, children[2] and children[3] each fire a tight 11-bullet
                // cluster.
                if (info.iVal[4] == 120 ||
                    info.iVal[4] == 140)
                {
                    SoundManager.playSE("bullet2", true);
                    // Angles 83 + 1.4 * i cover 83 to 97 degrees, a 14-degree band centred on 90.
                    for (int i = 0; i < 11; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[2].pos.X, info.children[2].pos.Y,
                                BasicMover.create(
                                    83 + 1.4f * i,
                                    3),
                                "mBullet_mizu");
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[3].pos.X, info.children[3].pos.Y,
                                BasicMover.create(
                                    83 + 1.4f * i,
                                    3),
                                "mBullet_mizu");
                    }
                }
                // Ends phase 1 or 2 at tick 200. The sweep offsets are seeded here because the
                // next phase may be 3, which reads them from its first firing tick.
                if (info.iVal[4] == 200)
                {
                    info.iVal[4] = 0;
                    // fVal[0] starts at 15 and fVal[1] at 0. These are the starting points of the
                    // triangle sweeps traced below.
                    info.fVal[0] = 15;
                    info.fVal[1] = 0;
                    info.iVal[5]++;
                }
            }
            else if (info.iVal[5] == 3 || info.iVal[5] == 4)
            {
                // children[1] fires 12 needles every even tick from 10 to 250, at 10 + fVal[0] +
                // 12 * i, which spans 132 degrees. The sound plays only once, at tick 10.
                if (info.iVal[4] >= 10 && info.iVal[4] <= 250 && info.iVal[4] % 2 == 0)
                {
                    if (info.iVal[4] == 10)
                    {
                        SoundManager.playSE("bullet1", true);
                    }
                    for (int i = 0; i < 12; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[1].pos.X, info.children[1].pos.Y,
                                BasicMover.create(
                                    10 + info.fVal[0] + 12 * i,
                                    3),
                                "nidle");
                    }
                    // fVal[0] sweep: 25 steps of -0.5 (ticks 10 to 58) take it from 15 to 2.5. The
                    // next 30 steps of +0.5 (60 to 118) raise it to 17.5, then it falls back to
                    // 2.5 (120 to 178) and rises again to 17.5 (180 to 238). At ticks 240 to 250
                    // it no longer changes.
                    if (info.iVal[4] < 60)
                    {
                        info.fVal[0] -= 0.5f;
                    }
                    else if (info.iVal[4] < 120)
                    {
                        info.fVal[0] += 0.5f;
                    }
                    else if (info.iVal[4] < 180)
                    {
                        info.fVal[0] -= 0.5f;
                    }
                    else if (info.iVal[4] < 240)
                    {
                        info.fVal[0] += 0.5f;
                    }
                }
                // children[0] takes over on even ticks 240 to 480. Ticks 240 to 250 overlap the
                // window above, so both options fire there.
                if (info.iVal[4] >= 240 && info.iVal[4] <= 480 && info.iVal[4] % 2 == 0)
                {
                    if (info.iVal[4] == 240)
                    {
                        SoundManager.playSE("bullet1", true);
                    }
                    for (int i = 0; i < 12; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[0].pos.X, info.children[0].pos.Y,
                                BasicMover.create(
                                    10 + info.fVal[1] + 12 * i,
                                    3),
                                "nidle");
                    }
                    // fVal[1] sweep: from 0 it rises to 12.5 over 25 steps (240 to 288), falls to
                    // -2.5 (290 to 348), rises to 12.5 (350 to 408) and falls to -2.5 (410 to
                    // 468). It holds there at 470 to 480.
                    if (info.iVal[4] < 290)
                    {
                        info.fVal[1] += 0.5f;
                    }
                    else if (info.iVal[4] < 350)
                    {
                        info.fVal[1] -= 0.5f;
                    }
                    else if (info.iVal[4] < 410)
                    {
                        info.fVal[1] += 0.5f;
                    }
                    else if (info.iVal[4] < 470)
                    {
                        info.fVal[1] -= 0.5f;
                    }
                }
                // Six ticks, 520 to 545 every 5: a 24-bullet ring from each of the four options.
                if (info.iVal[4] == 520 ||
                    info.iVal[4] == 525 ||
                    info.iVal[4] == 530 ||
                    info.iVal[4] == 535 ||
                    info.iVal[4] == 540 ||
                    info.iVal[4] == 545)
                {
                    SoundManager.playSE("bullet2", true);
                    // With a 15.65-degree step, the 24 angles run from 0 to 15.65 * 23 = 359.95
                    // degrees.
                    for (int i = 0; i < 24; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[0].pos.X, info.children[0].pos.Y,
                                BasicMover.create(
                                    15.65f * i,
                                    4),
                                "maruBullet");
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[1].pos.X, info.children[1].pos.Y,
                                BasicMover.create(
                                    15.65f * i,
                                    4),
                                "maruBullet");
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[2].pos.X, info.children[2].pos.Y,
                                BasicMover.create(
                                    15.65f * i,
                                    4),
                                "maruBullet");
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[3].pos.X, info.children[3].pos.Y,
                                BasicMover.create(
                                    15.65f * i,
                                    4),
                                "maruBullet");
                    }
                }
                // At ticks 525 and 550, the boss itself fires a 3-way spread of larger bullets.
                // Tick 525 coincides with a ring volley.
                if (info.iVal[4] == 525 ||
                    info.iVal[4] == 550)
                {
                    SoundManager.playSE("bullet2", true);
                    // The aim angle minus 15, so the three shots head at aim - 15, aim and aim +
                    // 15 degrees.
                    float subDeg = Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) - 15;
                    for (int i = 0; i < 3; i++)
                    {
                        BasicBullet.create(
                            GameObjectManager.createEnemyBInfo(),
                            info.pos.X, info.pos.Y,
                            BasicMover.create(
                                subDeg + 15 * i,
                                2),
                            "mBullet_mizu");
                    }
                }
                // Ends phase 3 or 4 at tick 600, again reseeding the sweep offsets so phase 4
                // repeats phase 3 exactly.
                if (info.iVal[4] == 600)
                {
                    info.iVal[4] = 0;
                    info.fVal[0] = 15;
                    info.fVal[1] = 0;
                    info.iVal[5]++;
                }
            }
            // One increment serves all phases. Phase 0's reset to 0 means this makes the next
            // phase's first tick 1.
            info.iVal[4]++;
            return false;
        }

        /// <summary>
        /// Same teardown as the other stage Finals: clears the middle-boss flag, removes all four
        /// options, and adds effect, sound and score only when hp is zero or below.
        /// </summary>
        private static bool stage3MiddleBossFinal(GameObjectInfo info)
        {
            ShootingInfo.middleBossFlag = false;
            foreach (GameObjectInfo child in info.children)
            {
                GameObjectManager.death(child);
            }
            if (info.hp <= 0)
            {
                ParticleEffect.setParticle(
                    GameImageSourceMap.master.get("masterParticleBlood").image,
                    255,
                    200,
                    200,
                    GameManager.x + info.pos.X,
                    GameManager.y + info.pos.Y,
                    270,
                    360,
                    100,
                    20,
                    1,
                    0.1f,
                    10,
                    3,
                    30,
                    1,
                    1);
                SoundManager.playSE("zako_death", true);
                deathScore(info);
                if (info.scriptEnemyFlag) ShootingInfo.enemyBusterCount++;
            }
            return true;
        }

        /// <summary>
        /// Attack for a regular enemy with four options. It does not touch
        /// ShootingInfo.middleBossFlag. After a start-up delay, two independent looping counters
        /// drive straight shots from children[0] and children[1] (iVal[5]) and aimed 3-way shots
        /// from children[2] and children[3] (iVal[6]).
        /// </summary>
        private static bool straightAnd3Way(GameObjectInfo info)
        {
            if (info.danmakuActionFirst)
            {
                // Children[0] and children[1] (arguments -80 and 80) fire the straight shots.
                // Children[2] and children[3], added next, fire the 3-way shots.
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    -80,
                    20,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    80,
                    20,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    -40,
                    -40,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_ti",
                    info.pos.X, info.pos.Y,
                    40,
                    -40,
                    5,
                    info));
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.danmakuActionFirst = false;
            }
            // Start-up delay. iVal[4] counts 0 to 50 across 51 calls that return early. On the
            // next call it is 51, which is above 50, so it becomes -1. From then on it stays -1,
            // both branches are skipped, and the firing code runs on every call.
            if (info.iVal[4] > 50)
            {
                info.iVal[4] = -1;
            }
            else if (info.iVal[4] >= 0)
            {
                info.iVal[4]++;
                return false;
            }
            // Post-increment: the old value is compared, then the else-if checks the new one. The
            // old value 61 (new 62) resets to 0, so one cycle is 62 calls, with shots when the new
            // value is 10, 20, 30 or 40.
            if (info.iVal[5]++ > 60)
            {
                info.iVal[5] = 0;
            }
            else if (info.iVal[5] == 10 ||
                     info.iVal[5] == 20 ||
                     info.iVal[5] == 30 ||
                     info.iVal[5] == 40)
            {
                // Both straight shooters fire at a fixed 90 degrees with speed 4 and zero for the
                // last two mover arguments.
                SoundManager.playSE("bullet1_mini", true);
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[0].pos.X, info.children[0].pos.Y,
                        BasicMover.create(90, 4, 0f, 0f),
                        "vBullet_ti");
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[1].pos.X, info.children[1].pos.Y,
                        BasicMover.create(90, 4, 0f, 0f),
                        "vBullet_ti");
            }
            // Same post-increment pattern, with a longer cycle. The reset happens when the old
            // value is 221, giving 222 calls per cycle, and aimed volleys fire at new values 120
            // to 220, every 20 ticks (six volleys).
            if (info.iVal[6]++ > 220)
            {
                info.iVal[6] = 0;
            }
            else if (info.iVal[6] == 120 ||
                     info.iVal[6] == 140 ||
                     info.iVal[6] == 160 ||
                     info.iVal[6] == 180 ||
                     info.iVal[6] == 200 ||
                     info.iVal[6] == 220)
            {
                SoundManager.playSE("bullet2", true);

                // Each option aims from its own position, so the two 3-way spreads converge on the
                // player from different points. Each spread is at deg - 30, deg and deg + 30.
                float deg = Util.toDegrees(info.children[2].pos.X, info.children[2].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[2].pos.X, info.children[2].pos.Y,
                        BasicMover.create(deg, 3, 0f, 0f),
                        "maruBullet");
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[2].pos.X, info.children[2].pos.Y,
                        BasicMover.create(deg + 30, 3, 0f, 0f),
                        "maruBullet");
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[2].pos.X, info.children[2].pos.Y,
                        BasicMover.create(deg - 30, 3, 0f, 0f),
                        "maruBullet");

                // The angle is recomputed for children[3], whose position differs from
                // children[2]'s.
                deg = Util.toDegrees(info.children[3].pos.X, info.children[3].pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y);
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[3].pos.X, info.children[3].pos.Y,
                        BasicMover.create(deg, 3, 0f, 0f),
                        "maruBullet");
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[3].pos.X, info.children[3].pos.Y,
                        BasicMover.create(deg + 30, 3, 0f, 0f),
                        "maruBullet");
                BasicBullet.create(
                        GameObjectManager.createEnemyBInfo(),
                        info.children[3].pos.X, info.children[3].pos.Y,
                        BasicMover.create(deg - 30, 3, 0f, 0f),
                        "maruBullet");
            }
            // Returns false on every call, like the other per-tick methods.
            return false;
        }

        /// <summary>
        /// Teardown for straightAnd3Way: removes all four options and, only when hp is at or below
        /// zero, adds the death effect, sound and score. It leaves middleBossFlag untouched.
        /// </summary>
        private static bool straightAnd3WayFinal(GameObjectInfo info)
        {
            foreach (GameObjectInfo child in info.children)
            {
                GameObjectManager.death(child);
            }
            if (info.hp <= 0)
            {
                ParticleEffect.setParticle(
                    GameImageSourceMap.master.get("masterParticleBlood").image,
                    255,
                    200,
                    200,
                    GameManager.x + info.pos.X,
                    GameManager.y + info.pos.Y,
                    270,
                    360,
                    100,
                    20,
                    1,
                    0.1f,
                    10,
                    3,
                    30,
                    1,
                    1);
                SoundManager.playSE("zako_death", true);
                deathScore(info);
                if (info.scriptEnemyFlag) ShootingInfo.enemyBusterCount++;
            }
            return true;
        }
        /// <summary>
        /// Spiral attack for a regular enemy with two options. iVal[4] is the same 51-call start-up
        /// delay used in straightAnd3Way, iVal[7] counts sub-phases, iVal[5] is the tick within a
        /// sub-phase, and iVal[6] is a spiral angle that keeps accumulating.
        /// </summary>
        private static bool uzumaki(GameObjectInfo info)
        {
            if (info.danmakuActionFirst)
            {
                // children[0] (argument -30) and children[1] (argument 30). The spiral code reads
                // their positions by these indices.
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    -30,
                    -10,
                    5,
                    info));
                info.children.Add(create(
                    "option",
                    "pBullet_mizu",
                    info.pos.X, info.pos.Y,
                    30,
                    -10,
                    5,
                    info));
                info.iVal[4] = 0;
                info.iVal[5] = 0;
                info.iVal[6] = 0;
                info.iVal[7] = 0;
                info.danmakuActionFirst = false;
            }
            // Same delay as straightAnd3Way: 51 early returns, then iVal[4] is pinned at -1 and
            // the spiral logic runs on every later call.
            if (info.iVal[4] > 50)
            {
                info.iVal[4] = -1;
            }
            else if (info.iVal[4] >= 0)
            {
                info.iVal[4]++;
                return false;
            }
            // Sub-phases 0 to 3 and 5 to 8 fire. Sub-phase 4 and every sub-phase from 9 on take
            // the waiting branch. The waiting branch keeps advancing iVal[7] after 9, so the
            // spiral stops for good after eight firing sub-phases.
            if (info.iVal[7] == 0 ||
                info.iVal[7] == 1 ||
                info.iVal[7] == 2 ||
                info.iVal[7] == 3 ||
                info.iVal[7] == 5 ||
                info.iVal[7] == 6 ||
                info.iVal[7] == 7 ||
                info.iVal[7] == 8)
            {
                // Even ticks 10 to 26: nine volleys per firing sub-phase, eight bullets per
                // option, spaced 45 degrees apart.
                if (info.iVal[5] >= 10 && info.iVal[5] <= 26 && info.iVal[5] % 2 == 0)
                {
                    SoundManager.playSE("bullet1_mini", true);
                    for (int i = 0; i < 8; i++)
                    {
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[0].pos.X, info.children[0].pos.Y,
                                BasicMover.create(
                                    info.iVal[6] + 45 * i,
                                    2),
                                "vBullet_mizu");
                        // The second option uses the negated angle, so its spiral turns the
                        // opposite way to children[0]'s.
                        BasicBullet.create(
                                GameObjectManager.createEnemyBInfo(),
                                info.children[1].pos.X, info.children[1].pos.Y,
                                BasicMover.create(
                                    -info.iVal[6] + 45 * i,
                                    2),
                                "vBullet_mizu");
                    }
                    // Advances the spiral by one degree per volley. iVal[6] is never reset, so
                    // across the eight firing sub-phases it grows from 0 to 72 and each sub-phase
                    // continues where the last left off.
                    info.iVal[6]++;
                }

                // The sub-phase ends at tick 60. The increment just below means the next sub-phase
                // starts at tick 1. Only the very first sub-phase starts at 0, so it lasts 61
                // calls and later ones last 60.
                if (info.iVal[5] == 60)
                {
                    info.iVal[5] = 0;
                    info.iVal[7]++;
                }
                // Also leaves iVal[5] at 1 on entry to a waiting sub-phase.
                info.iVal[5]++;
            }
            else
            {
                // Post-increment wait: with iVal[5] entering at 1, old values 1 to 150 take 150
                // calls. The call that sees 150 resets to 0 and moves to the next sub-phase.
                if (info.iVal[5]++ == 150)
                {
                    info.iVal[5] = 0;
                    info.iVal[7]++;
                }
            }
            return false;
        }

        /// <summary>
        /// Teardown for the spiral enemy: removes both options and adds the death effect, sound,
        /// score and optional buster count only when hp is zero or below. It does not touch
        /// middleBossFlag.
        /// </summary>
        private static bool uzumakiFinal(GameObjectInfo info)
        {
            foreach (GameObjectInfo child in info.children)
            {
                GameObjectManager.death(child);
            }
            if (info.hp <= 0)
            {
                ParticleEffect.setParticle(
                    GameImageSourceMap.master.get("masterParticleBlood").image,
                    255,
                    200,
                    200,
                    GameManager.x + info.pos.X,
                    GameManager.y + info.pos.Y,
                    270,
                    360,
                    100,
                    20,
                    1,
                    0.1f,
                    10,
                    3,
                    30,
                    1,
                    1);
                SoundManager.playSE("zako_death", true);
                deathScore(info);
                if (info.scriptEnemyFlag) ShootingInfo.enemyBusterCount++;
            }
            return true;
        }
	}
}
