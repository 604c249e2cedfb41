/*
 * Runs the play screen as a state machine. action switches on state: PLAY runs gameStep, and the
 * other states run the pause menu, the continue prompt, the name entry and the replay-slot choice.
 * gameStep starts a stage lazily through stageStartFlag, runs the stage script by its own frame
 * counter, updates the objects, and handles lives, extra lives and stage clears. Every result goes
 * from startResult through NAME and/or SLOT, and every exit goes through endToTitle. paint draws
 * the field, the side panel, the boss bar, the talk overlay and the menu for the current state.
 */
using System;
using System.IO;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using drarira.game_object;
using drarira.game_object.image;
using drarira.graphics;
using drarira.manager;
using drarira.input;
using drarira.sound;
using drarira.effect;
using drarira.script;
using drarira.util;
using drarira.shooting_info;

namespace drarira.canvas
{
    /// <summary>
    /// The game-play screen. Each action runs one game step (in a replay, replayPlaySpeed steps):
    /// the step's input byte (recorded from the live buttons, or read back from the replay) is fed
    /// through InputManager.replayInputInfo, which the objects read as InputManager.inputInfo, so a
    /// recording and its playback go through exactly the same path. Every stage start clears all
    /// objects, resets the random numbers and re-creates the player, so a replay can start at any stage.
    /// </summary>
    public partial class ShootingGameCanvas : GameCanvas
    {
        /// <summary>
        /// END is set only by endToTitle; action has no branch for it, so nothing more runs while
        /// GameManager changes screens, and paint draws no menu for it.
        /// </summary>
        const int PLAY = 0;
        const int PAUSE = 1;
        const int CONTINUE = 2;
        const int NAME = 3;
        const int SLOT = 4;
        const int END = 5;

        /// <summary>Characters of the name entry: the font_ glyphs, space first, then A-Z.</summary>
        const string NAME_CHARS = " ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!\"#$%&'()*+,-./:;<=>?@[]^_`{}~";

        /// <summary>
        /// Kept so that addImage can load textures after init has been given the manager.
        /// </summary>
        ContentManager content;
        /// <summary>
        /// The InputInfo that held live buttons when init ran. gameStep points
        /// InputManager.inputInfo at the replay buffer while objects act, then restores this one;
        /// endToTitle and destroy restore it too, so the next screen never reads replayed input.
        /// </summary>
        InputInfo liveInputInfo;
        /// <summary>
        /// Reused every step: it is loaded with that step's input byte and then fed to
        /// replayInputInfo.update.
        /// </summary>
        InputInfoBuffer replayBuff = new InputInfoBuffer();

        GameScript script;
        /// <summary>
        /// Script time, not screen time: it is reset to 0 at each stage start and does not advance
        /// while a middle boss is up.
        /// </summary>
        int frame;
        /// <summary>
        /// True after init and after a stage clear; the next gameStep calls startStage, so a stage
        /// always loads inside a step, before that step's input byte is read.
        /// </summary>
        bool stageStartFlag;

        int state;
        /// <summary>
        /// 0 selects the first option (Resume or Yes) and 1 the second; the up and down keys swap
        /// it with 1 - selectIndex.
        /// </summary>
        int selectIndex;
        string resultMsg;

        /// <summary>
        /// Eight characters, all spaces at first, which is index 0 of NAME_CHARS. namePos runs from
        /// 0 to 8, and 8 means the cursor is on END.
        /// </summary>
        char[] name = "        ".ToCharArray();
        int namePos;
        /// <summary>
        /// Set once a name is confirmed. When SLOT goes back to NAME, the cursor then starts on
        /// END, so the ranking name is offered again as the replay name.
        /// </summary>
        bool nameEntered;
        /// <summary>
        /// -1 while the name entry is for the hiscore ranking; 0 to 99 while it names a replay
        /// slot.
        /// </summary>
        int slot;

        public ShootingGameCanvas()
            : base()
        {
        }

