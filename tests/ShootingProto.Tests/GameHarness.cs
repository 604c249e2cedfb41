using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Threading;
using drarira.canvas;
using drarira.input;
using drarira.manager;
using Xunit;

// One real game runs for the whole test run, so no two tests may touch the engine's statics at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ShootingProto.Tests{
    /// <summary>A test pad: the buttons held in <see cref="held"/> are ORed into every frame's buffer.</summary>
    public class TestInputDevice : InputDevice{
        public InputInfoBuffer held = new InputInfoBuffer();
        public void input(InputInfoBuffer buff){
            buff.u |= held.u; buff.d |= held.d; buff.l |= held.l; buff.r |= held.r;
            buff.b1 |= held.b1; buff.b2 |= held.b2; buff.b3 |= held.b3; buff.b4 |= held.b4; buff.b5 |= held.b5;
        }
    }

    /// <summary>
    /// Starts the real Game1 once, on a thread of its own (the GL context belongs to it), in a fresh working
    /// folder (conf.dat and replays are written there), and runs frames on request.
    /// </summary>
    public static class GameHarness{
        public static readonly TestInputDevice pad = new TestInputDevice();
        public static string workDir;
        private static readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private static Game1 game;
        // MonoGame runs the GL work that other threads (the screen loader) hand it in its own loop, which
        // RunOneFrame does not go through.
        private static readonly MethodInfo runQueued = typeof(Microsoft.Xna.Framework.Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        private static readonly object startLock = new object();

        // Not a static constructor: the game thread reads this class's statics, which would wait for it.
        private static void start(){
            lock(startLock){
                if(game == null){ launch(); }
            }
        }

        private static void launch(){
            workDir = Path.Combine(Path.GetTempPath(), "shootingproto-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(workDir);
            Directory.SetCurrentDirectory(workDir);
            Exception failed = null;
            ManualResetEventSlim ready = new ManualResetEventSlim();
            Thread thread = new Thread(() => {
                try{
                    game = new Game1();
                    game.IsFixedTimeStep = false;
                    InputManager.regist(pad);
                    // The first screen comes up before any test may change screens.
                    while(GameManager.canvas == null || GameManager.changeEffectFlag != GameManager.CHANGE_EFFECT_NONE){
                        Frame();
                        Thread.Sleep(1);
                    }
                }catch(Exception e){ failed = e; }
                ready.Set();
                foreach(Action a in work.GetConsumingEnumerable()){ a(); }
            });
            thread.IsBackground = true;
            thread.Start();
            ready.Wait();
            if(failed != null){ throw failed; }
        }

        /// <summary>Runs code on the game's thread and waits for it.</summary>
        public static void Invoke(Action a){
            start();
            Exception failed = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            work.Add(() => { try{ a(); }catch(Exception e){ failed = e; } done.Set(); });
            done.Wait();
            if(failed != null){ throw new Exception("on the game thread", failed); }
        }

        public static void Frames(int n){
            Invoke(() => { for(int i = 0; i < n; i++){ Frame(); } });
        }

        private static void Frame(){
            game.RunOneFrame();
            runQueued.Invoke(null, null);
        }

        /// <summary>Holds the buttons that set turns on for one frame, then releases them for one.</summary>
        public static void Press(Action<InputInfoBuffer> set, int hold = 1){
            set(pad.held);
            Frames(hold);
            pad.held.clear();
            Frames(1);
        }

        /// <summary>Runs frames until the screen of type T is current and no screen change runs.</summary>
        public static T WaitFor<T>(int maxFrames = 3000) where T : GameCanvas{
            for(int i = 0; i < maxFrames; i++){
                if(GameManager.canvas is T && GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_NONE){
                    return (T)GameManager.canvas;
                }
                Frames(1);
                if(GameManager.changeEffectFlag == GameManager.CHANGE_EFFECT_WAIT){ Thread.Sleep(2); }
            }
            throw new TimeoutException("no " + typeof(T).Name);
        }

        /// <summary>A fresh title screen with its intro skipped, the menu on its first row.</summary>
        public static TitleGameCanvas Title(){
            pad.held.clear();
            Invoke(() => GameManager.next(new TitleGameCanvas(), ""));
            Frames(1);
            TitleGameCanvas title = WaitFor<TitleGameCanvas>();
            Press(b => b.b1 = true);
            while(Field<int>(title, "animationCnt") < 231){ Frames(1); }
            Frames(60);
            return title;
        }

        public static T Field<T>(object o, string name){
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }
    }
}
