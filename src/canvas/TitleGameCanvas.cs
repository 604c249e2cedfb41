/*
 * Runs the game's title screen. It plays an intro animation of the logo, then shows a main menu
 * whose entries open submenus for starting a run, practice, replays, ranking and settings, each
 * drawn over the dimmed menu. action advances one frame, reading InputManager.inputInfo and moving
 * the integer mode between menu states, and paint draws only from the fields action leaves behind,
 * so init must come first. The submenus share the cursor configSelectIndex and the fade counters
 * changeEffect, changeInFlag and alpha. Starting a run hands its parameters to ShootingInfo and
 * calls GameManager.next, and ShootingInfo fields carry the cursor back so init can reopen
 * practice or replay directly.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using drarira.game_object.image;
using drarira.util;
using drarira.graphics;
using drarira.manager;
using drarira.input;
using drarira.sound;

using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

using drarira.shooting_info;

namespace drarira.canvas
{
    public class TitleGameCanvas : GameCanvas
    {

        /// <summary>
        /// A fixed pool of 50 rising light particles, held in parallel arrays indexed by slot.
        /// tama_isUse marks which slots are live, and a slot's other entries only mean something
        /// while it is live.
        /// </summary>
        float[] tama_posX = new float[50];
        float[] tama_posY = new float[50];
        /// <summary>
        /// Five trail positions per slot. init allocates them, and action rewrites them every frame
        /// as points spaced one speed step apart below the particle; paint passes them to blur in
        /// TITLE mode.
        /// </summary>
        Vector3[][] tama_oldPos = new Vector3[50][];
        float[] tama_speed = new float[50];
        float[] tama_scale = new float[50];
        /// <summary>
        /// Particle opacity is kept as an int so it can step by 3 past its turning points before
        /// paint casts it to byte. tama_alphaFlag tells whether the opacity is currently rising.
        /// </summary>
        int[] tama_alpha = new int[50];
        bool[] tama_alphaFlag = new bool[50];
        bool[] tama_isUse = new bool[50];

        /// <summary>
        /// Opacity of the large central glow. It starts at 255 and falls to 0 over the last 60
        /// intro frames (60 × 4.25 = 255). After that it pulses while whiteAlphaMode is set, and
        /// whiteAlphaFlag marks the rising half of the pulse.
        /// </summary>
        float whiteAlpha = 255;
        bool whiteAlphaFlag = true;

        /// <summary>
        /// Values for mode; both action and paint dispatch on them. REPLAY_STAGE is the stage list
        /// of one loaded replay, reached either from REPLAY or directly from init.
        /// </summary>
        const int TITLE = 0;
        const int START = 1;
        const int PRACTICE = 2;
        const int REPLAY = 3;
        const int REPLAY_STAGE = 4;
        const int RANKING = 5;
        const int CONFIG = 6;

        /// <summary>
        /// Main menu cursor, 0 to 5, in the drawn order Start, Practice, Replay, Ranking, Config,
        /// Exit. paint puts the red bar at y = 360 + 40 × selectIndex, which lines up with the text
        /// rows.
        /// </summary>
        int selectIndex;

        /// <summary>
        /// Intro frame counter. Values 1 to 229 are animated intro frames, 230 triggers the
        /// one-time switch to the menu and bumps the counter to 231, and from 231 on action runs
        /// the menu modes instead.
        /// </summary>
        int animationCnt;

        /// <summary>
        /// Counts TITLE frames that pass without cursor or confirm input. Any such input resets it
        /// to 0, and so does each return to the title.
        /// </summary>
        int waitCnt;

        GameImage backImage;
        GameImage logoImage;
        GameImage lightImage;
        GameImage hilightImage;

        /// <summary>
        /// Opacity of the menu text while it fades in during the intro. After the intro, paint
        /// draws the menu at full opacity regardless of this value.
        /// </summary>
        byte menuAlpha;

        /// <summary>
        /// Turns on particle movement and spawning in action. It is set from intro frame 171 on and
        /// stays on afterwards.
        /// </summary>
        bool tamaMode;
        /// <summary>
        /// Scale of the central glow image. It grows by 0.54 per frame over intro frames 121 to
        /// 170, reaching 50 × 0.54 = 27, the same value set directly when the intro ends or is
        /// skipped.
        /// </summary>
        float whiteScale;

        bool whiteAlphaMode;

        int mode;

        /// <summary>
        /// Overlay fade for submenus, counted from 0 to 180 in steps of 15 (12 frames). With
        /// changeInFlag true the overlay darkens as a submenu opens. With it false the overlay
        /// lightens and the mode returns to TITLE once the count passes 150.
        /// </summary>
        int changeEffect;
        bool changeInFlag;

        /// <summary>
        /// Cursor shared by every submenu, each with its own range and wrap: START 0–2, CONFIG 0–8,
        /// PRACTICE 0–5, REPLAY 0–10. Every path into a mode therefore sets it first.
        /// </summary>
        int configSelectIndex;

        /// <summary>
        /// Replay list page, 0 to 9, with ten slots each, giving replay numbers 0 to 99.
        /// </summary>
        int replayPage;

        /// <summary>
        /// Replay number, page × 10 + slot, kept for the REPLAY_STAGE header. For example page 3,
        /// slot 4 gives 34.
        /// </summary>
        int replayNo;

        /// <summary>
        /// Cursor in REPLAY_STAGE: 0 to 4 select stages 1 to 5, and 5 is Back.
        /// </summary>
        int stageSelectIndex;

        /// <summary>
        /// Fade-in opacity of the practice, replay and replay-stage lists. Reaching 255 also
        /// unlocks their input and their cursor bar, so nothing can be chosen while the text is
        /// still fading in.
        /// </summary>
        byte alpha;

        /// <summary>
        /// Set once a practice stage has been picked. It makes the shared START type screen launch
        /// a practice run instead of a normal one, and makes its Back return to PRACTICE.
        /// </summary>
        bool practiceStartFlag;

        /// <summary>
        /// Practice parameters captured when the stage is chosen and passed to initStageData once a
        /// type is picked. practiceStage is 1-based.
        /// </summary>
        long practiceElementPow;

        int practiceStage;

        public TitleGameCanvas()
            : base()
        {
        }

        /// <summary>
        /// Registers this screen's image regions and resets the intro state. When
        /// ShootingInfo.gameMode shows a return from a replay or practice run, it sets gameMode
        /// back to MODE_NORMAL, skips the intro, and reopens that submenu with its cursor restored
        /// from ShootingInfo.
        /// </summary>
        public override void init(ContentManager content)
        {

            // One-time setup that the flag keeps from repeating on later inits: loading the shared
            // font and giving the pad device the saved button mapping.
            if (!GameManager.masterContentInitFlag)
            {
                GameManager.mcNormalFont = GameManager.masterContent.Load<SpriteFont>("FontNormal");

                GameManager.directXPadInputDevice.config(
                  ShootingInfo.saveInfo.keyConfigB1,
                  ShootingInfo.saveInfo.keyConfigB2,
                  ShootingInfo.saveInfo.keyConfigB3,
                  ShootingInfo.saveInfo.keyConfigB4,
                  ShootingInfo.saveInfo.keyConfigB5
                  );

                GameManager.masterContentInitFlag = true;
            }

            // Regions are in pixels of the source textures: the full 800×600 backdrop, the 605×281
            // logo, and two 55×55 sprites cut from the same title_item sheet. They go into the sub
            // map, which destroy clears.
            GameImageSourceMap.sub.add("background", new GameImageSource(content.Load<Texture2D>("title"), 0, 0, 800, 600));
            GameImageSourceMap.sub.add("logo", new GameImageSource(content.Load<Texture2D>("title_item"), 0, 0, 605, 281));
            GameImageSourceMap.sub.add("light", new GameImageSource(content.Load<Texture2D>("title_item"), 342, 294, 55, 55));
            GameImageSourceMap.sub.add("hilight", new GameImageSource(content.Load<Texture2D>("title_item"), 400, 294, 55, 55));

            GameImageSourceMap.sub.add("configMsg1", new GameImageSource(content.Load<Texture2D>("config_msg1")));
            GameImageSourceMap.sub.add("configMsg2", new GameImageSource(content.Load<Texture2D>("config_msg2")));
            GameImageSourceMap.sub.add("configMsg3", new GameImageSource(content.Load<Texture2D>("config_msg3")));
            GameImageSourceMap.sub.add("configMsg4", new GameImageSource(content.Load<Texture2D>("config_msg4")));

            GameImageSourceMap.sub.add("type_select_msg_a", new GameImageSource(content.Load<Texture2D>("type_select_msg_a")));
            GameImageSourceMap.sub.add("type_select_msg_b", new GameImageSource(content.Load<Texture2D>("type_select_msg_b")));

            backImage = GameImage.create("background");
            logoImage = GameImage.create("logo");
            lightImage = GameImage.create("light");
            hilightImage = GameImage.create("hilight");

            menuAlpha = 0;

            mode = TITLE;

            animationCnt = 0;

            waitCnt = 0;

            tamaMode = false;

            // Every slot starts unused. Each slot also gets its five-entry trail array here,
            // because creating tama_oldPos only creates the outer array, not the Vector3 arrays
            // inside it.
            for (int i = 0; i < tama_isUse.Length; i++) {
                tama_isUse[i] = false;
                tama_oldPos[i] = new Vector3[5] { new Vector3(), new Vector3(), new Vector3(), new Vector3(), new Vector3() };
            }

            // Return from a replay run. animationCnt 231 bypasses the intro and also the frame-230
            // branch that plays the title sound. In this class, that sound next plays only when
            // the user backs out to TITLE.
            if (ShootingInfo.gameMode == ShootingInfo.MODE_REPLAY)
            {
                ShootingInfo.gameMode = ShootingInfo.MODE_NORMAL;

                animationCnt = 231;

                tamaMode = true;
                whiteAlphaMode = true;

                // Puts the main menu cursor on Replay. changeEffect 180 with changeInFlag true
                // leaves the overlay fully dark, as if the submenu had just opened.
                selectIndex = 2;

                logoImage.rotate(0);
                logoImage.scale(1);

                menuAlpha = 255;
                whiteScale = 27;

                changeEffect = 180;
                changeInFlag = true;

                // Rebuilds the replay position that REPLAY_STAGE saved before the run. The stage
                // screen then shows the ShootingInfo.replayData still held in ShootingInfo,
                // without reading the file again.
                configSelectIndex = ShootingInfo.replaySelectIndex;
                replayPage = ShootingInfo.replayPage;
                replayNo = replayPage * 10 + configSelectIndex;

                mode = REPLAY_STAGE;
                alpha = 0;

                stageSelectIndex = ShootingInfo.replayStageIndex;
            }
            else if (ShootingInfo.gameMode == ShootingInfo.MODE_PRACTICE)
            {
                ShootingInfo.gameMode = ShootingInfo.MODE_NORMAL;

                animationCnt = 231;

                tamaMode = true;
                whiteAlphaMode = true;

                selectIndex = 1;

                logoImage.rotate(0);
                logoImage.scale(1);

                menuAlpha = 255;
                whiteScale = 27;

                changeEffect = 180;
                changeInFlag = true;

                configSelectIndex = ShootingInfo.replaySelectIndex;

                mode = PRACTICE;
                alpha = 0;
            }
        }

        public override void initSound()
        {
            SoundManager.init("Title");
        }

        /// <summary>
        /// Advances one frame. The intro and the menu modes are exclusive branches of one chain,
        /// and each menu branch handles at most one input per frame, in its else-if order. The
        /// particle and glow updates at the end run every frame once enabled, whatever the mode.
        /// </summary>
        public override void action()
        {
            InputInfo inputInfo = InputManager.inputInfo;

            // Intro stages by frame: 1–90 spinning logo zoom, 91–120 hold, 121–170 growing glow,
            // 171–229 backdrop, particles and menu fading in.
            if (animationCnt < 230)
            {
                animationCnt++;

                if (animationCnt <= 90)
                {
                    if (animationCnt == 1) {
                        SoundManager.playSE("titleLogoIn", true);
                    }

                    // At frame 1 the logo is at 16° and scale 7 − 6/90 ≈ 6.93. At frame 90 it
                    // reaches 1440 mod 360 = 0° and scale 1, so it ends upright at full size.
                    logoImage.rotate(16 * animationCnt % 360);
                    logoImage.scale(7 - (6 / 90.0f) * animationCnt);
                }
                else if (animationCnt <= 120)
                {
                    if (animationCnt == 91)
                    {
                        SoundManager.playSE("titleLogo", true);
                    }
                }
                else if (animationCnt <= 170)
                {
                    if (animationCnt == 121)
                    {
                        SoundManager.playSE("titleEffectLight", true);
                    }

                    whiteScale += 0.54f;
                }
                else if (animationCnt <= 230)
                {
                    tamaMode = true;

                    // Over 60 frames, steps of −4.25 take whiteAlpha from 255 to 0. Over the same
                    // frames menuAlpha = 4.25 × (frame − 170) rises from 4.25 to 255.
                    whiteAlpha -= 4.25f;

                    menuAlpha = (byte)(4.25 * (animationCnt - 170));
                }

                // Confirm skips the rest of the intro. The next frame takes the 230 branch, which
                // sets all the end values directly.
                if (inputInfo.b1Type)
                {
                    animationCnt = 230;
                }
            }
            else if (animationCnt == 230)
            {
                // Runs once. It plays the title sound, sets the post-intro values, and moves the
                // counter to 231 so the menu branches take over from the next frame.
                SoundManager.playSound("title", 1, true, 1.0f);

                tamaMode = true;
                whiteAlphaMode = true;

                logoImage.rotate(0);
                logoImage.scale(1);

                menuAlpha = 255;
                whiteScale = 27;

                animationCnt++;
            }
            else if (mode == TITLE)
            {

                // Up wraps from 0 to 5, and down wraps using modulo 6. Any cursor or confirm input
                // resets waitCnt; otherwise it counts up.
                bool waitResetFlag = false;

                if (inputInfo.uType || inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    selectIndex--;

                    if (selectIndex == -1)
                    {
                        selectIndex = 5;
                    }

                    waitResetFlag = true;

                }
                else if (inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    selectIndex = (selectIndex + 1) % 6;

                    waitResetFlag = true;

                }

                // Every choice except Exit stops all sound, switches mode, and starts the opening
                // overlay fade with changeInFlag true. The submenu's own branch then counts
                // changeEffect up before it accepts input.
                if (inputInfo.b1Type)
                {
                    if (selectIndex == 0)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        SoundManager.stopAll();
                        mode = START;
                        changeEffect = 0;
                        changeInFlag = true;
                        configSelectIndex = 0;
                    }
                    else if (selectIndex == 1)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        SoundManager.stopAll();
                        mode = PRACTICE;
                        changeEffect = 0;
                        changeInFlag = true;
                        configSelectIndex = 0;
                        replayPage = 0;
                        // alpha 255 skips the list's own fade, because the overlay fade already
                        // covers entry from the title.
                        alpha = 255;
                        // Seeds the four adjustable practice element values (stages 2 to 5) from
                        // the best cleared values, and zeroes those beyond maxClearStage. For
                        // example, maxClearStage 2 copies indexes 0 and 1 and zeroes 2 and 3.
                        for (int i = 0; i < 4; i++)
                        {
                            if (ShootingInfo.saveInfo.maxClearStage > i)
                            {
                                ShootingInfo.practiceElementPow[i] = ShootingInfo.saveInfo.maxClearElementPow[i];
                            }
                            else
                            {
                                ShootingInfo.practiceElementPow[i] = 0;
                            }
                        }
                    }
                    else if (selectIndex == 2)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        SoundManager.stopAll();
                        mode = REPLAY;
                        changeEffect = 0;
                        changeInFlag = true;
                        configSelectIndex = 0;
                        replayPage = 0;
                        alpha = 255;
                    }
                    else if (selectIndex == 3)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        SoundManager.stopAll();
                        mode = RANKING;
                        changeEffect = 0;
                        changeInFlag = true;
                        configSelectIndex = 0;

                    }
                    else if (selectIndex == 4)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        SoundManager.stopAll();
                        mode = CONFIG;
                        changeEffect = 0;
                        changeInFlag = true;
                        configSelectIndex = 0;

                    }
                    else if (selectIndex == 5)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        // Exit ends the application through the game instance; nothing is saved on
                        // this path.
                        ShootingProto.Game1.instance.Exit();
                    }

                    waitResetFlag = true;

                }

                if (waitResetFlag)
                {
                    waitCnt = 0;
                }
                else
                {
                    waitCnt++;
                }

            } else if (mode == START) {
                // Type selection, shared by a normal start and by practice. Rows 0 and 1 are types
                // A and B, and row 2 is Back. Input is ignored until the overlay fade finishes.
                if (changeEffect < 180)
                {
                    changeEffect += 15;
                    // Closing fade. The mode returns to TITLE once changeEffect passes 150, at 165
                    // on the 11th frame. The title sound is restarted because choosing the entry
                    // stopped all sound.
                    if (!changeInFlag && changeEffect > 150)
                    {
                        mode = TITLE;
                        SoundManager.playSound("title", 1, true, 1.0f);
                    }

                }
                else if (inputInfo.uType || inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex--;

                    if (configSelectIndex == -1)
                    {
                        configSelectIndex = 2;
                    }

                }
                else if (inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex = (configSelectIndex + 1) % 3;
                }
                else if (inputInfo.b1Type)
                {
                    if (configSelectIndex == 0 || configSelectIndex == 1)
                    {

                        SoundManager.playSE("cursorSelectExe", true);
                        int ptype = ShootingInfo.TYPE_A;

                        if (configSelectIndex == 0)
                        {
                            ptype = ShootingInfo.TYPE_A;
                        }
                        else if (configSelectIndex == 1)
                        {
                            ptype = ShootingInfo.TYPE_B;
                        }

                        // practiceStartFlag chooses between a practice run with the chosen stage
                        // and element value, and a normal run with 0 passed for both.
                        if (practiceStartFlag)
                        {
                            ShootingInfo.initStageData(ptype, ShootingInfo.MODE_PRACTICE, practiceStage, practiceElementPow);
                            GameManager.next(new ShootingGameCanvas(), "");
                        }
                        else
                        {
                            ShootingInfo.initStageData(ptype, ShootingInfo.MODE_NORMAL, 0, 0);
                            GameManager.next(new ShootingGameCanvas(), "");
                        }

                    }
                    else
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                        // Back and B2 share this logic. After a practice pick, it returns to
                        // PRACTICE with no overlay fade (changeEffect stays 180), restores the row
                        // stored in replaySelectIndex, and fades the list in from alpha 0.
                        // Otherwise it starts the closing fade to TITLE.
                        if (practiceStartFlag)
                        {
                            practiceStartFlag = false;
                            mode = PRACTICE;
                            alpha = 0;
                            configSelectIndex = ShootingInfo.replaySelectIndex;
                        }
                        else
                        {
                            waitCnt = 0;
                            changeEffect = 0;
                            changeInFlag = false;
                        }
                    }
                }
                else if (inputInfo.b2Type)
                {
                    SoundManager.playSE("cursorSelectNone", true);
                    if (practiceStartFlag)
                    {
                        practiceStartFlag = false;
                        mode = PRACTICE;
                        alpha = 0;
                        configSelectIndex = ShootingInfo.replaySelectIndex;
                    }
                    else
                    {
                        waitCnt = 0;
                        changeEffect = 0;
                        changeInFlag = false;
                    }
                }


            }
            else if (mode == RANKING)
            {

                // Ranking only needs its fade, and then any of the five buttons closes it.
                if (changeEffect < 180)
                {
                    changeEffect += 15;
                    if (!changeInFlag && changeEffect > 150)
                    {
                        mode = TITLE;
                        SoundManager.playSound("title", 1, true, 1.0f);
                    }

                }
                else if (inputInfo.b1Type || inputInfo.b2Type || inputInfo.b3Type || inputInfo.b4Type || inputInfo.b5Type)
                {
                    SoundManager.playSE("cursorSelectExe", true);
                    waitCnt = 0;
                    changeEffect = 0;
                    changeInFlag = false;
                }

            }
            else if (mode == CONFIG)
            {
                // Config rows: 0 screen mode, 1 boss talk, 2–6 the five button bindings, 7 reset
                // to defaults, 8 exit. Edits only change ShootingInfo.saveInfo. The pad mapping,
                // the save file and the screen mode are applied together when row 8 is confirmed,
                // and that row is the only way back to the title from here.
                if (changeEffect < 180)
                {
                    changeEffect += 15;
                    if (!changeInFlag && changeEffect > 150)
                    {
                        mode = TITLE;
                        SoundManager.playSound("title", 1, true, 1.0f);
                    }

                }
                else if (inputInfo.uType || inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex--;

                    // 9 − 1 is the last of the nine rows.
                    if (configSelectIndex == -1)
                    {
                        configSelectIndex = 9 - 1;
                    }

                }
                else if (inputInfo.dType || inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex = (configSelectIndex + 1) % 9;

                }
                else if (configSelectIndex >= 2 && 6 >= configSelectIndex)
                {

                    int buttonNo = GameManager.directXPadInputDevice.getPushButton();

                    //押されたボタンで変更
                    if (buttonNo != -1)
                    {

                        SoundManager.playSE("cursorSelect", false);

                        if (configSelectIndex == 2)
                        {
                            ShootingInfo.saveInfo.keyConfigB1 = buttonNo;
                        }

                        if (configSelectIndex == 3)
                        {
                            ShootingInfo.saveInfo.keyConfigB2 = buttonNo;
                        }

                        if (configSelectIndex == 4)
                        {
                            ShootingInfo.saveInfo.keyConfigB3 = buttonNo;
                        }

                        if (configSelectIndex == 5)
                        {
                            ShootingInfo.saveInfo.keyConfigB4 = buttonNo;
                        }

                        if (configSelectIndex == 6)
                        {
                            ShootingInfo.saveInfo.keyConfigB5 = buttonNo;
                        }

                    }

                }
                else if (configSelectIndex == 0)
                {

                    // Left or right flips the boolean; with only two choices the direction does
                    // not matter.
                    if (inputInfo.lType || inputInfo.rType)
                    {
                        SoundManager.playSE("cursorSelect", true);
                        ShootingInfo.saveInfo.windowMode = !ShootingInfo.saveInfo.windowMode;
                    }

                }
                else if (configSelectIndex == 1)
                {

                    if (inputInfo.lType || inputInfo.rType)
                    {
                        SoundManager.playSE("cursorSelect", true);
                        ShootingInfo.saveInfo.bossTalk = !ShootingInfo.saveInfo.bossTalk;
                    }

                }
                else if (configSelectIndex == 7)
                {
                    if (inputInfo.b1Type)
                    {
                        SoundManager.playSE("cursorSelectExe", true);
                        // Defaults: window mode, boss talk on, and fixed button numbers for the
                        // five actions. Like the other edits, they take effect only when row 8 is
                        // confirmed.
                        ShootingInfo.saveInfo.windowMode = true;
                        ShootingInfo.saveInfo.bossTalk = true;
                        ShootingInfo.saveInfo.keyConfigB1 = 0;
                        ShootingInfo.saveInfo.keyConfigB2 = 1;
                        ShootingInfo.saveInfo.keyConfigB3 = 2;
                        ShootingInfo.saveInfo.keyConfigB4 = 3;
                        ShootingInfo.saveInfo.keyConfigB5 = 9;
                    }
                }
                else if (configSelectIndex == 8)
                {
                    if (inputInfo.b1Type)
                    {

                        // Applies the bindings to the pad device and saves. It then toggles full
                        // screen only when the current state disagrees with the saved windowMode:
                        // full screen while windowMode is true, or windowed while it is false.
                        GameManager.directXPadInputDevice.config(
                          ShootingInfo.saveInfo.keyConfigB1,
                          ShootingInfo.saveInfo.keyConfigB2,
                          ShootingInfo.saveInfo.keyConfigB3,
                          ShootingInfo.saveInfo.keyConfigB4,
                          ShootingInfo.saveInfo.keyConfigB5
                          );

                        ShootingInfo.saveGameData();

                        SoundManager.playSE("cursorSelectExe", true);

                        //画面モードの切り替え
                        if ((GameManager.graphicsDeviceManager.IsFullScreen && ShootingInfo.saveInfo.windowMode)
                          || (!GameManager.graphicsDeviceManager.IsFullScreen && !ShootingInfo.saveInfo.windowMode))
                        {
                            GameManager.graphicsDeviceManager.ToggleFullScreen();
                        }

                        // Starts the closing fade back to TITLE.
                        waitCnt = 0;
                        changeEffect = 0;
                        changeInFlag = false;

                    }
                }


            }
            else if (mode == PRACTICE)
            {

                // Practice list: rows 0–4 are stages 1–5, and row 5 is Back. After the overlay
                // fade, alpha fades the list in (needed when coming back from START), and input
                // waits until it reaches 255.
                if (changeEffect < 180)
                {
                    changeEffect += 15;
                    if (!changeInFlag && changeEffect > 150)
                    {
                        mode = TITLE;
                        SoundManager.playSound("title", 1, true, 1.0f);
                    }
                }
                else if (alpha < 255)
                {
                    // From 0 the steps are 15, 30, …, 225, 240, then a snap to 255. alpha
                    // therefore ends exactly at 255, the value that paint and the input checks
                    // test for.
                    if (alpha >= 230)
                    {
                        alpha = 255;
                    }
                    else
                    {
                        alpha += 15;
                    }
                }
                else if (InputManager.inputInfo.uType || InputManager.inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex--;
                    if (configSelectIndex < 0)
                    {
                        configSelectIndex = 5;
                    }

                }
                else if (InputManager.inputInfo.dType || InputManager.inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex++;
                    if (configSelectIndex > 5)
                    {
                        configSelectIndex = 0;
                    }

                }
                else if (InputManager.inputInfo.lType || InputManager.inputInfo.lRepeat)
                {
                    // Only rows 1–4 (stages 2–5) have an adjustable element value, stored at index
                    // row − 1. Left lowers it by 1000 and clamps at 0, so 2500 becomes 1500, then
                    // 500, then 0.
                    if (configSelectIndex > 0 && 5 > configSelectIndex)
                    {
                        if (ShootingInfo.practiceElementPow[configSelectIndex - 1] == 0)
                        {
                            SoundManager.playSE("cursorSelectNone", true);
                        }
                        else
                        {
                            SoundManager.playSE("cursorSelect", true);
                            ShootingInfo.practiceElementPow[configSelectIndex - 1] -= 1000;
                            if (ShootingInfo.practiceElementPow[configSelectIndex - 1] < 0)
                            {
                                ShootingInfo.practiceElementPow[configSelectIndex - 1] = 0;
                            }
                        }
                    }
                    else if (configSelectIndex == 0)
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                    }

                }
                else if (InputManager.inputInfo.rType || InputManager.inputInfo.rRepeat)
                {
                    if (configSelectIndex > 0 && 5 > configSelectIndex)
                    {
                        // Right raises the value by 1000 and clamps it at the best value cleared
                        // for that stage. With a best of 2500, 2000 becomes 2500 rather than 3000,
                        // and the next press only plays the refusal sound.
                        if (ShootingInfo.practiceElementPow[configSelectIndex - 1] == ShootingInfo.saveInfo.maxClearElementPow[configSelectIndex - 1])
                        {
                            SoundManager.playSE("cursorSelectNone", true);
                        }
                        else
                        {
                            SoundManager.playSE("cursorSelect", true);
                            ShootingInfo.practiceElementPow[configSelectIndex - 1] += 1000;
                            if (ShootingInfo.practiceElementPow[configSelectIndex - 1] > ShootingInfo.saveInfo.maxClearElementPow[configSelectIndex - 1])
                            {
                                ShootingInfo.practiceElementPow[configSelectIndex - 1] = ShootingInfo.saveInfo.maxClearElementPow[configSelectIndex - 1];
                            }
                        }
                    }
                    else if (configSelectIndex == 0)
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                    }

                }
                else if (InputManager.inputInfo.b1Type)
                {

                    if (configSelectIndex == 5)
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                        waitCnt = 0;
                        changeEffect = 0;
                        changeInFlag = false;
                    }
                    else
                    {
                        // A stage is open when maxClearStage > row − 1. Stage 1 (row 0) is always
                        // open, stage 2 needs maxClearStage of at least 1, and so on. The row is
                        // stored in ShootingInfo.replaySelectIndex so that init and the START Back
                        // path can restore the cursor.
                        if (ShootingInfo.saveInfo.maxClearStage > configSelectIndex - 1)
                        {
                            SoundManager.playSE("cursorSelectExe", true);
                            practiceStartFlag = true;
                            ShootingInfo.replaySelectIndex = configSelectIndex;
                            // Stage 1 has no element setting, so it always starts with 0.
                            practiceElementPow = (configSelectIndex == 0) ? 0 : ShootingInfo.practiceElementPow[configSelectIndex - 1];
                            practiceStage = configSelectIndex + 1;

                            SoundManager.playSE("cursorSelectExe", true);
                            // Goes to the shared type screen without an overlay fade. changeEffect
                            // is still 180, so START accepts input at once.
                            mode = START;
                            alpha = 0;
                            configSelectIndex = 0;
                        }
                        else
                        {
                            SoundManager.playSE("cursorSelectNone", true);
                        }
                    }
                }
                else if (InputManager.inputInfo.b2Type)
                {
                    SoundManager.playSE("cursorSelectNone", true);
                    waitCnt = 0;
                    changeEffect = 0;
                    changeInFlag = false;
                }
            }
            else if (mode == REPLAY)
            {
                // Replay list: rows 0–9 are the slots of the current page, and row 10 is Back.
                // Left and right turn pages 0–9 with wrap.
                if (changeEffect < 180)
                {
                    changeEffect += 15;
                    if (!changeInFlag && changeEffect > 150)
                    {
                        mode = TITLE;
                        SoundManager.playSound("title", 1, true, 1.0f);
                    }
                }
                else if (alpha < 255)
                {
                    if (alpha >= 230)
                    {
                        alpha = 255;
                    }
                    else
                    {
                        alpha += 15;
                    }
                }
                else if (InputManager.inputInfo.uType || InputManager.inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex--;
                    if (configSelectIndex < 0)
                    {
                        configSelectIndex = 10;
                    }

                }
                else if (InputManager.inputInfo.dType || InputManager.inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    configSelectIndex++;
                    if (configSelectIndex > 10)
                    {
                        configSelectIndex = 0;
                    }

                }
                else if (InputManager.inputInfo.lType || InputManager.inputInfo.lRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    replayPage--;
                    if (replayPage < 0)
                    {
                        replayPage = 9;
                    }
                }
                else if (InputManager.inputInfo.rType || InputManager.inputInfo.rRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    replayPage++;
                    if (replayPage > 9)
                    {
                        replayPage = 0;
                    }
                }
                else if (InputManager.inputInfo.b1Type)
                {
                    if (configSelectIndex == 10)
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                        waitCnt = 0;
                        changeEffect = 0;
                        changeInFlag = false;
                    }
                    else
                    {
                        bool replayDataFlag = false;
                        // Slot to file: page 3, row 4 gives replayNo 34 and the file
                        // replay\replay_34. The D2 format pads single digits, so page 0, row 7
                        // reads replay_07.
                        replayNo = replayPage * 10 + configSelectIndex;

                        // A missing file, or any exception while opening or deserializing, leaves
                        // replayDataFlag false, and the choice is refused with a sound.
                        // SaveDataBinder, set as the formatter's binder, maps the type names
                        // stored in the stream to types.
                        try
                        {

                            if (File.Exists("replay\\" + "replay_" + string.Format("{0:D2}", replayNo)))
                            {
                                using FileStream file = new FileStream("replay\\" + "replay_" + string.Format("{0:D2}", replayNo), FileMode.Open, FileAccess.Read);
                                BinaryFormatter formatter = new BinaryFormatter();
                                formatter.Binder = new SaveDataBinder();
                                ReplayData readData = (ReplayData)formatter.Deserialize(file);
                                file.Close();

                                // The loaded replay is kept in ShootingInfo, where REPLAY_STAGE
                                // and the replay run read it.
                                ShootingInfo.replayData = readData;
                                replayDataFlag = true;
                            }

                        }
                        catch (Exception)
                        {

                        }

                        if (replayDataFlag)
                        {
                            SoundManager.playSE("cursorSelectExe", true);
                            mode = REPLAY_STAGE;
                            alpha = 0;
                            stageSelectIndex = 0;
                        }
                        else
                        {
                            SoundManager.playSE("cursorSelectNone", true);
                        }
                    }
                }
                else if (InputManager.inputInfo.b2Type)
                {
                    SoundManager.playSE("cursorSelectNone", true);
                    waitCnt = 0;
                    changeEffect = 0;
                    changeInFlag = false;
                }
            }
            else if (mode == REPLAY_STAGE)
            {
                // Stage list for the loaded replay. It has no overlay fade of its own; the overlay
                // keeps whatever level changeEffect had, which is 180 on normal entry.
                if (alpha < 255)
                {
                    if (alpha >= 230)
                    {
                        alpha = 255;
                    }
                    else
                    {
                        alpha += 15;
                    }
                }
                else if (InputManager.inputInfo.uType || InputManager.inputInfo.uRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    stageSelectIndex--;
                    if (stageSelectIndex < 0)
                    {
                        stageSelectIndex = 5;
                    }
                }
                else if (InputManager.inputInfo.dType || InputManager.inputInfo.dRepeat)
                {
                    SoundManager.playSE("cursorSelect", true);
                    stageSelectIndex++;
                    if (stageSelectIndex > 5)
                    {
                        stageSelectIndex = 0;
                    }
                }
                else if (InputManager.inputInfo.b1Type)
                {
                    if (stageSelectIndex == 5)
                    {
                        SoundManager.playSE("cursorSelectNone", true);
                        alpha = 0;
                        mode = REPLAY;
                    }
                    else
                    {

                        // A practice replay holds one stage, so only stage reachStage can be
                        // played; a normal replay allows every stage from 1 to reachStage. For
                        // example, reachStage 3 opens stages 1–3 in a normal replay but only stage
                        // 3 in a practice replay.
                        if ((ShootingInfo.replayData.placticeFlag && (stageSelectIndex + 1) == ShootingInfo.replayData.reachStage)
                          || (!ShootingInfo.replayData.placticeFlag && (stageSelectIndex + 1) <= ShootingInfo.replayData.reachStage))
                        {
                            SoundManager.playSE("cursorSelectExe", true);
                            // Saves the slot, page and stage cursor so init can reopen this screen
                            // after the replay run.
                            ShootingInfo.replaySelectIndex = configSelectIndex;
                            ShootingInfo.replayPage = replayPage;
                            ShootingInfo.replayStageIndex = stageSelectIndex;

                            ShootingInfo.initStageData(ShootingInfo.replayData.playerType, ShootingInfo.MODE_REPLAY, stageSelectIndex + 1, 0);
                            GameManager.next(new ShootingGameCanvas(), "");

                        }
                        else
                        {
                            SoundManager.playSE("cursorSelectNone", true);
                        }
                    }
                }
                else if (InputManager.inputInfo.b2Type)
                {
                    SoundManager.playSE("cursorSelectNone", true);
                    // Back to the replay list, with the list fading in again. changeEffect is
                    // untouched, so the overlay stays dark.
                    alpha = 0;
                    mode = REPLAY;
                }

            }
            

            // Particle update. Each live slot moves up by its speed, rebuilds its trail, swings
            // its alpha and shrinks. It frees itself once it is above y = −30 or its scale goes
            // negative.
            if (tamaMode) {
                for (int i = 0; i < tama_isUse.Length; i++) {
                    if (tama_isUse[i]) {
                        tama_posY[i] -= tama_speed[i];

                        for (int oldCnt = 0; oldCnt < 5; oldCnt++) {
                            // Trail point k sits k + 1 speed steps below the particle, where it
                            // would have been k + 1 frames ago at constant speed. With speed 10 at
                            // y 300, the points are at 310, 320, 330, 340 and 350.
                            tama_oldPos[i][oldCnt].Y = tama_posY[i] + tama_speed[i] * (1+oldCnt);
                            tama_oldPos[i][oldCnt].X = tama_posX[i];
                        }

                        if (tama_alphaFlag[i]) {
                            // Alpha rises by 3 until it passes 220, then falls by 3 until it drops
                            // below 80. Starting from 80 that gives 221 at the top and 77 at the
                            // bottom, both within byte range for the cast in paint.
                            tama_alpha[i] += 3;
                            if (tama_alpha[i] > 220) {
                                tama_alphaFlag[i] = false;
                            }
                        } else {
                            tama_alpha[i] -= 3;
                            if (tama_alpha[i] < 80) {
                                tama_alphaFlag[i] = true;
                            }
                        }

                        tama_scale[i] -= 0.01f;

                        // Shrinking by 0.01 per frame usually frees a slot first. A scale of 0.4
                        // lasts 41 frames, while even the slowest speed of 3 needs about 220
                        // frames to rise from 630 to −30.
                        if (tama_posY[i] < -30 || tama_scale[i] < 0) {
                            tama_isUse[i] = false;
                        }
                    }
                }

                // At most one particle spawns per frame, into the first free slot. It starts just
                // below the 600-pixel screen at y 630, between x 20 and 780. If all 50 slots are
                // live, the spawn is skipped.
                if (Util.randInt(100) > 90) {
                    for (int i = 0; i < tama_isUse.Length; i++) {
                        if (!tama_isUse[i]) {
                            tama_posX[i] = Util.randFloat(20, 800 - 20);
                            tama_posY[i] = 600 + 30;
                            tama_speed[i] = Util.randFloat(3, 20);
                            tama_scale[i] = Util.randFloat(0.4f, 2.0f);
                            tama_alpha[i] = 80;
                            tama_alphaFlag[i] = true;

                            tama_isUse[i] = true;

                            // The trail is also filled at spawn, so the particle's first drawn
                            // frame does not use positions left over from the slot's earlier use.
                            for (int oldCnt = 0; oldCnt < 5; oldCnt++) {
                                tama_oldPos[i][oldCnt].Y = tama_posY[i] + tama_speed[i] * (1 + oldCnt);
                                tama_oldPos[i][oldCnt].X = tama_posX[i];
                            }

                            break;
                        }
                    }
                }
            }

            // Glow pulse: +2 until above 130, then −2 until below 3. Starting from 0 after the
            // intro, it swings between 2 and 132.
            if (whiteAlphaMode) {
                if (whiteAlphaFlag) {
                    whiteAlpha += 2;
                    if (whiteAlpha > 130) {
                        whiteAlphaFlag = false;
                    }
                } else {
                    whiteAlpha -= 2;
                    if (whiteAlpha < 3) {
                        whiteAlphaFlag = true;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the frame from the state that action set. During the intro it follows the same
        /// frame ranges. Afterwards it always draws the backdrop, logo and main menu, then the
        /// active submenu over them, darkened by an overlay whose opacity comes from changeEffect.
        /// </summary>
        public override void paint()
        {
            Sprite3D.begin(true);

            if (animationCnt < 230)
            {
                if (animationCnt <= 90)
                {
                    // Draws the masterWhite image over the whole screen with colour arguments 0,
                    // 0, 0, 255, giving a solid black backdrop behind the logo.
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                      GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                      0, 0, GameManager.screenWidth, GameManager.screenHeight,
                      0, 0, 0, 255, 0, 0, 0, 1, 1);

                    logoImage.draw(new Vector3(
                      backImage.width / 2, 160, 0
                      )
                     );
                }
                else if (animationCnt <= 120)
                {
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                      GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                      0, 0, GameManager.screenWidth, GameManager.screenHeight,
                      0, 0, 0, 255, 0, 0, 0, 1, 1);

                    logoImage.draw(new Vector3(
                      backImage.width / 2, 160, 0
                      )
                     );
                }
                else if (animationCnt <= 170)
                {
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                      GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                      0, 0, GameManager.screenWidth, GameManager.screenHeight,
                      0, 0, 0, 255, 0, 0, 0, 1, 1);

                    // The glow grows with whiteScale and is drawn before the logo, so the logo
                    // stays on top.
                    hilightImage.scale(whiteScale);

                    hilightImage.draw(new Vector3(
                      backImage.width / 2, backImage.height / 2, 0
                      )
                     );

                    logoImage.draw(new Vector3(
                      backImage.width / 2, 160, 0
                      )
                     );

                }
                else
                {
                    // Last intro stage: backdrop, particles without trails, the fading glow, the
                    // logo, and the menu text at menuAlpha.
                    backImage.draw(new Vector3(
                      backImage.width / 2, backImage.height / 2, 0
                      )
                     );

                    for (int i = 0; i < tama_isUse.Length; i++)
                    {
                        if (tama_isUse[i])
                        {
                            // lightImage and hilightImage are single shared images. Their scale,
                            // alpha and blur stay as last set, so they are set again before every
                            // draw.
                            lightImage.scale(tama_scale[i]);
                            lightImage.draw(new Vector3(
                              tama_posX[i], tama_posY[i], 0
                              )
                             );


                            hilightImage.scale(tama_scale[i]);
                            hilightImage.alpha((byte)tama_alpha[i]);

                            hilightImage.draw(new Vector3(
                              tama_posX[i], tama_posY[i], 0
                              )
                             );

                        }
                    }
                    

                    hilightImage.scale(whiteScale);
                    hilightImage.alpha((byte)whiteAlpha);

                    hilightImage.draw(new Vector3(
                      backImage.width / 2, backImage.height / 2, 0
                      )
                     );

                    logoImage.draw(new Vector3(
                      backImage.width / 2, 160, 0
                      )
                     );

                    Sprite3D.drawString("Start",
                      GameManager.screenWidth / 2, 360,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Practice",
                      GameManager.screenWidth / 2, 400,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Replay",
                      GameManager.screenWidth / 2, 440,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Ranking",
                      GameManager.screenWidth / 2, 480,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Config",
                      GameManager.screenWidth / 2, 520,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Exit",
                      GameManager.screenWidth / 2, 560,
                      255, 255, 255, menuAlpha, 1.5f, Sprite3D.CENTER);

                }
            }
            else
            {

                // After the intro: the backdrop, then particles and glow only in TITLE (submenus
                // hide them), then the logo and the menu beneath any submenu overlay.
                backImage.draw(new Vector3(
                  backImage.width / 2, backImage.height / 2, 0
                  )
                 );

                if (mode == TITLE)
                {
                    for (int i = 0; i < tama_isUse.Length; i++)
                    {
                        if (tama_isUse[i])
                        {
                            // Each particle is drawn with a five-point trail from tama_oldPos: the
                            // plain light first, then the pulsing highlight over it at the same
                            // scale.
                            lightImage.blur(tama_oldPos[i], 5);
                            lightImage.scale(tama_scale[i]);
                            lightImage.draw(new Vector3(
                              tama_posX[i], tama_posY[i], 0
                              )
                             );



                            hilightImage.blur(tama_oldPos[i], 5);

                            hilightImage.scale(tama_scale[i]);

                            hilightImage.alpha((byte)tama_alpha[i]);

                            hilightImage.draw(new Vector3(
                              tama_posX[i], tama_posY[i], 0
                              )
                             );

                        }
                    }


                    // Clears the trail left by the last particle before the shared highlight image
                    // is reused for the central glow.
                    hilightImage.blur(null, 0);

                    hilightImage.scale(whiteScale);

                    hilightImage.alpha((byte)whiteAlpha);

                    hilightImage.draw(new Vector3(
                      backImage.width / 2, backImage.height / 2, 0
                      )
                     );
                }

                logoImage.draw(new Vector3(
                  backImage.width / 2, 160, 0
                  )
                 );

                // A red, translucent bar 30 pixels high behind the selected row. y = 360 + 40 ×
                // selectIndex lands on the text rows from 360 to 560.
                Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                  GameManager.screenWidth / 2, 360 + 40 * selectIndex,
                  0, 0, GameManager.screenWidth, 30,
                  255, 0, 0, 150, 0, 0, 0, 1, 1);

                Sprite3D.drawString("Start",
                  GameManager.screenWidth / 2, 360,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                Sprite3D.drawString("Practice",
                  GameManager.screenWidth / 2, 400,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                Sprite3D.drawString("Replay",
                  GameManager.screenWidth / 2, 440,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                Sprite3D.drawString("Ranking",
                  GameManager.screenWidth / 2, 480,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                Sprite3D.drawString("Config",
                  GameManager.screenWidth / 2, 520,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                Sprite3D.drawString("Exit",
                  GameManager.screenWidth / 2, 560,
                  255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                // Version text, right-aligned near the bottom-right corner of the 800×600 screen.
                Sprite3D.drawString("Ver." + GameManager.VERSION,
                  800 - 10, 590,
                  255, 255, 255, 255, 1f, Sprite3D.RIGHT);

                // Submenu overlay. While opening, its opacity is changeEffect capped at 180. While
                // closing it is 180 − changeEffect, fading from 165 to 30 before action switches
                // to TITLE, which draws no overlay. Submenu content appears only once changeEffect
                // reaches 180.
                if (mode == CONFIG)
                {
                    if (changeInFlag)
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);
                    }
                    else
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (byte)(180 - changeEffect), 0, 0, 0, 1, 1);

                    }

                    if (changeEffect >= 180)
                    {

                        // The bar's y = 50 + 40 × row matches the config rows drawn from 50 to
                        // 370.
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                          GameManager.screenWidth / 2, 50 + 40 * configSelectIndex,
                          0, 0, GameManager.screenWidth, 30,
                          255, 0, 0, 150, 0, 0, 0, 1, 1);

                        Sprite3D.drawString("Screen Mode",
                          50, 50,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        byte cR, cG, cB;

                        // In each pair, the active choice is drawn red and the other white.
                        if (ShootingInfo.saveInfo.windowMode)
                        {
                            cR = 255;
                            cG = 0;
                            cB = 0;
                        }
                        else
                        {
                            cR = 255;
                            cG = 255;
                            cB = 255;
                        }

                        Sprite3D.drawString("Window",
                          380, 50,
                          cR, cG, cB, 255, 1.5f, Sprite3D.LEFT);

                        if (!ShootingInfo.saveInfo.windowMode)
                        {
                            cR = 255;
                            cG = 0;
                            cB = 0;
                        }
                        else
                        {
                            cR = 255;
                            cG = 255;
                            cB = 255;
                        }

                        Sprite3D.drawString("FullScreen",
                          530, 50,
                          cR, cG, cB, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Boss Talk",
                          50, 50 + 40,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        if (ShootingInfo.saveInfo.bossTalk)
                        {
                            cR = 255;
                            cG = 0;
                            cB = 0;
                        }
                        else
                        {
                            cR = 255;
                            cG = 255;
                            cB = 255;
                        }

                        Sprite3D.drawString("On",
                          380, 50 + 40,
                          cR, cG, cB, 255, 1.5f, Sprite3D.LEFT);

                        if (!ShootingInfo.saveInfo.bossTalk)
                        {
                            cR = 255;
                            cG = 0;
                            cB = 0;
                        }
                        else
                        {
                            cR = 255;
                            cG = 255;
                            cB = 255;
                        }

                        Sprite3D.drawString("Off",
                          530, 50 + 40,
                          cR, cG, cB, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Key Config",
                          50, 130,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Shot1",
                          380, 130,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        // Bindings are shown as the raw button numbers stored in saveInfo.
                        Sprite3D.drawString("Button_" + ShootingInfo.saveInfo.keyConfigB1,
                          530, 130,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Shot2",
                          380, 170,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Button_" + ShootingInfo.saveInfo.keyConfigB2,
                          530, 170,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Magic",
                          380, 210,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Button_" + ShootingInfo.saveInfo.keyConfigB3,
                          530, 210,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Bomb",
                          380, 250,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Button_" + ShootingInfo.saveInfo.keyConfigB4,
                          530, 250,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Pause",
                          380, 290,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Button_" + ShootingInfo.saveInfo.keyConfigB5,
                          530, 290,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Setting Reset",
                          50, 330,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Exit",
                          50, 370,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        // One help image per row group: row 0, row 1, binding rows 2–6, and row 7;
                        // row 8 has none. The point is given as the image centre, so subtracting
                        // half the width right-aligns the image 20 pixels inside x = 800.
                        if (configSelectIndex == 0)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("configMsg1").image,
                              800 - 20 - (GameImageSourceMap.sub.get("configMsg1").width / 2), 600 - 20);
                        }
                        else if (configSelectIndex == 1)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("configMsg2").image,
                              800 - 20 - (GameImageSourceMap.sub.get("configMsg2").width / 2), 600 - 20);

                        }
                        else if (configSelectIndex >= 2 && 6 >= configSelectIndex)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("configMsg3").image,
                              800 - 20 - (GameImageSourceMap.sub.get("configMsg3").width / 2), 600 - 20);

                        }
                        else if (configSelectIndex == 7)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("configMsg4").image,
                              800 - 20 - (GameImageSourceMap.sub.get("configMsg4").width / 2), 600 - 20);
                        }

                    }

                }
                else if (mode == START)
                {
                    if (changeInFlag)
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);
                    }
                    else
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (byte)(180 - changeEffect), 0, 0, 0, 1, 1);

                    }

                    if (changeEffect >= 180)
                    {

                        // The bar's y = 50 + 40 × row lands on TYPE A, TYPE B and Back.
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                          GameManager.screenWidth / 2, 50 + 40 * configSelectIndex,
                          0, 0, GameManager.screenWidth, 30,
                          255, 0, 0, 150, 0, 0, 0, 1, 1);

                        Sprite3D.drawString("TYPE A",
                          50, 50,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("TYPE B",
                          50, 50 + 40,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        Sprite3D.drawString("Back",
                          50, 50 + 80,
                          255, 255, 255, 255, 1.5f, Sprite3D.LEFT);

                        // The point is the image centre, so adding half the width and height puts
                        // the help image's top-left corner at (300, 160).
                        if (configSelectIndex == 0)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("type_select_msg_a").image,
                              300 + GameImageSourceMap.sub.get("type_select_msg_a").width / 2, 160 + GameImageSourceMap.sub.get("type_select_msg_a").height / 2);
                        }
                        else if (configSelectIndex == 1)
                        {
                            Sprite3D.drawImage(GameImageSourceMap.sub.get("type_select_msg_b").image,
                              300 + GameImageSourceMap.sub.get("type_select_msg_b").width / 2, 160 + GameImageSourceMap.sub.get("type_select_msg_b").height / 2);
                        }

                    }

                }
                else if (mode == RANKING)
                {
                    if (changeInFlag)
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);
                    }
                    else
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (byte)(180 - changeEffect), 0, 0, 0, 1, 1);

                    }

                    if (changeEffect >= 180)
                    {

                        Sprite3D.drawString("RANKING",
                          400, 50,
                          255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                        Sprite3D.drawString("Rank   Name       Score        Element    Stage",
                          400, 100,
                          255, 255, 255, 255, 1f, Sprite3D.CENTER);

                        // One line per hiScoreName entry, 40 pixels apart from y 130. Rank is
                        // padded to 2 digits, and score and element value to 13. hiStage 6 shows
                        // ALL instead of a stage number.
                        for (int i = 0; i < ShootingInfo.saveInfo.hiScoreName.Length; i++)
                        {
                            if (ShootingInfo.saveInfo.hiStage[i] == 6)
                            {
                                Sprite3D.drawString(
                                  " " + string.Format("{0:D2}", (i + 1)) + "  " +
                                  ShootingInfo.saveInfo.hiScoreName[i] + " " +
                                  string.Format("{0:D13}", ShootingInfo.saveInfo.hiScore[i]) + " " +
                                  string.Format("{0:D13}", ShootingInfo.saveInfo.hiElementPow[i]) +
                                  "  ALL ",

                                  400, 130 + 40 * i,
                                  255, 255, 255, 255, 1f, Sprite3D.CENTER);
                            }
                            else
                            {
                                Sprite3D.drawString(
                                  " " + string.Format("{0:D2}", (i + 1)) + "  " +
                                  ShootingInfo.saveInfo.hiScoreName[i] + " " +
                                  string.Format("{0:D13}", ShootingInfo.saveInfo.hiScore[i]) + " " +
                                  string.Format("{0:D13}", ShootingInfo.saveInfo.hiElementPow[i]) +
                                  "   " + ShootingInfo.saveInfo.hiStage[i] + "  ",

                                  400, 130 + 40 * i,
                                  255, 255, 255, 255, 1f, Sprite3D.CENTER);
                            }
                        }

                        Sprite3D.drawString("Prease PUSH BUTTON to TITLE",
                          400, 560,
                          255, 255, 255, 255, 1.5f, Sprite3D.CENTER);

                    }
                }
                else if (mode == PRACTICE)
                {
                    if (changeInFlag)
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);
                    }
                    else
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (byte)(180 - changeEffect), 0, 0, 0, 1, 1);

                    }

                    if (alpha == 255)
                    {
                        // Drawn only once alpha reaches 255, at 170 + 50 × row, so row 5 lands on
                        // Back at 420.
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                          GameManager.screenWidth / 2, 170 + 50 * configSelectIndex,
                          0, 0, GameManager.screenWidth, 30,
                          255, 0, 0, 150, 0, 0, 0, 1, 1);
                    }

                    Sprite3D.drawString("Select Practice Stage",
                          400, 50,
                          255, 255, 255, alpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("Element",
                      470, 50 + 70,
                      255, 255, 255, alpha, 1.5f, Sprite3D.CENTER);

                    byte c;

                    for (int i = 0; i < 5; i++)
                    {
                        // A stage row is drawn white when open and grey (80) otherwise, using the
                        // same maxClearStage > row − 1 test that action uses.
                        if (ShootingInfo.saveInfo.maxClearStage > i - 1)
                        {
                            c = 255;
                        }
                        else
                        {
                            c = 80;
                        }

                        Sprite3D.drawString("Stage " + (i + 1),
                          50, 170 + 50 * i,
                          c, c, c, alpha, 1.5f, Sprite3D.LEFT);

                        // Stage 1 always shows 0 and grey arrows, because it has no adjustable
                        // value.
                        Sprite3D.drawString(string.Format("{0:D13}", ((i == 0) ? (0) : ShootingInfo.practiceElementPow[i - 1])),
                          350, 170 + 50 * i,
                          c, c, c, alpha, 1.5f, Sprite3D.LEFT);

                        if (i != 0)
                        {
                            // Each arrow turns grey at its bound, left at 0 and right at the best
                            // cleared value, matching where action refuses with a sound.
                            if (ShootingInfo.practiceElementPow[i - 1] == 0)
                            {
                                c = 80;
                            }
                            else
                            {
                                c = 255;
                            }
                            Sprite3D.drawString("<",
                              300, 170 + 50 * i,
                              c, c, c, alpha, 1.5f, Sprite3D.LEFT);

                            if (ShootingInfo.practiceElementPow[i - 1] == ShootingInfo.saveInfo.maxClearElementPow[i - 1])
                            {
                                c = 80;
                            }
                            else
                            {
                                c = 255;
                            }

                            Sprite3D.drawString(">",
                              630, 170 + 50 * i,
                              c, c, c, alpha, 1.5f, Sprite3D.LEFT);
                        }
                        else
                        {
                            c = 80;
                            Sprite3D.drawString("<",
                              300, 170 + 50 * i,
                              c, c, c, alpha, 1.5f, Sprite3D.LEFT);
                            Sprite3D.drawString(">",
                              630, 170 + 50 * i,
                              c, c, c, alpha, 1.5f, Sprite3D.LEFT);
                        }

                    }


                    Sprite3D.drawString("Back",
                      50, 420,
                      255, 255, 255, alpha, 1.5f, Sprite3D.LEFT);

                }
                else if (mode == REPLAY)
                {
                    if (changeInFlag)
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);
                    }
                    else
                    {
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                          0, 0, GameManager.screenWidth, GameManager.screenHeight,
                          0, 0, 0, (byte)(180 - changeEffect), 0, 0, 0, 1, 1);

                    }

                    if (alpha == 255)
                    {
                        // The bar's y = 130 + 40 × row puts row 10 on BACK at 530.
                        Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                          GameManager.screenWidth / 2, 130 + 40 * configSelectIndex,
                          0, 0, GameManager.screenWidth, 30,
                          255, 0, 0, 150, 0, 0, 0, 1, 1);
                    }

                    Sprite3D.drawString("Select Replay",
                          400, 50,
                          255, 255, 255, alpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("No         Name            Timestamp      Type Stage",
                      400, 100,
                      255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                    for (int i = 0; i < 10; i++)
                    {
                        // Entries come from ShootingInfo.replayIndexData at page × 10 + i, the
                        // same numbering as the replay files, so the list is shown without opening
                        // any file.
                        int replayPageNo = i + replayPage * (10);
                        if (ShootingInfo.replayIndexData[replayPageNo].use)
                        {
                            string pType = "";
                            string stage = "";
                            // Player type letters: TYPE_A gives A, TYPE_B gives B, and any other
                            // value gives C. The stage column reads Pr n for practice, ALL for
                            // stage 6, and St n otherwise.
                            switch (ShootingInfo.replayIndexData[replayPageNo].playerType)
                            {
                                case ShootingInfo.TYPE_A:
                                    pType = "A";
                                    break;
                                case ShootingInfo.TYPE_B:
                                    pType = "B";
                                    break;
                                default:
                                    pType = "C";
                                    break;
                            }

                            if (ShootingInfo.replayIndexData[replayPageNo].placticeFlag)
                            {
                                stage = "Pr " + ShootingInfo.replayIndexData[replayPageNo].stage;
                            }
                            else
                            {
                                if (ShootingInfo.replayIndexData[replayPageNo].stage == 6)
                                {
                                    stage = " ALL";
                                }
                                else
                                {
                                    stage = "St " + ShootingInfo.replayIndexData[replayPageNo].stage;
                                }
                            }

                            Sprite3D.drawString(
                              string.Format("{0:D2}", replayPageNo) + "   " +
                              ShootingInfo.replayIndexData[replayPageNo].name + " " +
                              ShootingInfo.replayIndexData[replayPageNo].timestamp + "   " +
                              pType + "   " + stage,

                              400, 130 + 40 * i,
                              255, 255, 255, alpha, 1f, Sprite3D.CENTER);
                        }
                        else
                        {
                            Sprite3D.drawString(
                              string.Format("{0:D2}", replayPageNo) + "   NO DATA          ----/--/-- --:--:--           ",

                              400, 130 + 40 * i,
                              255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                        }

                    }

                    Sprite3D.drawString("BACK                                                ",
                      400, 530,
                      255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                    // The page is shown 1-based, so replayPage 0 reads Page 01.
                    Sprite3D.drawString("                                        < Page " + string.Format("{0:D2}", replayPage + 1)  +" >",
                      400, 570,
                      255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                }
                else if (mode == REPLAY_STAGE)
                {
                    // The overlay uses changeEffect capped at 180 and has no closing branch,
                    // because leaving this mode goes to REPLAY rather than straight to TITLE.
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image, GameManager.screenWidth / 2, GameManager.screenHeight / 2,
                      0, 0, GameManager.screenWidth, GameManager.screenHeight,
                      0, 0, 0, (changeEffect > 180 ? (byte)180 : (byte)changeEffect), 0, 0, 0, 1, 1);

                    Sprite3D.drawString("Select Replay Stage",
                          400, 220,
                          255, 255, 255, alpha, 1.5f, Sprite3D.CENTER);

                    Sprite3D.drawString("No         Name            Timestamp      Type Stage",
                      400, 260,
                      255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                    string pType = "";
                    switch (ShootingInfo.replayData.playerType)
                    {
                        case ShootingInfo.TYPE_A:
                            pType = "A";
                            break;
                        case ShootingInfo.TYPE_B:
                            pType = "B";
                            break;
                        default:
                            pType = "C";
                            break;
                    }

                    string stage = "";

                    if (ShootingInfo.replayData.placticeFlag)
                    {
                        stage = "Pr " + ShootingInfo.replayData.reachStage;
                    }
                    else
                    {
                        if (ShootingInfo.replayData.reachStage == 6)
                        {
                            stage = " ALL";
                        }
                        else
                        {
                            stage = "St " + ShootingInfo.replayData.reachStage;
                        }
                    }

                    // Header line for the loaded replay, numbered by replayNo and built with the
                    // same labels as the REPLAY list.
                    Sprite3D.drawString(
                        string.Format("{0:D2}", replayNo) + "   " +
                        ShootingInfo.replayData.name + " " +
                        ShootingInfo.replayData.timestamp + "   " +
                        pType + "   " + stage,

                        400, 260 + 30,
                        255, 255, 255, alpha, 1f, Sprite3D.CENTER);

                    // The bar's y = 340 + 40 × stageSelectIndex puts index 5 on Back at 540.
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,
                      GameManager.screenWidth / 2, 340 + 40 * stageSelectIndex,
                      0, 0, GameManager.screenWidth, 30,
                      255, 0, 0, 150, 0, 0, 0, 1, 1);


                    for (int i = 0; i < 5; i++)
                    {
                        // The same playability test as in action, so the grey rows are exactly the
                        // ones action refuses.
                        if ((ShootingInfo.replayData.placticeFlag && (i + 1) == ShootingInfo.replayData.reachStage)
                            || (!ShootingInfo.replayData.placticeFlag && (i + 1) <= ShootingInfo.replayData.reachStage))
                        {
                            Sprite3D.drawString("Stage " + (i + 1),
                              100, 340 + 40 * i,
                              255, 255, 255, alpha, 1.5f, Sprite3D.LEFT);
                        }
                        else
                        {

                            Sprite3D.drawString("Stage " + (i + 1),
                              100, 340 + 40 * i,
                              80, 80, 80, alpha, 1.5f, Sprite3D.LEFT);

                        }
                    }

                    Sprite3D.drawString("Back",
                      100, 340 + 40 * 5,
                      255, 255, 255, alpha, 1.5f, Sprite3D.LEFT);


                }
            }


            Sprite3D.end();
        }

        /// <summary>
        /// Releases every GameImage, clears the sub map that init filled, and disposes the sound
        /// set that initSound named.
        /// </summary>
        public override void destroy()
        {
            GameImage.disposeAll();
            GameImageSourceMap.sub.clear();

            SoundManager.dispose();

        }

    }
}