        /// <summary>
        /// ShootingInfo.stage must be one less than the first stage to play when this runs, because
        /// startStage increments it before loading.
        /// </summary>
        public override void init(ContentManager content)
        {
            this.content = content;
            // Captured before any step swaps InputManager.inputInfo, so this is the live input.
            liveInputInfo = InputManager.inputInfo;
            GameObjectManager.init();

            // Frame n of an image is its rectangle moved n widths to the right.
            addImage("hikaru", "game_player", 0, 0, 32, 48);
            addImage("playerBullet", "game_player", 0, 48, 25, 35);
            addImage("playerBullet2", "game_player", 32, 48, 50, 50);
            addImage("playerBullet3", "game_player", 96, 48, 35, 35);
            addImage("pBullet_hikari", "game_player", 136, 48, 16, 16);
            addImage("bombItemBase", "game_player", 160, 48, 32, 32);
            addImage("bombItem", "game_player", 192, 48, 32, 32);
            addImage("elementStone", "game_player", 0, 100, 16, 16);
            addImage("hikaruMagicCircle", "game_player", 0, 128, 600, 600);
            addImage("hikaruStand", "game_player", 600, 128, 300, 400);
            addImage("playerBomb", "game_player", 0, 728, 400, 400);

            addImage("zakoFire", "game_enemy", 0, 0, 40, 40);
            addImage("zakoSoldier", "game_enemy", 0, 40, 40, 40);
            addImage("zakoGolem", "game_enemy", 0, 80, 40, 40);
            addImage("zakoGolemBlack", "game_enemy", 0, 120, 40, 40);
            addImage("zakoOsa", "game_enemy", 0, 160, 40, 40);
            addImage("zakoOsaBlack", "game_enemy", 0, 200, 40, 40);

            addImage("bossHomura", "game_boss", 0, 0, 35, 80);
            addImage("bossMai", "game_boss", 0, 80, 49, 80);
            addImage("bossMikado", "game_boss", 0, 160, 73, 77);
            addImage("bossKaede", "game_boss", 0, 240, 56, 74);
            addImage("bossHermes", "game_boss", 0, 320, 56, 74);
            addImage("hermesAura", "game_boss", 0, 400, 100, 100);
            addImage("hermesStoneAura", "game_boss", 200, 400, 48, 48);
            addImage("hermesStoneMizu", "game_boss", 0, 500, 32, 32);
            addImage("hermesStoneTi", "game_boss", 32, 500, 32, 32);
            addImage("hermesStoneHi", "game_boss", 64, 500, 32, 32);
            addImage("hermesStoneKaze", "game_boss", 96, 500, 32, 32);

            addImage("swordBefore", "game_bullet", 0, 0, 10, 4);
            addImage("swordLight", "game_bullet", 0, 4, 60, 8);
            addImage("maruBullet", "game_bullet", 0, 12, 12, 12);
            addImage("pinkBullet", "game_bullet", 12, 12, 12, 12);
            addImage("nidle", "game_bullet", 24, 12, 15, 4);
            string[] elements = { "hi", "mizu", "ti", "kaze" };
            for (int i = 0; i < elements.Length; i++)
            {
                // Each element takes one column, in the order of the array. For mizu (i = 1),
                // vBullet starts at x 16, while mBullet and pBullet start at x 24. vBullet_hikari
                // at x 64 is the fifth 16-pixel cell, after the four element cells at 0, 16, 32
                // and 48.
                addImage("vBullet_" + elements[i], "game_bullet", 16 * i, 24, 16, 8);
                addImage("mBullet_" + elements[i], "game_bullet", 24 * i, 32, 24, 24);
                addImage("pBullet_" + elements[i], "game_bullet", 24 * i, 56, 24, 24);
            }
            addImage("vBullet_hikari", "game_bullet", 64, 24, 16, 8);
            // The talk portraits and stage logos go into the same sub map, so destroy releases
            // them with the rest.
            initTalkImages(content);

            state = PLAY;
            stageStartFlag = true;
        }

        /// <summary>
        /// Every id lands in GameImageSourceMap.sub. destroy clears that map, so the ids do not
        /// outlive this screen.
        /// </summary>
        void addImage(string id, string texture, int x, int y, int w, int h)
        {
            GameImageSourceMap.sub.add(id, new GameImageSource(content.Load<Texture2D>(texture), x, y, w, h));
        }

        public override void initSound()
        {
            SoundManager.init("Game");
        }

