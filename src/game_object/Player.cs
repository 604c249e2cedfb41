/*
 * Controls the player object in a shooting game. create fills a GameObjectInfo taken from
 * GameObjectManager, and the shared handler's move, paint and death are then called with that
 * info. Per-player state lives in info.iVal slots: a fire timer, walk animation frame and timer, a
 * side-shot timer and an entry countdown. State that outlasts one player, such as bomb stock,
 * magic gauge, shot level, boss status and the bomb and magic timers, is read and written through
 * static ShootingInfo fields. move and paint test the same protection conditions, and death adds
 * boss-defeat and clear checks, so the translucent look, attack value and refusal of damage stay
 * in step.
 */
using System;
using Microsoft.Xna.Framework;
using drarira.bounding;
using drarira.effect;
using drarira.game_object.image;
using drarira.game_object.mover.d2;
using drarira.input;
using drarira.manager;
using drarira.shooting_info;
using drarira.sound;
using drarira.util;

namespace drarira.game_object
{
    /**
     * プレイヤーです．
     */
    public class Player : GameObject
    {
        /// <summary>
        /// One instance serves as the handler for every player info that create builds. Player
        /// declares no instance fields, so all changing state has to go into the info or into
        /// ShootingInfo.
        /// </summary>
        private static Player handler = new Player();
        /// <summary>
        /// elementPow thresholds for level-ups, read in move as levelupElement[level - 1]. Level 1
        /// needs 10000 to reach 2, level 2 needs 90000, level 3 needs 400000 and level 4 needs
        /// 1000000 to reach 5. The level &lt; 5 guard in move keeps the index inside these four
        /// entries.
        /// </summary>
        private static long[] levelupElement = new long[] { 10000, 90000, 400000, 1000000 };

        /// <summary>
        /// startFlag only chooses which sound plays during the entry flight: true plays the start
        /// sound and false the restart sound. The info begins with its entry countdown at 180, so
        /// for the first 50 frames the player only flies in. For the next 130 frames it takes input
        /// but cannot be hit.
        /// </summary>
        public static GameObjectInfo create(bool startFlag)
        {
            GameObjectInfo info = GameObjectManager.createPlayerInfo(); //作成する情報の取得
            info.handler = handler; //アクションをするHndlerを設定

            // hp of 1 matches death(), which sets hp back to 1 whenever it refuses a hit.
            info.hp = 1;
            info.attack = 0;
            // Every slot is set explicitly because the info comes from the manager. A fire timer
            // of 0 lets the first press fire at once, because move pre-decrements it to -1, which
            // passes the <= 0 test.
            info.iVal[0] = 0; //弾発射カウンタ
            info.iVal[1] = 0; //点滅カウンタ
            info.iVal[2] = 0; //歩行アニメーションカウンタ
            info.iVal[3] = 0; //歩行アニメーションタイマ
            info.iVal[4] = 0; //レーザー発射カウンタ

            // Spawns at the horizontal centre, low on the screen. The entry flight then lifts the
            // player 3 pixels per frame for 50 frames, which is 150 pixels, ending at Y = 400.
            info.pos.X = GameManager.width / 2;
            info.pos.Y = 550;

            // The hit circle has radius 2 while kasuriBounding below has radius 25, so an object
            // can overlap the outer circle without reaching the inner one.
            info.bounding.div = Bounding.CIRCLE; //バウンディングボックスの分割数
            info.bounding.r = 2.0f; //バウンディングボックスの幅
            // Starting value only. Once the flight ends, move sets s again on every frame that
            // input is accepted, from the player type and the b2 button.
            info.s = 5f; //通常移動速度

            info.kasuriBounding.div = Bounding.CIRCLE; //掠りバウンディングボックスの分割数
            info.kasuriBounding.r = 25f; //掠りバウンディングボックスの幅
            
            info.image = GameImage.create("hikaru");

            // Entry countdown shared by move, paint and death. Values above 130 are the 50-frame
            // flight, 130 down to 1 are protected frames with control, and 0 is normal play.
            info.iVal[5] = 180; //入場カウンタ
            info.iVal[6] = startFlag ? 1 : 0; //入場タイプ
            // Raises the bomb stock to 3 on each spawn but never lowers it. For example, 1 becomes
            // 3 and 5 stays 5.
            ShootingInfo.bomb = ShootingInfo.bomb > 3 ? ShootingInfo.bomb : 3;

            return info;
        }
        
