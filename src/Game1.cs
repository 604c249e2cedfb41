/*
 * Starts the game and passes every tick on: the constructor loads the saved settings before the
 * window mode is chosen, LoadContent gives GameManager the field rectangle and the first screen,
 * and Update and Draw forward each frame to GameManager.action and GameManager.paint.
 */
using Microsoft.Xna.Framework;
using drarira.canvas;
using drarira.manager;
using drarira.shooting_info;

namespace ShootingProto{
    /// <summary>
    /// The program's start: reads conf.dat, opens an 800x600 window and hands every frame to
    /// GameManager, which starts on the title screen.
    /// </summary>
    public class Game1 : Game{
        public static Game1 instance;
        GraphicsDeviceManager graphics;

        public Game1(){
            instance = this;
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";
            // Must run before the full-screen line below, which reads saveInfo.windowMode that
            // this call fills in.
            ShootingInfo.initGameData();
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            graphics.IsFullScreen = !ShootingInfo.saveInfo.windowMode;
            // With a fixed time step, XNA calls Update at a steady rate (60 per second by
            // default), so each call is one game step.
            IsFixedTimeStep = true;
        }

        protected override void LoadContent(){
            GameManager.init(20, 20, 480, 560, new TitleGameCanvas(), Content, GraphicsDevice, Window, Services, graphics);
        }

        protected override void Update(GameTime gameTime){
            GameManager.action();
            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime){
            GraphicsDevice.Clear(Color.Black);
            GameManager.paint();
            base.Draw(gameTime);
        }

        static void Main(string[] args){
            using(Game1 game = new Game1()){
                game.Run();
            }
        }
    }
}