        /// <summary>
        /// Starts stage ShootingInfo.stage + 1: the stage script, the boss talk and the player, from
        /// the same state each time it is entered.
        /// </summary>
        void startStage()
        {
            // The file names below use the new number: for example, stage 1 becomes 2 and loads
            // stage2.csv and talk2.txt.
            ShootingInfo.stage++;
            GameObjectManager.clear();
            ParticleEffect.clear();
            // Resetting the random numbers, the replay index and the input state on every entry
            // makes a stage play the same way from its own input log, whichever stage a replay
            // starts from.
            Util.randReset();
            // Clears held-button state from the previous stage so that edge detection starts fresh
            // with the first byte.
            InputManager.replayInputInfo.clear();
            ShootingInfo.replayIndex = 0;

            script = new GameScript(readLines("stage" + ShootingInfo.stage + ".csv"));
            frame = 0;

            ShootingInfo.bossTalkScripts = readLines("talk" + ShootingInfo.stage + ".txt");

            // The true form is used only here, at a stage start; respawns and continues pass
            // false.
            Player.create(true);
            stageStartFlag = false;
        }

        /// <summary>
        /// Reads a whole text file under Content/script through TitleContainer as UTF-8, one array
        /// entry per line; an empty file gives an empty array.
        /// </summary>
        static string[] readLines(string file)
        {
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(TitleContainer.OpenStream("Content/script/" + file), Encoding.UTF8))
            {
                string s;
                while ((s = reader.ReadLine()) != null)
                {
                    lines.Add(s);
                }
            }
            return lines.ToArray();
        }