        /// <summary>
        /// Runs once per frame. While the entry countdown is above 130, only the flight runs. After
        /// that, input is handled unless the boss-talk test blocks it. That test blocks input only
        /// when bossTalkingFlag and bossTalk are both true and bossTalkEndCount is -1. Magic and
        /// bomb timers, the attack value and level-ups are then updated whether or not input was
        /// accepted.
        /// </summary>
        protected override void move(GameObjectInfo info)
        {
            if (info.iVal[5] > 130)
            {
                //敵の生成準備中
                info.pos.Y -= 3; //上に上昇
                // Starting from 180, this branch sees the values 180 down to 131, which is 50
                // frames.
                info.iVal[5]--;

                // Plays the sound once, on the 30th flight frame, when the counter steps from 151
                // to 150.
                if (info.iVal[5] == 150)
                {
                    //入場音
                    if (info.iVal[6] == 1) SoundManager.playSE("player_start", true);
                    else SoundManager.playSE("player_restart", true);
                }
            }
            else
            {
                if (info.iVal[5] > 0)
                {
                    // Counts the 130 protected frames down to 0 and then stops. Every other check
                    // only tests > 0, so protection ends exactly when this reaches 0.
                    info.iVal[5]--;
                }

                //入力処理
                InputInfo inputInfo = InputManager.inputInfo;
                //##ボス登場でプレイヤが喋っている場合は入力無効
                if (!ShootingInfo.bossTalkingFlag || !ShootingInfo.bossTalk || ShootingInfo.bossTalkEndCount != -1)
                {
                    //オプション位置・速度調整
                    if (inputInfo.b2Press)
                    {
                        //キャラクやゲームによって速度を調整
                        if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                            info.s = 1f;
                        else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                            info.s = 1f;
                    }
                    else
                    {
                        // With b2 released, TYPE_A moves 8 pixels per frame and TYPE_B moves 5.
                        // Holding b2 drops both to 1. Any other player type keeps whatever s
                        // already held.
                        if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                            info.s = 8.0f;
                        else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                            info.s = 5f;
                    }

                    //移動系処理
                    if (inputInfo.uPress)
                    {
                        // Y grows downward here, so moving up subtracts. Each direction is applied
                        // on its own, so a diagonal adds s on both axes (about 1.41 × s overall),
                        // and pressing opposite keys cancels out.
                        info.pos.Y -= info.s;
                    }
                    if (inputInfo.dPress)
                    {
                        info.pos.Y += info.s;
                    }
                    if (inputInfo.lPress)
                    {
                        info.pos.X -= info.s;
                    }
                    if (inputInfo.rPress)
                    {
                        info.pos.X += info.s;
                    }

                    //移動制限処理
                    int up = 0;
                    // Margins let the sprite overlap a screen edge by this many pixels. Only the
                    // bottom margin is non-zero, so the sprite can sink 5 pixels below the screen.
                    int down = 5;
                    int left = 0;
                    int right = 0;
                    // Keeps the sprite's left edge at x >= 0 by holding the centre at least half
                    // the image width from the edge. The right, top and bottom clamps below follow
                    // the same pattern.
                    if (info.pos.X - info.image.width / 2 + left < 0) info.pos.X = (info.image.width / 2) - left;
                    if (info.pos.X + info.image.width / 2 - right > GameManager.width) info.pos.X = (GameManager.width - info.image.width / 2) + right;
                    if (info.pos.Y - info.image.height / 2 + up < 0) info.pos.Y = (info.image.height / 2) - up;
                    // Example, assuming a 600-pixel screen height and a 48-pixel sprite: the
                    // centre is held at most at 600 - 24 + 5 = 581.
                    if (info.pos.Y + info.image.height / 2 - down > GameManager.height) info.pos.Y = (GameManager.height - info.image.height / 2) + down;
                    
                    // b2 is tested before b1, so holding both buttons fires the b2 pattern, which
                    // also means the slow speed set above. The fire timer only counts down while a
                    // fire button is held. After release it stays where it stopped, so the next
                    // press may wait up to two frames.
                    if (inputInfo.b2Press)
                    {
                        //弾処理
                        if (--info.iVal[0] <= 0)
                        {
                            // Each volley plays the shot sound once, however many bullets it
                            // creates.
                            SoundManager.playSE("player_bullet", true);
                            // TYPE_A with b2 fires only straight bullets, grouped close to the
                            // centre. Heading 270 points up the screen.
                            if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                            {
                                // Level 1 fires two parallel bullets, 5 pixels either side of the
                                // centre.
                                if (ShootingInfo.level == 1)
                                {
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X - 5, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X + 5, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 2)
                                {
                                    // Level 2 adds a centre bullet 15 pixels above the player and
                                    // widens the pair to ±7.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X - 7, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X + 7, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 3)
                                {
                                    // Level 3 swaps the centre bullet for playerBullet3 at speed
                                    // 20, passing 1 and 999999 where the ordinary bullets pass 3
                                    // and 1.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X - 7, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X + 7, info.pos.Y - 10,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 4)
                                {
                                    // Level 4 keeps the playerBullet3 centre, lowers the inner
                                    // pair to Y - 5, and adds an outer pair at ±14, 5 pixels below
                                    // the player's centre.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X - 7, info.pos.Y - 5,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X + 7, info.pos.Y - 5,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X - 14, info.pos.Y + 5,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X + 14, info.pos.Y + 5,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 5)
                                {
                                    // Level 5 fires a single bullet here: the centre playerBullet3
                                    // with 3 as its first number instead of 1.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 3, 999999, "playerBullet3", 255, 255, 255);
                                }
                            }
                            else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                            {
                                // TYPE_B with b2 adds side bullets that fan out symmetrically
                                // around the centre shot and home when any enemy exists.
                                if (ShootingInfo.level == 1)
                                {
                                    // Level 1 fires one straight bullet, 15 pixels above centre.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    // SearchMover is used only when enemyList has at least one
                                    // entry, and it always targets enemyList[0]. The count check
                                    // also keeps that index valid.
                                    if (GameObjectManager.enemyList.Count > 0)
                                    {
                                      
                                        // Side bullets start at headings 250 and 290, 20 degrees
                                        // either side of the straight 270 shot. The remaining
                                        // SearchMover arguments are the same for every homing
                                        // bullet in this file except for the start angle.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 250, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 290, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        
                                    }
                                    else
                                    {
                                        // With no enemies, the same two bullets fly straight at
                                        // the same start angles and speed 15.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                }
                                else if (ShootingInfo.level == 2)
                                {
                                    // Level 2 has four side bullets: the inner pair at ±20 starts
                                    // at 260/280 and the outer pair at ±40 starts at 250/290.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    if (GameObjectManager.enemyList.Count > 0)
                                    {
                                        // Homing version of the four-bullet fan. Only the start
                                        // angle differs between the bullets.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 260, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 280, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 250, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 290, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                    else
                                    {
                                        // Straight fallback for the four-bullet fan, used when
                                        // enemyList is empty.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                }
                                else if (ShootingInfo.level == 3)
                                {
                                    // Level 3 uses the same four-bullet fan as level 2. Only the
                                    // centre bullet changes, to playerBullet3 at speed 20.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (GameObjectManager.enemyList.Count > 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 260, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 280, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 250, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 290, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                    else
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                }
                                else if (ShootingInfo.level == 4)
                                {
                                    // Level 4 widens the fan to six bullets: ±20 at 260/280, ±40
                                    // at 255/285, and ±60 at 250/290, each row placed lower than
                                    // the one before.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (GameObjectManager.enemyList.Count > 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 260, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 280, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 255, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 285, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 60, info.pos.Y + 15,
                                        SearchMover.create(GameObjectManager.enemyList[0], 250, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 60, info.pos.Y + 15,
                                        SearchMover.create(GameObjectManager.enemyList[0], 290, 60, 5, 30, 15, 0, 0), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                    else
                                    {
                                        // Straight six-bullet fallback, with headings matching the
                                        // homing version above.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        BasicMover.create(255, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        BasicMover.create(285, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 60, info.pos.Y + 15,
                                        BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 60, info.pos.Y + 15,
                                        BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                    }
                                }
                                else if (ShootingInfo.level == 5)
                                {
                                    // Level 5 uses the level 4 layout, but every side bullet
                                    // passes 2 as its first number instead of 1.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                    info.pos.X, info.pos.Y - 15,
                                    BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (GameObjectManager.enemyList.Count > 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 260, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 280, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 255, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        SearchMover.create(GameObjectManager.enemyList[0], 285, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 60, info.pos.Y + 15,
                                        SearchMover.create(GameObjectManager.enemyList[0], 250, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 60, info.pos.Y + 15,
                                        SearchMover.create(GameObjectManager.enemyList[0], 290, 60, 5, 30, 15, 0, 0), 2, 1, "playerBullet2", 255, 255, 255);
                                    }
                                    else
                                    {
                                        // Straight fallback for level 5, also passing 2 for every
                                        // side bullet.
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 20, info.pos.Y - 5,
                                        BasicMover.create(260, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 20, info.pos.Y - 5,
                                        BasicMover.create(280, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 40, info.pos.Y + 5,
                                        BasicMover.create(255, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 40, info.pos.Y + 5,
                                        BasicMover.create(285, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X - 60, info.pos.Y + 15,
                                        BasicMover.create(250, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(),
                                        info.pos.X + 60, info.pos.Y + 15,
                                        BasicMover.create(290, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                    }
                                }
                            }
                            // Reloads the fire timer after each volley. The pre-decrement then
                            // reaches 0 on the third frame after this one, so a held button fires
                            // every third frame: 3 → 2 → 1 → 0 fires.
                            info.iVal[0] = 3; //自機ショット3連射間隔
                        }
                    }
                    else if (inputInfo.b1Press)
                    {
                        //弾処理
                        if (--info.iVal[0] <= 0)
                        {
                            // b1 uses the same timer and sound as b2, so switching buttons
                            // mid-hold keeps the current countdown.
                            SoundManager.playSE("player_bullet", true);
                            // TYPE_A with b1 fires straight bullets spread much wider than with
                            // b2.
                            if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                            {
                                if (ShootingInfo.level == 1)
                                {
                                    // Level 1 fires a pair at ±20, compared with ±5 when b2 is
                                    // held.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 2)
                                {
                                    // Level 2 fires a centre bullet plus a pair at ±40.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 3)
                                {
                                    // Level 3 turns the centre bullet into playerBullet3.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 4)
                                {
                                    // Level 4 adds an outer pair at ±80, 5 pixels below the
                                    // player's centre.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y - 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 80, info.pos.Y + 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 80, info.pos.Y + 5, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                }
                                else if (ShootingInfo.level == 5)
                                {
                                    // Level 5 fires all five positions as playerBullet3 at speed
                                    // 20.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y - 5, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y - 5, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 80, info.pos.Y + 5, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 80, info.pos.Y + 5, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                }
                            }
                            else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                            {
                                // TYPE_B with b1 never homes. The centre bullet fires with every
                                // volley, and the angled side bullets depend on iVal[4].
                                if (ShootingInfo.level == 1)
                                {
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    // iVal[4] starts at 0 and is reloaded with 1, so the
                                    // pre-decrement reaches 0 on every pass and the side bullets
                                    // come with every volley.
                                    if (--info.iVal[4] <= 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        info.iVal[4] = 1;
                                    }
                                }
                                else if (ShootingInfo.level == 2)
                                {
                                    // Level 2 fires four side bullets: 260/280 at ±20 and 250/290
                                    // at ±40.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 15), 3, 1, "playerBullet", 255, 255, 255);
                                    if (--info.iVal[4] <= 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y + 5, BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y + 5, BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        info.iVal[4] = 1;
                                    }
                                }
                                else if (ShootingInfo.level == 3)
                                {
                                    // Level 3 uses the level 2 side bullets with a playerBullet3
                                    // centre.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (--info.iVal[4] <= 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y + 5, BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y + 5, BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        info.iVal[4] = 1;
                                    }
                                }
                                else if (ShootingInfo.level == 4)
                                {
                                    // Level 4 fires six side bullets: 260/280, 255/285, and
                                    // 250/290 at ±60, 15 pixels below the player's centre.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (--info.iVal[4] <= 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(260, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(280, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y + 5, BasicMover.create(255, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y + 5, BasicMover.create(285, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 60, info.pos.Y + 15, BasicMover.create(250, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 60, info.pos.Y + 15, BasicMover.create(290, 15), 1, 1, "playerBullet2", 255, 255, 255);
                                        info.iVal[4] = 1;
                                    }
                                }
                                else if (ShootingInfo.level == 5)
                                {
                                    // Level 5 uses the level 4 layout with 2 as each side bullet's
                                    // first number.
                                    BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X, info.pos.Y - 15, BasicMover.create(270, 20), 1, 999999, "playerBullet3", 255, 255, 255);
                                    if (--info.iVal[4] <= 0)
                                    {
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 20, info.pos.Y - 5, BasicMover.create(260, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 20, info.pos.Y - 5, BasicMover.create(280, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 40, info.pos.Y + 5, BasicMover.create(255, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 40, info.pos.Y + 5, BasicMover.create(285, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X - 60, info.pos.Y + 15, BasicMover.create(250, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        BasicBullet.create(GameObjectManager.createPlayerBInfo(), info.pos.X + 60, info.pos.Y + 15, BasicMover.create(290, 15), 2, 1, "playerBullet2", 255, 255, 255);
                                        info.iVal[4] = 1;
                                    }
                                }
                            }
                            // Same three-frame reload as the b2 branch.
                            info.iVal[0] = 3; //自機ショット3連射間隔
                        }
                    }
                    // The bomb needs stock and requires any earlier bomb to have finished:
                    // bombingCount must be back at 0.
                    if (inputInfo.b4Type)
                    {
                        if (ShootingInfo.bomb > 0 && ShootingInfo.bombingCount == 0)
                        {
                            // Starts a 240-frame bomb. The countdown further down adds the white
                            // flash and random bursts.
                            ShootingInfo.bombingCount = 240;
                            ShootingInfo.bomb--;
                            // The two magic-circle effects use fixed screen coordinates, not the
                            // player's position.
                            BombEffect.create("hikaruMagicCircle", 390, 100, 0.4f, -3);
                            BombEffect.create("hikaruMagicCircle", 70, 480, 1.0f, 1);
                            BombEffect.create("hikaruStand", 0, 0, 0, 0);
                            SoundManager.playSE("player_bomb", false);
                            SoundManager.playSE("player_bomb_prev", false);
                        }
                    }
                    // b3 spends a full magic gauge. What it does depends on the player type.
                    if (inputInfo.b3Type)
                    {
                        if (ShootingInfo.playerType == ShootingInfo.TYPE_A)
                        {
                            // TYPE_A starts only with the gauge at exactly 100 and no stop
                            // running. A negative magicStopCount marks the idle state.
                            if (ShootingInfo.magicStopCount < 0 && ShootingInfo.magic == 100)
                            {
                                // A 300-frame stop. For its first 30 frames (counts 300 to 271),
                                // the > 300 - 30 tests in move, paint and death treat the player
                                // as protected.
                                ShootingInfo.magicStopCount = 300;
                                ShootingInfo.magic = 0;
                                SoundManager.playSE("magic_stop", false);
                            }
                        }
                        else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                        {
                            // TYPE_B has no timer. It only needs a full gauge and fires one effect
                            // from the player's current position.
                            if (ShootingInfo.magic == 100)
                            {
                                ShootingInfo.magic = 0;
                                MagicBEffect.create(info.pos.X, info.pos.Y);
                                SoundManager.playSE("magic_baria_shoot", true);
                            }
                        }

                    }

                    // The gauge refills only on frames where input is accepted, so it pauses while
                    // the boss-talk test blocks input.
                    if(ShootingInfo.playerType == ShootingInfo.TYPE_A)
                    {
                        // At 0.05 per frame, TYPE_A refills from 0 to 100 in about 2000 frames.
                        // TYPE_B's 0.01 takes about 10000. Clamping to exactly 100 is what lets
                        // the == 100 checks pass after many float additions.
                        ShootingInfo.magic += 0.05f;
                        if (ShootingInfo.magic > 100)
                        {
                            ShootingInfo.magic = 100;
                        }
                    }
                    else if (ShootingInfo.playerType == ShootingInfo.TYPE_B)
                    {
                        ShootingInfo.magic += 0.01f;
                        if (ShootingInfo.magic > 100)
                        {
                            ShootingInfo.magic = 100;
                        }
                    }

                }

                //時間計測
                if (ShootingInfo.magicStopCount > 0)
                {
                    // Runs even when input is blocked. On reaching 0 the count jumps to -1, the
                    // idle value that TYPE_A activation requires.
                    ShootingInfo.magicStopCount--;
                    if (ShootingInfo.magicStopCount == 0)
                    {
                        ShootingInfo.magicStopCount = -1;
                    }
                }
                if (ShootingInfo.bombingCount > 0)
                {
                    // Also runs while input is blocked, so a bomb keeps counting through boss
                    // talk.
                    ShootingInfo.bombingCount--;
                    //画面が白に光る
                    if (ShootingInfo.bombingCount < 130 && ShootingInfo.bombingCount % 4 == 0)
                    {
                        // Below 130, every fourth count spawns a burst at a random position within
                        // x 30–450 and y 30–530. The counts 128, 124, … 0 give 33 bursts per bomb,
                        // each with a sound.
                        BombEffect.create("playerBomb",
                            Util.randFloat(30, 450), Util.randFloat(30, 530), Util.randFloat(0.1f, 1.0f), 30);
                        SoundManager.playSE("player_bomb_fire", true);
                    }
                    if (ShootingInfo.bombingCount == 140)
                    {
                        // Fires once per bomb, 100 frames after it starts, when the count steps
                        // from 141 to 140.
                        BombEffect.create("masterWhite", 0, 0, 0, 0);
                    }
                }

                //無敵処理
                if (ShootingInfo.bombingCount > 0 || info.iVal[5] > 0 || ShootingInfo.magicStopCount > 300 - 30)
                {
                    // attack is 0 while a bomb runs, during the entry countdown, and in the first
                    // 30 frames of a magic stop, and 30 otherwise. paint and death test the same
                    // three conditions.
                    info.attack = 0;
                }
                else
                {
                    info.attack = 30;
                }

                //レベルアップ(総ダメージに応じて)
                if (ShootingInfo.level < 5 && levelupElement[ShootingInfo.level - 1] <= ShootingInfo.elementPow)
                {                    
                    // At most one level per frame. For example, level 1 with elementPow at 500000
                    // rises to 2, 3 and 4 over three frames. level must be at least 1 here, since
                    // it indexes level - 1.
                    ShootingInfo.level++;                    
                    //レベルアップエフェクト
                    StringEffect.create("Level UP",
                        info.pos.X, info.pos.Y, 60, 1, 255, 0, 0, 180,
                        BasicMover.create(270, 0.5f));
                    // Sound and floating text mark each level gained.
                    SoundManager.playSE("player_levelup", false);
                }
            }
        }


        /// <summary>
        /// Sets scale, alpha and animation frame for drawing. It also advances the walk timer, so
        /// walk frames change at the rate paint is called.
        /// </summary>
        protected override void paint(GameObjectInfo info)
        {
            // During the flight the sprite shrinks as the countdown falls. Scale is 6.0 at 180,
            // 3.5 at 155 (1.0 + 0.1 × 25), and 1.1 at 131.
            if (info.iVal[5] > 130)
            {
                //敵の生成準備中
                info.image.scale(1.0f + 0.1f * (info.iVal[5] - 130));
                // The flight always shows frame 0 and does not advance the walk timer.
                info.image.animate(0);
            } else
            {                
                // Resets the enlarged scale left over from the flight.
                info.image.scale(1.0f);
                //無敵中なら半透明
                if (info.iVal[5] > 0 || ShootingInfo.bombingCount > 0 || ShootingInfo.magicStopCount > 300 - 30)
                {
                    // Translucent under the same three protection tests used for attack in move.
                    info.image.alpha(150);
                }
                else
                {
                    info.image.alpha(255);
                }

                InputInfo inputInfo = InputManager.inputInfo;
                // Left uses frames 2/3 and right uses 4/5, chosen by the shared walk frame, so
                // turning keeps the animation phase. Left wins if both are pressed.
                if (inputInfo.lPress)
                {
                    info.image.animate(info.iVal[2] == 0 ? 2 : 3);
                }
                else if (inputInfo.rPress)
                {
                    info.image.animate(info.iVal[2] == 0 ? 4 : 5);
                }
                else
                {
                    // With no horizontal input, the walk frame 0 or 1 is shown directly.
                    info.image.animate(info.iVal[2]);
                }

                //アニメーション
                if (info.iVal[3]++ > 10)
                {
                    // iVal[3] is compared before it increments, so it climbs from 0 to 11 and the
                    // flip happens when it held 11. The walk frame swaps every 12 paint calls.
                    info.iVal[2] = info.iVal[2] == 0 ? 1 : 0;
                    info.iVal[3] = 0;
                }
            }
        }

        /// <summary>
        /// Decides whether a hit kills the player. Hits are refused during the entry countdown, a
        /// bomb, or the first 30 frames of a magic stop. They are also refused once a boss exists
        /// with hp at or below 0 and no hp stock left, and whenever clearCount is not -1. Returning
        /// true means the miss is accepted.
        /// </summary>
        public override Boolean death(GameObjectInfo info)
        {
            //ダメージ受け付け状態でない場合
            if (info.iVal[5] > 0 ||
                ShootingInfo.bombingCount > 0 ||
                ShootingInfo.magicStopCount > 300 - 30 ||
                (ShootingInfo.boss != null && ShootingInfo.boss.hp <= 0 && ShootingInfo.bossHpStock == 0) ||
                ShootingInfo.clearCount != -1)
            {
                // Restores hp to 1, so a refused hit leaves the player as it was.
                info.hp = 1;
                return false;
            }
            //プレイヤ本体が爆発するエフェクト
            SoundManager.playSE("player_miss", true);
            // The particle burst is placed in screen space by adding GameManager.x and
            // GameManager.y to the player's position.
            ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticleBlood").image, 255, 255, 0,
                GameManager.x + info.pos.X, GameManager.y + info.pos.Y,
                270, 360, 200, 30, 1f, 0.1f, 10, 3, 50, 1, 1);
            //死亡
            return true;
        }

    }
}
