/*
 * Checks the placeholder content list against the game's code and against the game's own loaders.
 * Each list line is split on spaces and picked by its first field: texture lines give a name in
 * field 1, and cue lines give a bank, a kind and a cue name in fields 1 to 3. One test scans the
 * .cs files under src for literal texture and sound names and requires each one to be listed. The
 * other two run on the GameHarness thread: one loads every listed texture and draws through
 * Sprite3D into a render target, reading pixels back, and the other plays every listed cue through
 * SoundManager, bank by bank.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using drarira.graphics;
using drarira.manager;
using drarira.sound;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ShootingProto.Tests{
    /// <summary>The generated placeholder content (src/Content/placeholders.txt), loaded through the game's own calls.</summary>
    public class ContentTests{
        /// <summary>
        /// Walks up from the test binaries' folder until it reaches a folder that holds
        /// src/Content/placeholders.txt, then returns that folder's src.
        /// </summary>
        static string srcDir(){
            string dir = AppContext.BaseDirectory;
            while(!File.Exists(Path.Combine(dir, "src", "Content", "placeholders.txt"))){
                dir = Path.GetDirectoryName(dir);
            }
            return Path.Combine(dir, "src");
        }

        static string[][] entries(string kind){
            return File.ReadAllLines(Path.Combine(srcDir(), "Content", "placeholders.txt"))
                .Select(l => l.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries))
                .Where(f => f.Length > 0 && f[0] == kind).ToArray();
        }

        [Fact]
        public void ListNamesEveryTextureAndCueTheCodeUses(){
            var textures = entries("texture").Select(f => f[1]).ToHashSet();
            // Cues are keyed as bank plus name, so a name that is listed only in the other bank
            // does not count.
            var cues = entries("cue").Select(f => f[1] + " " + f[3]).ToHashSet();
            foreach(string file in Directory.GetFiles(srcDir(), "*.cs", SearchOption.AllDirectories)){
                // Calls in TitleGameCanvas.cs must find their cue in the Title bank, and calls in
                // every other file must find it in the Game bank.
                string bank = Path.GetFileName(file) == "TitleGameCanvas.cs" ? "Title" : "Game";
                // Only a string literal right after the opening parenthesis is matched, so a name
                // built at run time is not checked here; texture names are not tied to a bank.
                foreach(Match m in Regex.Matches(File.ReadAllText(file), @"(Load<Texture2D>|playSE|playSound)\(\s*""(\w+)""")){
                    if(m.Groups[1].Value == "Load<Texture2D>"){
                        Assert.Contains(m.Groups[2].Value, textures);
                    }else if(m.Groups[2].Value != "stage"){
                        Assert.Contains(bank + " " + m.Groups[2].Value, cues);
                    }
                }
            }
            for(int stage = 1; stage <= 5; stage++){
                Assert.Contains("Game stage" + stage + "_boss", cues);
            }
        }

        [Fact]
        public void ListedContentLoadsAndBothEffectsDrawThroughSprite3D(){
            // The real game has run GameManager.init and Sprite3D.init; this runs on its thread.
            GameHarness.Invoke(() => {
                GraphicsDevice gd = GameManager.graphicsDevice;
                ContentManager content = GameManager.masterContent;

                Color[] texel = new Color[1];
                foreach(string[] f in entries("texture")){
                    Texture2D tex = content.Load<Texture2D>(f[1]);
                    tex.GetData(texel);
                    // Every listed texture must be a single white texel.
                    Assert.Equal((1, 1, Color.White), (tex.Width, tex.Height, texel[0]));
                }
                // Characters outside ASCII measure as the default character instead of throwing.
                SpriteFont font = content.Load<SpriteFont>("FontNormal");
                Assert.Equal(new Vector2(24, 16), font.MeasureString("A\u65e5 "));

                RenderTarget2D target = new RenderTarget2D(gd, 800, 600, false, SurfaceFormat.Color, DepthFormat.Depth24);
                gd.SetRenderTarget(target);
                gd.Clear(Color.Black);
                Texture2D white = content.Load<Texture2D>("white");
                Sprite3D.begin(true);
                Sprite3D.drawImage(white, 100, 100, 0, 0, 20, 20, 255, 0, 0, 255, 0, 0, 0, 1, 1);
                Sprite3D.end();
                Sprite3D.beginPointSprite();
                Sprite3D.drawPointSprite(white, 300, 200, 16, 0, 255, 0);
                Sprite3D.endPointSprite();
                gd.SetRenderTarget(null);

                // Pixels are read at index y * 800 + x. The drawn positions (100, 100) and (300,
                // 200) must be red and green, and the spots 15 and 12 pixels to their right must
                // still be black.
                Color[] px = new Color[800 * 600];
                target.GetData(px);
                Assert.Equal(Color.Red, px[100 * 800 + 100]);
                Assert.Equal(Color.Black, px[100 * 800 + 115]);
                Assert.Equal(new Color(0, 255, 0), px[200 * 800 + 300]);
                Assert.Equal(Color.Black, px[200 * 800 + 312]);
            });
        }

        [Fact]
        public void EveryListedCuePlaysAndBgmStopsThroughSoundManager(){
            // soundCue is private, so reflection reads the cue that playSound started in order to
            // check its state.
            FieldInfo soundCue = typeof(SoundManager).GetField("soundCue", BindingFlags.NonPublic | BindingFlags.Static);
            GameHarness.Invoke(() => {
                // Each bank is brought up with SoundManager.init under its own name, exercised,
                // and then disposed before the next bank.
                foreach(var bank in entries("cue").GroupBy(f => f[1])){
                    SoundManager.init(bank.Key);
                    foreach(string[] f in bank){
                        SoundManager.playSE(f[3], true);
                    }
                    // GetCue throws for a name the bank lacks, Play for a wave bank of another name.
                    SoundManager.update();

                    // The bank's first cue listed with kind Sound is used as the music; First
                    // throws if the bank lists none.
                    string bgm = bank.First(f => f[2] == "Sound")[3];
                    SoundManager.playSound(bgm, 0, false, 1.0f);
                    Cue cue = (Cue)soundCue.GetValue(null);
                    Assert.True(cue.IsPlaying);
                    SoundManager.stopSound();
                    SoundManager.update();
                    Assert.True(cue.IsStopped);
                    // stopAll cuts a fade-out short: update finds no music left to fade.
                    SoundManager.playSound(bgm, 0, true, 1.0f);
                    SoundManager.stopSound();
                    SoundManager.stopAll();
                    SoundManager.update();
                    SoundManager.dispose();
                }
                // The running screen's sound comes back.
                SoundManager.init("Title");
            });
        }
    }
}