        public override void action()
        {
            // Between steps InputManager.inputInfo points at the live input again, so the menus
            // and the pause key read the real buttons.
            InputInfo inputInfo = InputManager.inputInfo;

            if (state == PLAY)
            {
                if (inputInfo.b5Type)
                {
                    SoundManager.pauseSound();
                    state = PAUSE;
                    selectIndex = 0;
                    // Returning here means no game step runs on the frame the game pauses.
                    return;
                }

                int steps = 1;
                if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
                {
                    // Live left/right change the playing speed (game steps per screen frame).
                    int l = InputManager.buff.l ? 1 : 0;
                    int r = InputManager.buff.r ? 1 : 0;
                    // replayL and replayR hold the last frame's state, so only a new press counts:
                    // holding right from speed 1 gives 2 once, not 4. The speed stays between 1
                    // and 4.
                    if (r == 1 && ShootingInfo.replayR == 0 && ShootingInfo.replayPlaySpeed < 4)
                    {
                        ShootingInfo.replayPlaySpeed++;
                    }
                    if (l == 1 && ShootingInfo.replayL == 0 && ShootingInfo.replayPlaySpeed > 1)
                    {
                        ShootingInfo.replayPlaySpeed--;
                    }
                    ShootingInfo.replayL = l;
                    ShootingInfo.replayR = r;
                    steps = ShootingInfo.replayPlaySpeed;
                }

                // Stops early if a step leaves PLAY (for example CONTINUE or END), so at speed 4
                // no further steps run after a game over or a return to the title.
                for (int i = 0; i < steps && state == PLAY; i++)
                {
                    gameStep();
                }
            }
            else if (state == PAUSE)
            {
                // With two options, 1 - selectIndex wraps both up and down.
                if (inputInfo.uType || inputInfo.uRepeat || inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    selectIndex = 1 - selectIndex;
                }
                else if (inputInfo.b5Type || inputInfo.b2Type || (inputInfo.b1Type && selectIndex == 0))
                {
                    SoundManager.playSE("cursorSelectExe", true);
                    SoundManager.resumeSound();
                    state = PLAY;
                }
                else if (inputInfo.b1Type)
                {
                    SoundManager.playSE("cursorSelectExe", true);
                    endToTitle();
                }
            }
            else if (state == CONTINUE)
            {
                if (inputInfo.uType || inputInfo.uRepeat || inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    selectIndex = 1 - selectIndex;
                }
                else if (inputInfo.b1Type && selectIndex == 0)
                {
                    // A continue refills the stock to 2 and spawns a new player without restarting
                    // the stage; there is no cancel key here, only Yes or No.
                    SoundManager.playSE("cursorSelectExe", true);
                    ShootingInfo.nowContinueCount--;
                    ShootingInfo.player = 2;
                    Player.create(false);
                    state = PLAY;
                }
                else if (inputInfo.b1Type)
                {
                    SoundManager.playSE("cursorSelectExe", true);
                    startResult("GAME OVER");
                }
            }
            else if (state == NAME)
            {
                if (inputInfo.uType || inputInfo.uRepeat || inputInfo.dType || inputInfo.dRepeat)
                {
                    // Up and down do nothing while the cursor is on END.
                    if (namePos < name.Length)
                    {
                        SoundManager.playSE("cursorSelect", true);
                        int n = NAME_CHARS.Length;
                        // Down adds 1, and up adds n - 1, which is -1 modulo n without going
                        // negative. For example, a space (index 0) with up gives n - 1, the last
                        // character '~', and 'Z' (index 26) with down gives 'a' (index 27).
                        int c = NAME_CHARS.IndexOf(name[namePos]) + ((inputInfo.dType || inputInfo.dRepeat) ? 1 : n - 1);
                        name[namePos] = NAME_CHARS[c % n];
                    }
                }
                else if ((inputInfo.lType || inputInfo.lRepeat || inputInfo.b2Type) && namePos > 0)
                {
                    SoundManager.playSE("cursorSelect", true);
                    namePos--;
                }
                else if ((inputInfo.rType || inputInfo.rRepeat) && namePos < name.Length)
                {
                    SoundManager.playSE("cursorSelect", true);
                    namePos++;
                }
                else if (inputInfo.b1Type && namePos < name.Length)
                {
                    SoundManager.playSE("cursorSelect", true);
                    namePos++;
                }
                else if (inputInfo.b1Type)
                {
                    // The cursor is on END.
                    SoundManager.playSE("cursorSelectExe", true);
                    nameEntered = true;
                    // On the ranking path, the name is registered and the slot screen follows,
                    // starting at slot 0.
                    if (slot == -1)
                    {
                        ShootingInfo.registHiscoreRanking(new string(name));
                        state = SLOT;
                        slot = 0;
                    }
                    else
                    {
                        ShootingInfo.replayData.name = new string(name);
                        // The invariant culture keeps the slashes and colons fixed, because in a
                        // custom format '/' and ':' are otherwise replaced by the current
                        // culture's separators.
                        ShootingInfo.replayData.timestamp = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                        ShootingInfo.replayData.playerType = ShootingInfo.playerType;
                        ShootingInfo.replayData.placticeFlag = ShootingInfo.gameMode == ShootingInfo.MODE_PRACTICE;
                        // This is 6 after an all clear, because gameStep sets stage to 6 before
                        // the result.
                        ShootingInfo.replayData.reachStage = ShootingInfo.stage;
                        ShootingInfo.saveReplayData(slot);
                        endToTitle();
                    }
                }
            }
            else if (state == SLOT)
            {
                if (inputInfo.uType || inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    // Up and down move by 1, and left and right by 10, wrapping within 0 to 99:
                    // from 0, up gives (0 + 99) % 100 = 99, and from 95, right gives 105 % 100 =
                    // 5.
                    slot = (slot + 99) % 100;
                }
                else if (inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    slot = (slot + 1) % 100;
                }
                else if (inputInfo.lType || inputInfo.lRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    slot = (slot + 90) % 100;
                }
                else if (inputInfo.rType || inputInfo.rRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    slot = (slot + 10) % 100;
                }
                else if (inputInfo.b1Type)
                {
                    SoundManager.playSE("cursorSelectExe", true);
                    state = NAME;
                    // Once a name has been given, the cursor starts on END, so one more b1 saves
                    // under that name.
                    namePos = nameEntered ? name.Length : 0;
                }
                else if (inputInfo.b2Type)
                {
                    // b2 skips saving the replay.
                    SoundManager.playSE("cursorSelectNone", true);
                    endToTitle();
                }
            }
        }

