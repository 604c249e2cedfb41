/*
 * Runs a game's top-level loop and its changes between screens (canvases), all through static
 * state. init records the window geometry and graphics objects, loads shared master images, and
 * starts the drawing, effect and input subsystems. It then hands the first canvas to next. next
 * records the target canvas and starts a background thread running runInit, which waits for the
 * fade-out to end, disposes of the old canvas and its content, and initialises the new one.
 * Meanwhile action and paint, called each frame, step a four-state transition on changeEffectFlag
 * and swap in the new canvas only once runInit has cleared initFlag.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;

using drarira.game_object;
using drarira.game_object.image;
using drarira.canvas;
using drarira.input;
using drarira.effect;
using drarira.graphics;
using drarira.sound;
using drarira.util;
using Microsoft.Xna.Framework.Input;

namespace drarira.manager{
    /// <summary>
    /// Every member is static, so there is one shared manager per process. init has to run before
    /// action or paint, because both use the images, devices and state that init sets up.
    /// </summary>
    public class GameManager{
        public const string VERSION = "1.0.2";

        /// <summary>
        /// Transition states held in changeEffectFlag. A normal change cycles OUT, WAIT, IN, NONE.
        /// The "init" change skips both fades and goes from WAIT straight to NONE.
        /// </summary>
        public const int CHANGE_EFFECT_NONE = 0;
        public const int CHANGE_EFFECT_IN = 1;
        public const int CHANGE_EFFECT_OUT = 2;
        public const int CHANGE_EFFECT_WAIT = 3;
        
        /// <summary>
        /// Position and size as passed to init. The drawing in this class uses screenWidth and
        /// screenHeight, taken from the viewport, instead.
        /// </summary>
        public static int width = 0;
        public static int height = 0;
        public static int x = 0;
        public static int y = 0;
        public static float fps = 60.0f;

        /// <summary>
        /// next and action write this on the game thread, and runInit polls it on the loader
        /// thread, spinning while it equals CHANGE_EFFECT_OUT.
        /// </summary>
        public static int changeEffectFlag = CHANGE_EFFECT_NONE;
        /// <summary>
        /// next sets this to true before the loader thread starts, and runInit clears it after
        /// nextCanvas.init returns. action's WAIT state keeps showing the loading screen until it
        /// reads false.
        /// </summary>
        public static bool initFlag = false;

        /// <summary>
        /// canvas is the active screen that receives action and paint. nextCanvas is the pending
        /// screen: it is initialised on the loader thread and becomes canvas in action's WAIT
        /// state.
        /// </summary>
        public static GameCanvas canvas;
        public static GameCanvas nextCanvas;

        /// <summary>
        /// The transition kind passed to next. Only the value "init" is tested, and it selects the
        /// path with no fade.
        /// </summary>
        public static string effectDiv;
        /// <summary>
        /// Divisor for the fade step. In integer arithmetic 255 / 20 is 12, so each frame moves the
        /// overlay by 12. The fade lasts 22 counted frames, because 12 * 22 = 264 is the first
        /// product at or above 255.
        /// </summary>
        private static int effectTime = 20;

        public static float screenWidth = 0;
        public static float screenHeight = 0;

        public static ContentManager masterContent;
        public static bool masterContentInitFlag = false;

        /// <summary>
        /// Holds the current canvas's assets. runInit unloads and replaces it along with the old
        /// canvas, while masterContent keeps the shared images loaded across screen changes.
        /// </summary>
        public static ContentManager canvasContent;
        public static GraphicsDevice graphicsDevice;
        public static GameWindow window;
        public static GameServiceContainer services;
        public static GraphicsDeviceManager graphicsDeviceManager;

        public static SpriteBatch spriteBatch;
        public static SpriteFont mcNormalFont;

        /// <summary>
        /// Frame counter shared by both fades. It counts up from 0 during OUT, then during IN
        /// counts back down to 0 from wherever OUT left it.
        /// </summary>
        private static int effectCnt = 0;
        private static RenderTarget2D offScreen;
        public static Texture2D offTex;
        private static Rectangle offRect;

        public static KeyboardInputDevice keyboardInputDevice;
        public static DirectXPadInputDevice directXPadInputDevice;
        public static XboxInputDevice xboxInputDevice;

        /// <summary>
        /// Called once to start the manager. The master images are registered before next is called
        /// at the end, because next's "init" path reads "masterParticle" straight away.
        /// </summary>
        public static void init(int x,int y,int w,int h,GameCanvas initCanvas,ContentManager content,GraphicsDevice graphicsDevice,
            GameWindow window,GameServiceContainer services,GraphicsDeviceManager graphicsDeviceManager){
            GameManager.width = w;
            GameManager.height = h;
            GameManager.x = x;
            GameManager.y = y;
            masterContent = content;
            GameManager.graphicsDevice = graphicsDevice;
            GameManager.window = window;
            GameManager.services = services;
            GameManager.graphicsDeviceManager = graphicsDeviceManager;

            // Full-screen overlays and the loading screen are sized from the viewport, not from
            // the w and h arguments.
            screenWidth = graphicsDevice.Viewport.Width;
            screenHeight = graphicsDevice.Viewport.Height;
            GameManager.spriteBatch = new SpriteBatch(graphicsDevice);

            //画面中にない画像
            GameImageSourceMap.master.add("masterWhite",new GameImageSource(masterContent.Load<Texture2D>("white")));
            GameImageSourceMap.master.add("masterParticle",new GameImageSource(masterContent.Load<Texture2D>("masterParticle")));
            GameImageSourceMap.master.add("masterParticleBlood", new GameImageSource(masterContent.Load<Texture2D>("masterParticleBlood")));
            
            //BitmapFont
            GameImageSourceMap.master.add("font_!", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 0, 0, 13, 22));
            // Glyphs are cut from one sheet in 13 by 22 pixel cells, 20 per row. x runs 0, 13,
            // ..., 247 and y steps by 22 per row, so "font_5", the 21st entry, wraps to (0, 22).
            // Each key is "font_" followed by the character.
            GameImageSourceMap.master.add("font_\"", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 13, 0, 13, 22));
            GameImageSourceMap.master.add("font_#", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 26, 0, 13, 22));
            GameImageSourceMap.master.add("font_$", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 39, 0, 13, 22));
            GameImageSourceMap.master.add("font_%", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 52, 0, 13, 22));
            GameImageSourceMap.master.add("font_&", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 65, 0, 13, 22));
            GameImageSourceMap.master.add("font_'", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 78, 0, 13, 22));
            GameImageSourceMap.master.add("font_(", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 91, 0, 13, 22));
            GameImageSourceMap.master.add("font_)", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 104, 0, 13, 22));
            GameImageSourceMap.master.add("font_*", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 117, 0, 13, 22));
            GameImageSourceMap.master.add("font_+", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 130, 0, 13, 22));
            GameImageSourceMap.master.add("font_,", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 143, 0, 13, 22));
            GameImageSourceMap.master.add("font_-", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 156, 0, 13, 22));
            GameImageSourceMap.master.add("font_.", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 169, 0, 13, 22));
            GameImageSourceMap.master.add("font_/", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 182, 0, 13, 22));
            GameImageSourceMap.master.add("font_0", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 195, 0, 13, 22));
            GameImageSourceMap.master.add("font_1", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 208, 0, 13, 22));
            GameImageSourceMap.master.add("font_2", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 221, 0, 13, 22));
            GameImageSourceMap.master.add("font_3", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 234, 0, 13, 22));
            GameImageSourceMap.master.add("font_4", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 247, 0, 13, 22));
            GameImageSourceMap.master.add("font_5", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 0, 22, 13, 22));
            GameImageSourceMap.master.add("font_6", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 13, 22, 13, 22));
            GameImageSourceMap.master.add("font_7", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 26, 22, 13, 22));
            GameImageSourceMap.master.add("font_8", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 39, 22, 13, 22));
            GameImageSourceMap.master.add("font_9", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 52, 22, 13, 22));
            GameImageSourceMap.master.add("font_:", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 65, 22, 13, 22));
            GameImageSourceMap.master.add("font_;", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 78, 22, 13, 22));
            GameImageSourceMap.master.add("font_<", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 91, 22, 13, 22));
            GameImageSourceMap.master.add("font_=", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 104, 22, 13, 22));
            GameImageSourceMap.master.add("font_>", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 117, 22, 13, 22));
            GameImageSourceMap.master.add("font_?", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 130, 22, 13, 22));
            GameImageSourceMap.master.add("font_@", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 143, 22, 13, 22));
            GameImageSourceMap.master.add("font_A", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 156, 22, 13, 22));
            GameImageSourceMap.master.add("font_B", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 169, 22, 13, 22));
            GameImageSourceMap.master.add("font_C", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 182, 22, 13, 22));
            GameImageSourceMap.master.add("font_D", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 195, 22, 13, 22));
            GameImageSourceMap.master.add("font_E", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 208, 22, 13, 22));
            GameImageSourceMap.master.add("font_F", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 221, 22, 13, 22));
            GameImageSourceMap.master.add("font_G", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 234, 22, 13, 22));
            GameImageSourceMap.master.add("font_H", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 247, 22, 13, 22));
            GameImageSourceMap.master.add("font_I", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 0, 44, 13, 22));
            GameImageSourceMap.master.add("font_J", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 13, 44, 13, 22));
            GameImageSourceMap.master.add("font_K", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 26, 44, 13, 22));
            // A few glyphs (L, O, l, o, s) use a rectangle one pixel narrower or shorter than the
            // cell, or shifted down by one pixel.
            GameImageSourceMap.master.add("font_L", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 39, 44, 12, 21));
            GameImageSourceMap.master.add("font_M", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 52, 44, 13, 22));
            GameImageSourceMap.master.add("font_N", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 65, 44, 13, 22));
            GameImageSourceMap.master.add("font_O", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 78, 45, 13, 21));
            GameImageSourceMap.master.add("font_P", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 91, 44, 13, 22));
            GameImageSourceMap.master.add("font_Q", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 104, 44, 13, 22));
            GameImageSourceMap.master.add("font_R", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 117, 44, 13, 22));
            GameImageSourceMap.master.add("font_S", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 130, 44, 13, 22));
            GameImageSourceMap.master.add("font_T", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 143, 44, 13, 22));
            GameImageSourceMap.master.add("font_U", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 156, 44, 13, 22));
            GameImageSourceMap.master.add("font_V", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 169, 44, 13, 22));
            GameImageSourceMap.master.add("font_W", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 182, 44, 13, 22));
            GameImageSourceMap.master.add("font_X", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 195, 44, 13, 22));
            GameImageSourceMap.master.add("font_Y", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 208, 44, 13, 22));
            GameImageSourceMap.master.add("font_Z", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 221, 44, 13, 22));
            GameImageSourceMap.master.add("font_[", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 234, 44, 13, 22));
            GameImageSourceMap.master.add("font_]", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 0, 66, 13, 22));
            GameImageSourceMap.master.add("font_^", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 13, 66, 13, 22));
            GameImageSourceMap.master.add("font__", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 26, 66, 13, 22));
            GameImageSourceMap.master.add("font_`", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 39, 66, 13, 22));
            GameImageSourceMap.master.add("font_a", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 52, 66, 13, 22));
            GameImageSourceMap.master.add("font_b", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 65, 66, 13, 22));
            GameImageSourceMap.master.add("font_c", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 78, 66, 13, 22));
            GameImageSourceMap.master.add("font_d", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 91, 66, 13, 22));
            GameImageSourceMap.master.add("font_e", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 104, 66, 13, 22));
            GameImageSourceMap.master.add("font_f", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 117, 66, 13, 22));
            GameImageSourceMap.master.add("font_g", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 130, 66, 13, 22));
            GameImageSourceMap.master.add("font_h", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 143, 66, 13, 22));
            GameImageSourceMap.master.add("font_i", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 156, 66, 13, 22));
            GameImageSourceMap.master.add("font_j", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 169, 66, 13, 22));
            GameImageSourceMap.master.add("font_k", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 182, 66, 13, 22));
            GameImageSourceMap.master.add("font_l", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 195, 66, 12, 22));
            GameImageSourceMap.master.add("font_m", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 208, 66, 13, 22));
            GameImageSourceMap.master.add("font_n", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 221, 66, 13, 22));
            GameImageSourceMap.master.add("font_o", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 234, 67, 13, 21));
            GameImageSourceMap.master.add("font_p", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 247, 66, 13, 22));
            GameImageSourceMap.master.add("font_q", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 0, 88, 13, 22));
            GameImageSourceMap.master.add("font_r", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 13, 88, 13, 22));
            GameImageSourceMap.master.add("font_s", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 26, 89, 13, 21));
            GameImageSourceMap.master.add("font_t", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 39, 88, 13, 22));
            GameImageSourceMap.master.add("font_u", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 52, 88, 13, 22));
            GameImageSourceMap.master.add("font_v", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 65, 88, 13, 22));
            GameImageSourceMap.master.add("font_w", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 78, 88, 13, 22));
            GameImageSourceMap.master.add("font_x", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 91, 88, 13, 22));
            GameImageSourceMap.master.add("font_y", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 104, 88, 13, 22));
            GameImageSourceMap.master.add("font_z", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 117, 88, 13, 22));
            GameImageSourceMap.master.add("font_{", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 130, 88, 13, 22));
            GameImageSourceMap.master.add("font_}", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 156, 88, 13, 22));
            GameImageSourceMap.master.add("font_~", new GameImageSource(masterContent.Load<Texture2D>("sprite_font"), 169, 88, 13, 22));
            
            // The fade counter starts at zero. The subsystems below are initialised before next
            // runs, since next's "init" path immediately sets up particles.
            GameManager.effectCnt = 0;
            Sprite3D.init();
            SimpleGraphics.init();
            AllEffect.init();
            ParticleEffect.init();

            // Each device is kept in a field and also registered with InputManager, which action
            // polls once per frame through InputManager.input.
            GameManager.keyboardInputDevice = new KeyboardInputDevice();
            GameManager.directXPadInputDevice = new DirectXPadInputDevice();
            GameManager.xboxInputDevice = new XboxInputDevice();
            InputManager.regist(keyboardInputDevice);
            InputManager.regist(directXPadInputDevice);
            InputManager.regist(xboxInputDevice);

            GameManager.masterContentInitFlag = false;

            // randReset is called here and again in runInit, just before each canvas's init.
            Util.randReset();
            // The first screen uses the "init" transition, so no fade-out is drawn. canvas is
            // still null, and the OUT branch of paint calls canvas.paint().
            GameManager.next(initCanvas,"init");
        }

        /// <summary>
        /// Resets effectCnt so the fade-out starts from an empty overlay. initFlag is set before
        /// the loader thread starts, so action cannot promote nextCanvas before runInit has
        /// finished with it.
        /// </summary>
        public static void next(GameCanvas nextCanvas,string effectDiv){
            GameManager.initFlag = true;
            GameManager.effectCnt = 0;
            GameManager.effectDiv = effectDiv;
            GameManager.nextCanvas = nextCanvas;
            // "init" skips the fade-out. The loading-screen particles are set up here and the
            // state goes straight to WAIT, the same steps action takes when a fade-out ends.
            if(GameManager.effectDiv == "init"){
                ParticleEffect.clear();
                ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,640,530,270,360,200,3,10,1,8,2,10,10,-1);
                GameManager.changeEffectFlag = CHANGE_EFFECT_WAIT;
            }else{
                GameManager.changeEffectFlag = CHANGE_EFFECT_OUT;
            }

            // Each call starts a new thread, so loading runs alongside action and paint on the
            // calling thread.
            new System.Threading.Thread(GameManager.runInit).Start();
        }

        /// <summary>
        /// Runs on the loader thread. It polls every 10 ms until action leaves OUT. From then on
        /// neither action nor paint touches canvas in WAIT, so the old canvas can be destroyed
        /// while no frame is using it.
        /// </summary>
        public static void runInit(){

            while(changeEffectFlag == CHANGE_EFFECT_OUT){
                System.Threading.Thread.Sleep(10);
            }

            // On the first transition canvas is null and canvasContent has never been created, so
            // both destroy and Unload are skipped.
            if(canvas != null){
                canvas.destroy();
                //マスターコンテンツ以外を破棄
                canvasContent.Unload();
            }

            // Each canvas gets a fresh ContentManager rooted at "Content", so the next Unload
            // releases only that canvas's assets and leaves masterContent alone.
            canvasContent = new ContentManager(services,"Content");

            Util.randReset();
            nextCanvas.init(canvasContent);

            // Clearing this flag last tells action that nextCanvas is fully initialised and can be
            // promoted.
            GameManager.initFlag = false;
        }

        /// <summary>
        /// Per-frame update. Input is polled first in every state. canvas.action is not called in
        /// OUT or WAIT, so game logic pauses during the fade-out and the loading screen; sound
        /// still updates during OUT.
        /// </summary>
        public static void action(){
            InputManager.input();

            if(changeEffectFlag == GameManager.CHANGE_EFFECT_OUT){
                SoundManager.update();
                // effectCnt 0 through 21 gives products 0 through 252, so the counter keeps
                // climbing. At 22 the product is 264, so the fade-out ends after 22 counted
                // frames, on the 23rd call.
                if((255 / effectTime * effectCnt) < 255){
                    GameManager.effectCnt++;
                    return;
                }else{
                    ParticleEffect.clear();
                    // Same loading-screen particle setup as next's "init" path.
                    ParticleEffect.setParticle(GameImageSourceMap.master.get("masterParticle").image,255,255,80,640,530,270,360,200,3,10,1,8,2,10,10,-1);
                    GameManager.changeEffectFlag = GameManager.CHANGE_EFFECT_WAIT;
                }
            }else if(GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_WAIT){
                // Promotion waits for the loader thread. Until then only the particles animate.
                if(!GameManager.initFlag){
                    GameManager.canvas = GameManager.nextCanvas;
                    // initSound runs here on the game thread, after init has already run on the
                    // loader thread.
                    GameManager.canvas.initSound();

                    if(GameManager.effectDiv == "init"){
                        GameManager.changeEffectFlag = GameManager.CHANGE_EFFECT_NONE;
                    }else{
                        GameManager.changeEffectFlag = GameManager.CHANGE_EFFECT_IN;
                    }

                    ParticleEffect.clear();
                }else{
                    ParticleEffect.action();
                }
            }else if(GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_IN){
                // IN counts effectCnt down from the value OUT left, normally 22, and sets NONE
                // once it reaches 0. The canvas runs its action during the fade-in as well.
                if(GameManager.effectCnt > 0){
                    GameManager.effectCnt--;
                }else{
                    GameManager.changeEffectFlag = GameManager.CHANGE_EFFECT_NONE;
                }
                GameManager.canvas.action();
                SoundManager.update();
            }else{
                GameManager.canvas.action();
                SoundManager.update();
            }
        }

        /// <summary>
        /// Per-frame drawing that mirrors action's current state, so each frame draws what the
        /// state machine is in.
        /// </summary>
        public static void paint(){
            if(changeEffectFlag == GameManager.CHANGE_EFFECT_OUT){
                GameManager.canvas.paint();

                Sprite3D.begin(true);
                byte col = 255;
                // col is 12 * effectCnt while that product is below 255, for example 120 at
                // effectCnt 10. At 22 the product 264 would wrap to 8 when cast to byte, so col
                // stays 255 instead.
                if((255 / effectTime * effectCnt) < 255){
                    col = (byte)(255 / effectTime * effectCnt);
                }
                // The masterWhite image is drawn centred on the screen at screenWidth by
                // screenHeight, over the old canvas. col is among its arguments, so the overlay
                // follows the fade counter.
                Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,GameManager.screenWidth / 2,
                    GameManager.screenHeight / 2,0,0,screenWidth,screenHeight,0,0,0,col,0,0,0,1,1);
                Sprite3D.end();
            }else if(changeEffectFlag == GameManager.CHANGE_EFFECT_WAIT){
                // No canvas is painted while waiting, because the loader thread may already have
                // destroyed the old one and may not yet have finished initialising the new one.
                GameManager.graphicsDevice.Clear(Color.Black);
                Sprite3D.begin(true);
                Sprite3D.drawString("Now Loading",500,525,255,255,255,255,2,Sprite3D.LEFT);
                Sprite3D.end();
                ParticleEffect.paint();

            }else if(GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_IN){
                GameManager.canvas.paint();
                // The overlay is skipped once the counter reaches 0, so the last frames of the
                // fade-in show the canvas alone.
                if(effectCnt > 0 && 255 / effectTime * effectCnt > 0){
                    Sprite3D.begin(true);
                    byte col = 255;
                    // Here the limit is inclusive, unlike the fade-out. At effectCnt 22 the
                    // product 264 still exceeds 255, so col stays 255; at effectCnt 1, col is 12.
                    if((255 / effectTime * effectCnt) <= 255){
                        col = (byte)(255 / effectTime * effectCnt);
                    }
                    Sprite3D.drawImage(GameImageSourceMap.master.get("masterWhite").image,GameManager.screenWidth / 2,
                        GameManager.screenHeight /2 ,0,0,screenWidth,screenHeight,0,0,0,col,0,0,0,1,1);
                    Sprite3D.end();
                }
            }else{
                // NONE state: only the active canvas draws, with no overlay.
                GameManager.canvas.paint();
            }
        }
    }
}
