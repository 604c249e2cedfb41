/*
 * Checks the stage and talk content files and the boss-talk screen. The first two tests read the
 * CSV stage scripts and tab-separated talk scripts from the output Content folder. They hold those
 * scripts to what the game handles: known divisions, movers, patterns, images, and sound cues from
 * the placeholder list. The drawing test sets ShootingInfo's static talk fields directly and reads
 * pixels drawn by a private paint method called through reflection. The last two run stage 1 in
 * the live game through GameHarness, with lives kept up, and either step the boss talk with key
 * presses or check that it is skipped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using drarira.canvas;
using drarira.game_object;
using drarira.manager;
using drarira.script;
using drarira.shooting_info;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ShootingProto.Tests{
    public class TalkTests{
        static readonly string ScriptDir = Path.Combine(AppContext.BaseDirectory, "Content", "script");
        /// <summary>
        /// These lists are the ids the checks accept. Bosses is in stage order, read at n − 1.
        /// Portraits holds the player at 0 and stage n's boss at n.
        /// </summary>
        static readonly string[] Movers = { "straight", "curve", "straight_turn", "wall" };
        static readonly string[] Patterns = { "Nway", "playerTarget", "randomBaramaki", "straightAnd3Way", "uzumaki",
            "stage5KaitenBaramaki", "stage5Zurasi3way", "stage1MiddleBoss", "stage2MiddleBoss", "stage3MiddleBoss",
            "stage5MiddleBoss" };
        static readonly string[] Zako = { "zakoFire", "zakoSoldier", "zakoGolem", "zakoGolemBlack", "zakoOsa", "zakoOsaBlack" };
        static readonly string[] Bosses = { "homura/bossHomura", "mai/bossMai", "mikado/bossMikado", "kaede/bossKaede",
            "hermes/bossHermes" };
        static readonly string[] Portraits = { "talkHikaru", "talkHomura", "talkMai", "talkMikado", "talkKaede", "talkHermes" };

        /// <summary>Cue names of the Game bank in the placeholder list.</summary>
        static HashSet<string> GameCues(){
            // Walks up the parent folders from the test output until it finds
            // src/Content/placeholders.txt.
            DirectoryInfo d = new DirectoryInfo(AppContext.BaseDirectory);
            while (!File.Exists(Path.Combine(d.FullName, "src", "Content", "placeholders.txt"))) d = d.Parent;
            // Keeps only lines of exactly four space-separated words starting "cue Game", and
            // takes the fourth word as the cue name.
            return new HashSet<string>(File.ReadAllLines(Path.Combine(d.FullName, "src", "Content", "placeholders.txt"))
                .Select(l => l.Split(' ')).Where(v => v.Length == 4 && v[0] == "cue" && v[1] == "Game").Select(v => v[3]));
        }

        [Fact]
        public void StageScriptsParseToWhatTheScreenDispatches(){
            // Set so that any culture-sensitive number parsing in GameScript reads the files the
            // same way on every machine.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            HashSet<string> cues = GameCues();
            HashSet<string> patterns = new HashSet<string>();
            for (int n = 1; n <= 5; n++){
                string[] lines = File.ReadAllLines(Path.Combine(ScriptDir, "stage" + n + ".csv"));
                // A data row has at least three comma fields and does not start with "#". Every
                // such row must carry at least 45 fields.
                string[] data = lines.Where(l => l.Split(',').Length >= 3 && l.Split(',')[0] != "#").ToArray();
                Assert.All(data, l => Assert.True(l.Split(',').Length >= 45, l));
                GameScript script = new GameScript(lines);
                List<ScriptInfo> read = new List<ScriptInfo>();
                for (int frame = 0; frame < 6000; frame++){
                    ScriptInfo si;
                    while ((si = script.read(frame)) != null) read.Add(si);
                }
                // A counter lower than the one before it would stall the script for good.
                Assert.Equal(data.Length, read.Count);
                // The first entry starts stage n's music. A logo entry for the stage has a
                // positive val[0]. The last entry is the boss, compared as "boss:" followed by the
                // id and image id joined by "/".
                Assert.True(read[0].div == "sound" && read[0].soundMode != "stop" && read[0].id == "stage" + n);
                Assert.Contains(read, si => si.div == "logo" && si.imageId == "stageLogo" + n && si.val[0] > 0);
                ScriptInfo boss = read[read.Count - 1];
                Assert.Equal("boss:" + Bosses[n - 1], boss.div + ":" + boss.id + "/" + boss.imageId);
                HashSet<string> movers = new HashSet<string>();
                foreach (ScriptInfo si in read){
                    Assert.Contains(si.div, new[] { "enemy", "boss", "sound", "logo" });
                    if (si.div == "sound") Assert.True(si.soundMode == "stop" || cues.Contains(si.id), si.id);
                    if (si.div != "enemy") continue;
                    Assert.Contains(si.id, Movers);
                    Assert.Contains(si.imageId, Zako);
                    Assert.Contains(si.danmakuDiv, Patterns);
                    movers.Add(si.id);
                    patterns.Add(si.danmakuDiv);
                    // A middle-boss pattern may only appear in its own stage.
                    if (si.danmakuDiv.EndsWith("MiddleBoss")) Assert.Equal("stage" + n + "MiddleBoss", si.danmakuDiv);
                    // Only the default death drops the item; a pattern with its own final handler does not.
                    if (si.itemDiv == "bomb") Assert.Contains(si.danmakuDiv, new[] { "Nway", "playerTarget", "randomBaramaki" });
                }
                Assert.Equal(Movers.Length, movers.Count);
                Assert.Contains(read, si => si.itemDiv == "bomb");
                // Stage 4 alone has no middle boss.
                Assert.Equal(n != 4, read.Any(si => si.danmakuDiv == "stage" + n + "MiddleBoss"));
            }
            // Across the five stages, every pattern in Patterns is used and no other pattern
            // appears.
            Assert.Equal(Patterns.OrderBy(s => s), patterns.OrderBy(s => s));
        }

        [Fact]
        public void TalkScriptsAreKnownCommandsEndingWithEnd(){
            // Each value is a command's field count including the command itself; "wf", for
            // example, takes two numbers after it.
            Dictionary<string, int> fields = new Dictionary<string, int> {
                { "m", 2 }, { "cc1", 2 }, { "cc2", 2 }, { "ce1", 2 }, { "ce2", 2 }, { "out1", 1 }, { "out2", 1 },
                { "main", 2 }, { "sound", 2 }, { "se", 2 }, { "wf", 3 }, { "rf", 3 }, { "end", 1 } };
            HashSet<string> cues = GameCues();
            HashSet<string> used = new HashSet<string>();
            for (int n = 1; n <= 5; n++){
                string[] lines = File.ReadAllLines(Path.Combine(ScriptDir, "talk" + n + ".txt"), System.Text.Encoding.UTF8)
                    .Where(l => l != "").ToArray();
                Assert.Equal("end", lines[lines.Length - 1]);
                foreach (string l in lines){
                    string[] v = l.Split('\t');
                    // An unknown command or a wrong field count fails with the file and line in
                    // the message.
                    Assert.True(fields.TryGetValue(v[0], out int count) && count == v.Length, "talk" + n + ": " + l);
                    used.Add(v[0]);
                    if (v[0] == "main") Assert.Contains(v[1], new[] { "1", "2" });
                    // wf and rf need a first number of at least 0 and a second above 0.
                    if (v[0] == "wf" || v[0] == "rf") Assert.True(int.Parse(v[1]) >= 0 && int.Parse(v[2]) > 0, l);
                    if (v[0].StartsWith("cc") || v[0].StartsWith("ce"))
                        Assert.Equal(v[0].EndsWith("1") ? Portraits[0] : Portraits[n], v[1]);
                    if (v[0] == "sound" || v[0] == "se") Assert.Contains(v[1], cues);
                }
            }
            // Every command in the table must appear in at least one talk file.
            Assert.Equal(fields.Keys.OrderBy(s => s), used.OrderBy(s => s));
        }

        /// <summary>
        /// Draws the talk state as it is now on a grey screen and returns the pixels at the
        /// player's portrait, the boss's portrait and the window (between them).
        /// </summary>
        static Color[] PaintTalk(ShootingGameCanvas canvas){
            Color[] picked = null;
            // Runs on the game thread, since drawing needs the GraphicsDevice. The grey clear is
            // the value a pixel keeps when nothing is drawn over it.
            GameHarness.Invoke(() => {
                GraphicsDevice device = GameManager.graphicsDevice;
                RenderTarget2D target = new RenderTarget2D(device, 800, 600);
                device.SetRenderTarget(target);
                device.Clear(new Color(100, 100, 100));
                // paintTalk is private, so reflection calls it, and it draws into the render
                // target bound just above.
                typeof(ShootingGameCanvas).GetMethod("paintTalk", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(canvas, null);
                device.SetRenderTarget(null);
                Color[] all = new Color[800 * 600];
                target.GetData(all);
                target.Dispose();
                // Indices are y × 800 + x: (130, 300) for the player's portrait, (390, 300) for
                // the boss's, and (260, 540) for the window.
                picked = new[] { all[300 * 800 + 130], all[300 * 800 + 390], all[540 * 800 + 260] };
            });
            return picked;
        }

        [Fact]
        public void TalkDisplayFadesDimsTheListenerSlidesPortraitsAndFlashes(){
            ShootingGameCanvas canvas = new ShootingGameCanvas();
            // Loads the portrait textures through a ContentManager on the game thread before any
            // painting.
            GameHarness.Invoke(() => typeof(ShootingGameCanvas).GetMethod("initTalkImages", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(canvas, new object[] { new ContentManager(GameManager.services, "Content") }));
            ShootingInfo.bossTalkChar1 = ShootingInfo.bossTalkBeforeChar1 = "talkHikaru";
            ShootingInfo.bossTalkChar2 = ShootingInfo.bossTalkBeforeChar2 = "talkHomura";
            ShootingInfo.bossTalkChar1EffectFlag = ShootingInfo.bossTalkChar2EffectFlag = true;
            ShootingInfo.bossTalkNowChar = 1;
            ShootingInfo.bossTalkMsg = "m";
            ShootingInfo.bossTalkEnemyName = "\u9CF3\u51F0\u9662 \u7114";
            ShootingInfo.bossTalkEnemySubName = "x";
            ShootingInfo.bossTalkEnemyNameColor = Color.Red;
            // −1 keeps the flash and the close out of the picture, so only the opening and the
            // portraits change below.
            ShootingInfo.bossTalkFlushCount = -1;
            ShootingInfo.bossTalkAnimeCount = 5;
            ShootingInfo.bossTalkEndCount = -1;

            // Before the window has started to open nothing shows.
            ShootingInfo.bossTalkStartCount = 40;
            Assert.All(PaintTalk(canvas), c => Assert.Equal(new Color(100, 100, 100), c));

            // Open: the speaker bright, the listener dimmed, the window darkens the field.
            ShootingInfo.bossTalkStartCount = 0;
            Color[] open = PaintTalk(canvas);
            // Character 1 is speaking, so its pixel is full white. The boss listens and is dimmed
            // to between 101 and 200 red, and the window darkens the field below grey.
            Assert.Equal(Color.White, open[0]);
            Assert.InRange(open[1].R, 101, 200);
            Assert.InRange(open[2].R, 1, 99);

            // The boss enters (slides in from nothing) and the player leaves (fades out) over the anime count.
            ShootingInfo.bossTalkBeforeChar2 = null;
            ShootingInfo.bossTalkChar1 = null;
            ShootingInfo.bossTalkAnimeCount = 0;
            Color[] start = PaintTalk(canvas);
            ShootingInfo.bossTalkAnimeCount = 20;
            Color[] done = PaintTalk(canvas);
            Assert.True(start[0].R > 200 && start[1].R == 100, "start " + start[0] + " " + start[1]);
            Assert.True(done[0].R == 100 && done[1].R > 100, "done " + done[0] + " " + done[1]);

            // A red flash at its peak covers the field; closing fades everything out.
            ShootingInfo.bossTalkFlushImage = "red";
            ShootingInfo.bossTalkFlushFadeInTime = 10;
            ShootingInfo.bossTalkFlushFadeOutTime = 30;
            // A flush count equal to the fade-in time is the peak, so all three pixels read pure
            // red.
            ShootingInfo.bossTalkFlushCount = 10;
            Assert.All(PaintTalk(canvas), c => Assert.Equal(new Color(255, 0, 0), c));
            ShootingInfo.bossTalkFlushCount = -1;
            ShootingInfo.bossTalkEndCount = 0;
            Assert.All(PaintTalk(canvas), c => Assert.Equal(new Color(100, 100, 100), c));
        }

        // Game frames with the lives kept up, so a miss never ends the run; draw false skips the drawing.
        static void Play(int n, bool draw = true){
            for (int i = 0; i < n; i++){
                // Setting lives to 2 before every frame means a miss never ends the run.
                ShootingInfo.player = 2;
                // SuppressDraw skips the next Draw, which speeds up long runs.
                if (!draw) GameHarness.Invoke(() => Game1.instance.SuppressDraw());
                GameHarness.Frames(1);
            }
        }

        static void StartStage1(bool talk){
            // Clears keys held by earlier tests, so the stage starts with nothing pressed.
            GameHarness.pad.held.clear();
            GameHarness.Invoke(() => {
                ShootingInfo.saveInfo.bossTalk = talk;
                ShootingInfo.initStageData(ShootingInfo.TYPE_B, ShootingInfo.MODE_NORMAL, 0, 0);
                GameManager.next(new ShootingGameCanvas(), "");
            });
            // One frame lets the screen switch happen, and WaitFor then blocks until the new
            // canvas is running.
            GameHarness.Frames(1);
            GameHarness.WaitFor<ShootingGameCanvas>();
        }

        [Fact]
        public void StageOneReachesItsBossWhoseTalkZStepsToEnd(){
            StartStage1(true);
            // Frames run undrawn until the boss talk begins, capped at 8000.
            for (int f = 0; !ShootingInfo.bossTalkingFlag; f++){
                Assert.True(f < 8000, "no boss talk");
                Play(1, false);
            }
            Assert.Equal("homura", ShootingInfo.boss.id);
            // The expected messages are the talk file's "m" lines without their "m" and tab.
            string[] expected = File.ReadAllLines(Path.Combine(ScriptDir, "talk1.txt"), System.Text.Encoding.UTF8)
                .Where(l => l.StartsWith("m\t")).Select(l => l.Substring(2)).ToArray();
            List<string> seen = new List<string>();
            // The window opens by itself; the first message comes without a key.
            for (int f = 0; ShootingInfo.bossTalkMsg == ""; f++){
                Assert.True(f < 60, "no first message");
                Play(1);
            }
            seen.Add(ShootingInfo.bossTalkMsg);
            // Thirty frames with no key must leave the first message unchanged.
            Play(30);
            Assert.Single(seen.Append(ShootingInfo.bossTalkMsg).Distinct());
            // Each b1 press should advance one message. The loop stops when the close starts (end
            // count leaves −1), or once more messages have been seen than the script holds, so the
            // list must match the script exactly.
            while (ShootingInfo.bossTalkEndCount == -1 && seen.Count <= expected.Length){
                GameHarness.Press(b => b.b1 = true);
                if (ShootingInfo.bossTalkEndCount == -1) seen.Add(ShootingInfo.bossTalkMsg);
            }
            Assert.Equal(expected, seen);
            // Fifty-one frames after the close the talk is over, and then bossTime starts counting
            // down.
            Play(51);
            Assert.False(ShootingInfo.bossTalkingFlag);
            int time = ShootingInfo.bossTime;
            Play(10);
            Assert.True(ShootingInfo.bossTime < time);
        }

        [Fact]
        public void WithBossTalkOffTheFightStartsAtOnce(){
            StartStage1(false);
            // Spawns the stage 1 boss directly on the game thread instead of playing up to it.
            GameHarness.Invoke(() => EnemyGameObject.create("homura", "bossHomura"));
            int talking = 0;
            for (int f = 0; f < 600 && (talking == 0 || ShootingInfo.bossTalkingFlag); f++){
                if (ShootingInfo.bossTalkingFlag) talking++;
                Play(1);
            }
            // With talk off, the talking flag lasts from 1 to 52 frames, no message is ever set,
            // and the script index stays 0.
            Assert.InRange(talking, 1, 52);
            Assert.Equal("", ShootingInfo.bossTalkMsg);
            Assert.Equal(0, ShootingInfo.bossTalkScriptIndex);
        }
    }
}