        /// <summary>
        /// One game frame: input, script, objects, then the stage's bookkeeping.
        /// </summary>
        void gameStep()
        {
            // Runs before the input byte is read, so the replay index and the log for the new
            // stage are already in place.
            if (stageStartFlag)
            {
                startStage();
            }

            // Each stage has its own log, at index stage - 1.
            List<byte> log = ShootingInfo.replayData.inputLog[ShootingInfo.stage - 1];
            byte b;
            if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
            {
                // The log has run out, for example where the recorded play was quit or ended, so
                // playback stops here.
                if (ShootingInfo.replayIndex >= log.Count)
                {
                    endToTitle();
                    return;
                }
                b = log[ShootingInfo.replayIndex++];
            }
            else
            {
                ShootingInfo.input();
                // The byte is read back from the end of the stage log right after
                // ShootingInfo.input, so live play runs on the logged byte rather than on the
                // buttons directly.
                b = log[log.Count - 1];
            }
            replayBuff.set(b);
            InputManager.replayInputInfo.update(replayBuff);
            InputManager.inputInfo = InputManager.replayInputInfo;

            // While a middle boss is up, the script waits.
            if (!ShootingInfo.middleBossFlag)
            {
                ScriptInfo si;
                // The loop drains every entry for this frame, so several entries at the same frame
                // are all dispatched in this step.
                while ((si = script.read(frame)) != null)
                {
                    dispatch(si);
                }
                frame++;
            }

            // Derived from the count before the objects act, so every object in this step sees the
            // same flag.
            ShootingInfo.magicStopFlag = ShootingInfo.magicStopCount > 0;
            GameObjectManager.action();
            ParticleEffect.action();
            // Restored right after the objects, so the next frame's menu and pause checks read the
            // live buttons.
            InputManager.inputInfo = liveInputInfo;

            ShootingInfo.enemyBulletNow = GameObjectManager.enemyBList.Count;
            ShootingInfo.viewHiscore = Math.Max(ShootingInfo.viewHiscore, ShootingInfo.score);
            // Each threshold crossed between the score before this step and the score now gives
            // one life. With a threshold of 1000000, a jump from 990000 to 1010000 adds one, and
            // the next step starts from 1010000, so it does not add again. A jump across two
            // thresholds adds two.
            foreach (long oneUp in ShootingInfo.oneUpScoreList)
            {
                if (ShootingInfo.beforeOne1UpScore < oneUp && ShootingInfo.score >= oneUp)
                {
                    ShootingInfo.player++;
                }
            }
            ShootingInfo.beforeOne1UpScore = ShootingInfo.score;

            // A death first uses the stock. After that, a replay continues on its own, a normal
            // game with continues left asks the player, and anything else, including practice,
            // ends the game.
            if (!GameObjectManager.player.liveFlag)
            {
                // Any death clears the No Miss line on the clear screen.
                ShootingInfo.nomissFlag = false;
                if (ShootingInfo.player > 0)
                {
                    ShootingInfo.player--;
                    Player.create(false);
                }
                else if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
                {
                    // The recording went on here only through a continue; when it ended, so does its log.
                    ShootingInfo.nowContinueCount--;
                    ShootingInfo.player = 2;
                    Player.create(false);
                }
                else if (ShootingInfo.gameMode == ShootingInfo.MODE_NORMAL && ShootingInfo.nowContinueCount > 0)
                {
                    state = CONTINUE;
                    selectIndex = 0;
                }
                else
                {
                    startResult("GAME OVER");
                }
            }

            // The clear countdown ends on the step where it reaches 0. paint treats -1 as no
            // countdown running.
            if (ShootingInfo.clearCount > 0 && --ShootingInfo.clearCount == 0)
            {
                if (ShootingInfo.gameMode == ShootingInfo.MODE_PRACTICE)
                {
                    startResult("STAGE CLEAR");
                }
                else if (ShootingInfo.stage == 5)
                {
                    if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
                    {
                        endToTitle();
                    }
                    else
                    {
                        ShootingInfo.stage = 6;
                        startResult("ALL CLEAR");
                    }
                }
                else if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY
                    && (ShootingInfo.replayData.placticeFlag || ShootingInfo.replayData.inputLog[ShootingInfo.stage].Count == 0))
                {
                    endToTitle();
                }
                else
                {
                    // The next gameStep sees stageStartFlag and loads stage + 1.
                    ShootingInfo.initStageClear();
                    stageStartFlag = true;
                }
            }
        }

        /// <summary>
        /// An entry whose div matches none of the four kinds is ignored.
        /// </summary>
        void dispatch(ScriptInfo si)
        {
            if (si.div == "enemy")
            {
                EnemyGameObject.create(si.id, si.imageId, si.x, si.y, si.d, si.turnD, si.curvePow,
                    si.a, si.aLimit, si.speed, si.stopTime, si.stopingTime,
                    si.turnA, si.turnALimit, si.turnSpeed,
                    si.bulletTime, si.danmakuDiv, si.bulletDiv,
                    si.bulletColorR, si.bulletColorG, si.bulletColorB,
                    si.bulletWait, si.bulletCount, si.bulletS, si.bulletA, si.bulletLimit,
                    si.hp, si.itemDiv, si.score, si.elementPow, si.val, false, null, true);
                // Only regular enemies are counted; the clear screen shows defeated enemies
                // against this count.
                ShootingInfo.enemyCount++;
            }
            else if (si.div == "boss")
            {
                EnemyGameObject.create(si.id, si.imageId);
                ShootingInfo.bossFlag = true;
            }
            else if (si.div == "sound")
            {
                if (si.soundMode == "stop")
                {
                    SoundManager.stopSound();
                }
                else
                {
                    SoundManager.playSound(si.id, si.soundLoop, true, 1.0f);
                }
            }
            else if (si.div == "logo")
            {
                LogoEffect.create(si.imageId, si.x, si.y, (int)si.val[0], (int)si.val[1]);
            }
        }

        /// <summary>
        /// After a game over or the last stage: the ranking name entry if the score ranks (normal
        /// game), then the replay save (normal and practice).
        /// </summary>
        void startResult(string msg)
        {
            resultMsg = msg;
            if (ShootingInfo.gameMode == ShootingInfo.MODE_NORMAL && ShootingInfo.getHiscoreRanking() != -1)
            {
                state = NAME;
                slot = -1;
                namePos = 0;
            }
            else
            {
                state = SLOT;
                slot = 0;
            }
        }

        /// <summary>
        /// Back to the title. gameMode is left as it is, so the title opens the replay or practice menu.
        /// </summary>
        void endToTitle()
        {
            state = END;
            InputManager.inputInfo = liveInputInfo;
            // InputManager.inputInfo is reset above, before the screen changes, so the title
            // screen starts on live input.
            GameManager.next(new TitleGameCanvas(), "");
        }

        public override void paint()
        {
            Texture2D white = GameImageSourceMap.master.get("masterWhite").image;

            // The order matters: field background, objects and particles first, then the side
            // panels drawn over them, then the HUD and the overlays on top.
            Sprite3D.begin(true);
            fill(white, 0, 0, 800, 600, 0, 0, 40, 255);
            GameObjectManager.paint();
            Sprite3D.end();

            ParticleEffect.paint();

            Sprite3D.begin(true);
            // The panels around the field hide what flies out of it.
            fill(white, 0, 0, 800, GameManager.y, 30, 30, 60, 255);
            fill(white, 0, GameManager.y + GameManager.height, 800, 600, 30, 30, 60, 255);
            fill(white, 0, 0, GameManager.x, 600, 30, 30, 60, 255);
            fill(white, GameManager.x + GameManager.width, 0, 800, 600, 30, 30, 60, 255);

            float hx = GameManager.x + GameManager.width + 20;
            Sprite3D.drawString("HiScore", hx, 40, Sprite3D.LEFT);
            // {0:D13} pads the number to 13 digits with leading zeros.
            Sprite3D.drawString(string.Format("{0:D13}", ShootingInfo.viewHiscore), hx + 40, 70, Sprite3D.LEFT);
            Sprite3D.drawString("Score", hx, 110, Sprite3D.LEFT);
            Sprite3D.drawString(string.Format("{0:D13}", ShootingInfo.score), hx + 40, 140, Sprite3D.LEFT);
            Sprite3D.drawString("Player  " + ShootingInfo.player, hx, 190, Sprite3D.LEFT);
            Sprite3D.drawString("Bomb    " + ShootingInfo.bomb, hx, 220, Sprite3D.LEFT);
            Sprite3D.drawString("Magic", hx, 260, Sprite3D.LEFT);
            fill(white, hx + 80, 252, 160, 16, 80, 80, 80, 255);
            // The bar grows with magic up to 100: 50 fills 80 of the 160 pixels, and at 100 or
            // more it is full and its red channel rises from 100 to 255.
            fill(white, hx + 80, 252, 160 * Math.Min(ShootingInfo.magic, 100) / 100, 16,
                ShootingInfo.magic >= 100 ? (byte)255 : (byte)100, 100, 255, 255);
            Sprite3D.drawString("Level   " + ShootingInfo.level, hx, 300, Sprite3D.LEFT);
            Sprite3D.drawString("Element", hx, 340, Sprite3D.LEFT);
            Sprite3D.drawString(string.Format("{0:D13}", ShootingInfo.elementPow), hx + 40, 370, Sprite3D.LEFT);
            // Capped at 5 because stage is 6 after an all clear.
            Sprite3D.drawString("Stage   " + Math.Min(ShootingInfo.stage, 5), hx, 420, Sprite3D.LEFT);
            if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
            {
                Sprite3D.drawString("Replay  x" + ShootingInfo.replayPlaySpeed, hx, 460, Sprite3D.LEFT);
            }
            else if (ShootingInfo.gameMode == ShootingInfo.MODE_PRACTICE)
            {
                Sprite3D.drawString("Practice", hx, 460, Sprite3D.LEFT);
            }

            // The boss bar shows only while a live boss exists and no clear countdown runs.
            // bossMaxHp > 0 also keeps the rate below from dividing by zero.
            bool bossHud = ShootingInfo.bossFlag && ShootingInfo.boss != null && ShootingInfo.boss.liveFlag
                && ShootingInfo.clearCount == -1 && ShootingInfo.bossMaxHp > 0;
            if (bossHud)
            {
                // The bar is 380 pixels at full health: 300 hp left of 1200 gives 95 pixels.
                float rate = MathHelper.Clamp((float)ShootingInfo.boss.hp / ShootingInfo.bossMaxHp, 0, 1);
                fill(white, GameManager.x + 40, GameManager.y + 8, 380 * rate, 8, 255, 60, 60, 220);
                Sprite3D.drawString("" + ShootingInfo.bossHpStock, GameManager.x + 20, GameManager.y + 12, Sprite3D.CENTER);
                // bossTime is divided by 60 and shown as two digits, and a negative time shows as
                // 00.
                Sprite3D.drawString(string.Format("{0:D2}", Math.Max(ShootingInfo.bossTime, 0) / 60),
                    GameManager.x + GameManager.width - 10, GameManager.y + 12, Sprite3D.RIGHT);
            }

            if (ShootingInfo.clearCount > 0)
            {
                float cx = GameManager.x + GameManager.width / 2;
                Sprite3D.drawString("STAGE CLEAR", cx, 200, 255, 255, 255, 255, 2, Sprite3D.CENTER);
                Sprite3D.drawString("Element  " + ShootingInfo.stageElementPow, cx, 260, Sprite3D.CENTER);
                Sprite3D.drawString("Enemy    " + ShootingInfo.enemyBusterCount + " / " + ShootingInfo.enemyCount, cx, 290, Sprite3D.CENTER);
                if (ShootingInfo.nomissFlag)
                {
                    Sprite3D.drawString("No Miss", cx, 320, 255, 255, 0, 255, 1, Sprite3D.CENTER);
                }
            }
            Sprite3D.end();

            // The name is drawn with SpriteBatch after Sprite3D.end, so the two batches do not
            // overlap.
            if (bossHud && ShootingInfo.bossTalkEnemyName != null)
            {
                GameManager.spriteBatch.Begin();
                GameManager.spriteBatch.DrawString(GameManager.mcNormalFont, ShootingInfo.bossTalkEnemyName,
                    new Vector2(GameManager.x + 40, GameManager.y + 20), ShootingInfo.bossTalkEnemyNameColor);
                GameManager.spriteBatch.End();
            }

            if (ShootingInfo.bossTalkingFlag && ShootingInfo.bossTalk)
            {
                paintTalk();
            }

            // Every menu state dims the field with a translucent black layer before drawing its
            // text.
            if (state != PLAY && state != END)
            {
                Sprite3D.begin(true);
                fill(white, GameManager.x, GameManager.y, GameManager.width, GameManager.height, 0, 0, 0, 150);
                float cx = GameManager.x + GameManager.width / 2;
                if (state == PAUSE || state == CONTINUE)
                {
                    Sprite3D.drawString(state == PAUSE ? "PAUSE" : "CONTINUE? (" + ShootingInfo.nowContinueCount + ")",
                        cx, 220, 255, 255, 255, 255, 2, Sprite3D.CENTER);
                    // The highlight is 30 pixels high, centred on the chosen line: y 285 for the
                    // first option (text at 300) and 325 for the second (text at 340).
                    fill(white, GameManager.x, 300 + 40 * selectIndex - 15, GameManager.width, 30, 255, 0, 0, 150);
                    Sprite3D.drawString(state == PAUSE ? "Resume" : "Yes", cx, 300, 255, 255, 255, 255, 1.5f, Sprite3D.CENTER);
                    Sprite3D.drawString(state == PAUSE ? "Title" : "No", cx, 340, 255, 255, 255, 255, 1.5f, Sprite3D.CENTER);
                }
                else
                {
                    Sprite3D.drawString(resultMsg, cx, 120, 255, 255, 255, 255, 2, Sprite3D.CENTER);
                    Sprite3D.drawString("Score " + string.Format("{0:D13}", ShootingInfo.score), cx, 170, Sprite3D.CENTER);
                    if (state == NAME)
                    {
                        Sprite3D.drawString(slot == -1 ? "Rank " + ShootingInfo.getHiscoreRanking() + "  Enter Your Name"
                            : "Replay " + string.Format("{0:D2}", slot) + "  Enter Its Name", cx, 250, Sprite3D.CENTER);
                        // The layout counts 26 pixels per character at scale 2, starting 6 cells
                        // left of centre. The text is the 8 name characters, a space, then END in
                        // cells 9 to 11. So at namePos 8, the highlight starts at cell 9 and is 78
                        // pixels wide, covering the three letters.
                        float nx = cx - 26 * 6;
                        fill(white, nx + 26 * (namePos < 8 ? namePos : 9), 298, namePos < 8 ? 26 : 78, 44, 255, 0, 0, 150);
                        Sprite3D.drawString(new string(name) + " END", nx, 320, 255, 255, 255, 255, 2, Sprite3D.LEFT);
                    }
                    else
                    {
                        // Shows what the chosen slot holds now, or NO DATA when it is unused.
                        ReplayIndexData index = ShootingInfo.replayIndexData[slot];
                        Sprite3D.drawString("Save Replay?  (Shot2: No)", cx, 250, Sprite3D.CENTER);
                        Sprite3D.drawString("< " + string.Format("{0:D2}", slot) + " " + (index.use ? index.name : "NO DATA ") + " >",
                            cx, 320, 255, 255, 255, 255, 1.5f, Sprite3D.CENTER);
                    }
                }
                Sprite3D.end();
            }
        }

        /// <summary>
        /// drawImage is given a centre point here, so fill turns a top-left corner and a size into
        /// that centre.
        /// </summary>
        static void fill(Texture2D white, float x, float y, float w, float h, byte r, byte g, byte b, byte a)
        {
            Sprite3D.drawImage(white, x + w / 2, y + h / 2, 0, 0, w, h, r, g, b, a, 0, 0, 0, 1, 1);
        }

        public override void destroy()
        {
            // Objects give their images back first, so disposeAll pools each image once.
            GameObjectManager.clear();
            GameImage.disposeAll();
            // Removes this screen's ids from the shared map, so a later init can register them
            // again.
            GameImageSourceMap.sub.clear();

            SoundManager.dispose();

            ParticleEffect.clear();
            // Leaves InputManager on the live input for whatever screen comes next.
            InputManager.inputInfo = liveInputInfo;
        }
    }
}
