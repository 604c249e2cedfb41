/*
 * Plays the game screen through the real Game1 on GameHarness's thread, pressing buttons on its
 * test pad and reading or writing the screen's private fields by reflection. Start sets up stage
 * data and switches to a new ShootingGameCanvas, returning once that screen is current. Miss
 * forces a hit, GameOver makes that hit end the game, and Line builds one script row. Each test
 * begins with Start and then checks one job: script events, stage clear, boss behaviour, pause,
 * continues, extends, ranking entry, replay save and playback, or practice. Engine state is static
 * and shared, so each test sets the values it later reads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using drarira.canvas;
using drarira.game_object;
using drarira.manager;
using drarira.script;
using drarira.shooting_info;
using drarira.sound;
using Xunit;
using H = ShootingProto.Tests.GameHarness;

namespace ShootingProto.Tests{
    /// <summary>The game screen's jobs, played through the real Game1 with the test pad.</summary>
    public class GameScreenTests{
        /// <summary>
        /// The values that the screen's private state field is compared with for each phase.
        /// </summary>
        const int PLAY = 0, PAUSE = 1, CONTINUE = 2, NAME = 3, SLOT = 4;
        /// <summary>
        /// Includes private and static fields, as needed for effectList, soundName and the screen's
        /// script.
        /// </summary>
        const BindingFlags ALL = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        // Starts the game screen the way the title does.
        static ShootingGameCanvas Start(int mode, int stage, int firstStage = 0){
            // Drops any buttons still held from an earlier test.
            H.pad.held.clear();
            H.Invoke(() => {
                ShootingInfo.initStageData(ShootingInfo.TYPE_A, mode, stage, 0);
                // Adds firstStage on top of the stage that initStageData set; from stage 0, Start
                // with 4 gives stage 5 where 0 gives stage 1.
                ShootingInfo.stage += firstStage;
                GameManager.next(new ShootingGameCanvas(), "");
            });
            // One frame lets the screen change begin before WaitFor polls for it.
            H.Frames(1);
            return H.WaitFor<ShootingGameCanvas>();
        }

        static int State(ShootingGameCanvas g){ return H.Field<int>(g, "state"); }
        static int Frame(ShootingGameCanvas g){ return H.Field<int>(g, "frame"); }

        // A hit the player cannot shrug off (its entry invincibility is over).
        static void Miss(){
            H.Invoke(() => { GameObjectManager.player.iVal[5] = 0; GameObjectManager.player.hp = 0; });
            H.Frames(1);
        }

        static void GameOver(){
            // With no lives and no continues left, the next miss ends the game.
            H.Invoke(() => { ShootingInfo.player = 0; ShootingInfo.nowContinueCount = 0; });
            Miss();
        }

        static List<GameObjectInfo> Effects(){
            return (List<GameObjectInfo>)typeof(GameObjectManager).GetField("effectList", ALL).GetValue(null);
        }

        // A script line of 45 columns: counter, div, id, imageId at (240,100), val0 10 and val1 60.
        static string Line(int counter, string div, string id, string imageId){
            // Every column starts as 0; the blanks and values set below fill in the rest before
            // the columns are joined with commas.
            string[] c = new string[45];
            for(int i = 0; i < c.Length; i++){ c[i] = "0"; }
            c[0] = "t"; c[1] = "" + counter; c[2] = div; c[3] = id; c[4] = imageId; c[5] = "240"; c[6] = "100";
            c[19] = c[20] = c[30] = c[33] = ""; c[29] = "10"; c[35] = "10"; c[36] = "60";
            return string.Join(",", c);
        }

        [Fact]
        public void StageStartRunsItsScriptAndTheMiddleBossHoldsIt(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            Assert.Equal(1, ShootingInfo.stage);
            Assert.True(GameObjectManager.player.liveFlag);
            // The first stage1.csv row with more than four columns whose column 2 is enemy; column
            // 1 is its frame and column 4 its image id.
            string[] first = Array.Find(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content/script/stage1.csv")),
                s => s.Split(',').Length > 4 && s.Split(',')[2] == "enemy").Split(',');
            // Runs until the screen's frame has passed that row's counter, so exactly one enemy is
            // expected.
            while(Frame(g) <= int.Parse(first[1])){ H.Frames(1); }
            Assert.Equal(1, ShootingInfo.enemyCount);
            Assert.Contains(GameObjectManager.enemyList, e => e.imageId == first[4]);

            H.Invoke(() => {
                // Swaps in a script whose first three rows fire at frame 0 and whose boss row
                // fires at frame 3, with the frame reset and the middle boss flag set.
                typeof(ShootingGameCanvas).GetField("script", ALL).SetValue(g, new GameScript(new string[]{
                    Line(0, "enemy", "", "zakoOsa"), Line(0, "sound", "stage2", ""), Line(0, "logo", "", "stageLogo1"),
                    Line(3, "boss", "mai", "bossMai") }));
                typeof(ShootingGameCanvas).GetField("frame", ALL).SetValue(g, 0);
                ShootingInfo.middleBossFlag = true;
            });
            H.Frames(10);
            // The frame stays at 0 for ten frames: the script waits while the middle boss flag is
            // on.
            Assert.Equal(0, Frame(g));
            H.Invoke(() => ShootingInfo.middleBossFlag = false);
            H.Frames(1);
            // The stage1 enemy plus zakoOsa. The logo joins the effect list, and the new music may
            // be playing or still queued, so either field is accepted.
            Assert.Equal(2, ShootingInfo.enemyCount);
            Assert.Contains(GameObjectManager.enemyList, e => e.imageId == "zakoOsa");
            Assert.Contains(Effects(), e => e.imageId == "stageLogo1");
            Assert.True("stage2" == (string)typeof(SoundManager).GetField("soundName", ALL).GetValue(null)
                || "stage2" == (string)typeof(SoundManager).GetField("nextSoundName", ALL).GetValue(null));
            Assert.False(ShootingInfo.bossFlag);
            H.Frames(3);
            // The boss row at counter 3 needs three more frames.
            Assert.True(ShootingInfo.bossFlag);
            Assert.Contains(GameObjectManager.enemyList, e => e.id == "mai");
        }

        [Fact]
        public void ScriptDecimalsReadTheSameUnderACommaDecimalCulture(){
            string[] c = Line(0, "logo", "", "stageLogo1").Split(',');
            c[35] = "1.5";
            CultureInfo culture = CultureInfo.CurrentCulture;
            // de-DE writes decimals with a comma, so the column's 1.5 must still read as 1.5
            // whatever the current culture.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            ScriptInfo si = new GameScript(new string[]{ string.Join(",", c) }).read(0);
            CultureInfo.CurrentCulture = culture;
            Assert.Equal(1.5f, si.val[0]);
        }

        [Fact]
        public void BossDefeatEndsTheStageAfterClearCountAndAllClearAfterStage5(){
            Start(ShootingInfo.MODE_NORMAL, 0);
            H.Invoke(() => {
                ShootingInfo.saveInfo.maxClearStage = 0;
                ShootingInfo.score = 1234;
                ShootingInfo.enemyCount = 7;
                ShootingInfo.nomissFlag = false;
                // A clear countdown of 3: after two frames the stage is still 1, and after four it
                // is 2, with the counter resting at -1.
                ShootingInfo.clearCount = 3;
            });
            H.Frames(2);
            Assert.Equal(1, ShootingInfo.stage);
            H.Frames(2);
            Assert.Equal(2, ShootingInfo.stage);
            Assert.Equal(-1, ShootingInfo.clearCount);
            Assert.Equal(0, ShootingInfo.enemyCount);
            // The new stage resets the enemy count and the no-miss flag, records stage 1 as
            // cleared, keeps the score in replay slot 1 and loads talk2.txt as the boss talk.
            Assert.True(ShootingInfo.nomissFlag);
            Assert.Equal(1, ShootingInfo.saveInfo.maxClearStage);
            Assert.True(ShootingInfo.replayData.useFlag[1]);
            Assert.Equal(1234, ShootingInfo.replayData.score[1]);
            Assert.Equal(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Content/script/talk2.txt")), ShootingInfo.bossTalkScripts);
            Assert.True(GameObjectManager.player.liveFlag);

            // Starting at stage 5 and clearing it moves to stage 6, which ends on the slot screen
            // with ALL CLEAR.
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0, 4);
            Assert.Equal(5, ShootingInfo.stage);
            H.Invoke(() => { ShootingInfo.score = 0; ShootingInfo.clearCount = 2; });
            H.Frames(2);
            Assert.Equal(6, ShootingInfo.stage);
            Assert.Equal(SLOT, State(g));
            Assert.Equal("ALL CLEAR", H.Field<string>(g, "resultMsg"));
        }

        [Fact]
        public void KaedeAtFiveStocksChargesOnceAndFiresNoSwords(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            GameObjectInfo boss = null;
            H.Invoke(() => {
                // An empty script leaves the boss as the only enemy, and with bossTalk off the
                // fight is expected to begin without the talk.
                typeof(ShootingGameCanvas).GetField("script", ALL).SetValue(g, new GameScript(new string[0]));
                ShootingInfo.bossTalk = false;
                boss = EnemyGameObject.create("kaede", "bossKaede");
            });
            int fight = 0;
            // Runs for up to 600 frames or 100 fighting frames, counting a frame only when neither
            // the entry flag nor the talk flag is set. Lives are reset to 2 each frame, so hits
            // never end the run.
            for(int f = 0; f < 600 && fight < 100; f++){
                H.Invoke(() => ShootingInfo.player = 2);
                H.Frames(1);
                if(!ShootingInfo.bossFirstFlag && !ShootingInfo.bossTalkingFlag){ fight++; }
                Assert.DoesNotContain(GameObjectManager.enemyBList, b => b.handler is SwordBullet);
            }
            Assert.Equal(100, fight);
            Assert.Equal(5, ShootingInfo.bossHpStock);
            // With five stocks, the boss's iVal[4] is expected to reach 1, and no SwordBullet may
            // appear in any frame.
            Assert.Equal(1, boss.iVal[4]);
        }

        [Fact]
        public void PauseStopsTheGameAndCanLeaveForTheTitle(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            // b5 pauses, and pressed again it resumes; while paused, ten frames must not move the
            // screen's frame.
            H.Press(b => b.b5 = true);
            Assert.Equal(PAUSE, State(g));
            int frame = Frame(g);
            H.Frames(10);
            Assert.Equal(frame, Frame(g));
            H.Press(b => b.b5 = true);
            Assert.Equal(PLAY, State(g));
            Assert.True(Frame(g) > frame);
            // Pause, move down one row and confirm: this row leaves for the title.
            H.Press(b => b.b5 = true);
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            H.WaitFor<TitleGameCanvas>();
        }

        [Fact]
        public void MissCostsALifeAndTheLastOneAsksToContinue(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            // Two frames into the stage before the first hit.
            H.Frames(2);
            Miss();
            // One life is lost, the no-miss flag drops and the player comes back.
            Assert.Equal(1, ShootingInfo.player);
            Assert.False(ShootingInfo.nomissFlag);
            Assert.True(GameObjectManager.player.liveFlag);
            H.Invoke(() => ShootingInfo.player = 0);
            Miss();
            // With no lives, the miss opens the continue prompt; b1 accepts it, which restores
            // lives to 2 and sets nowContinueCount to 2.
            Assert.Equal(CONTINUE, State(g));
            H.Press(b => b.b1 = true);
            Assert.Equal(PLAY, State(g));
            Assert.Equal(2, ShootingInfo.player);
            Assert.Equal(2, ShootingInfo.nowContinueCount);
            Assert.True(GameObjectManager.player.liveFlag);
            H.Invoke(() => ShootingInfo.player = 0);
            Miss();
            // Down and then b1 declines the continue, ending on the slot screen with GAME OVER.
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            Assert.Equal(SLOT, State(g));
            Assert.Equal("GAME OVER", H.Field<string>(g, "resultMsg"));
        }

        [Fact]
        public void PassingAnExtendScoreGivesALife(){
            Start(ShootingInfo.MODE_NORMAL, 0);
            H.Invoke(() => ShootingInfo.score = 29999999);
            H.Frames(1);
            // A score of 29999999 is expected to give one life, and 1500000000 gives two at once
            // and is kept as beforeOne1UpScore.
            Assert.Equal(2, ShootingInfo.player);
            H.Invoke(() => ShootingInfo.score = 1500000000);
            H.Frames(1);
            Assert.Equal(4, ShootingInfo.player);
            Assert.Equal(1500000000, ShootingInfo.beforeOne1UpScore);
        }

        [Fact]
        public void ARankingScoreEntersItsNameIntoTheRanking(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            // Scores from 1000 down to 991 fill the ranking, so 5000 takes the top place and the
            // game over leads to name entry.
            for(int i = 0; i < 10; i++){ ShootingInfo.saveInfo.hiScore[i] = 1000 - i; }
            H.Invoke(() => ShootingInfo.score = 5000);
            GameOver();
            Assert.Equal(NAME, State(g));
            // These presses spell the name compared at the end; b1 finishes entry, and b2 on the
            // slot screen leaves without saving a replay.
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            H.Press(b => b.u = true);
            for(int i = 0; i < 7; i++){ H.Press(b => b.r = true); }
            H.Press(b => b.b1 = true);
            Assert.Equal(SLOT, State(g));
            H.Press(b => b.b2 = true);
            H.WaitFor<TitleGameCanvas>();
            // The ranking is read after initGameData, so the new entry must outlast that call.
            ShootingInfo.initGameData();
            Assert.Equal("A~      ", ShootingInfo.saveInfo.hiScoreName[0]);
            Assert.Equal(5000, ShootingInfo.saveInfo.hiScore[0]);
            Assert.Equal(1, ShootingInfo.saveInfo.hiStage[0]);
        }

        [Fact]
        public void ASavedReplayPlaysBackToTheSameScore(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_NORMAL, 0);
            // Filling every ranking score with long.MaxValue keeps the run out of the ranking, so
            // game over goes straight to the slot screen.
            for(int i = 0; i < 10; i++){ ShootingInfo.saveInfo.hiScore[i] = long.MaxValue; }
            // b1 is held throughout, with left for 150 frames and right for 250, followed by one
            // b4 press; this builds a run with a nonzero score to record.
            H.pad.held.b1 = true;
            H.pad.held.l = true;
            H.Frames(150);
            H.pad.held.l = false;
            H.pad.held.r = true;
            H.Frames(250);
            H.pad.held.clear();
            H.Press(b => b.b4 = true);
            H.Frames(100);
            GameOver();
            long score = ShootingInfo.score;
            Assert.True(score > 0);
            Assert.Equal(SLOT, State(g));
            // Seven downs pick slot 7. After b1 and one more down, eight rights and b1 save the
            // replay under the name checked below.
            for(int i = 0; i < 7; i++){ H.Press(b => b.d = true); }
            H.Press(b => b.b1 = true);
            H.Press(b => b.d = true);
            for(int i = 0; i < 8; i++){ H.Press(b => b.r = true); }
            H.Press(b => b.b1 = true);
            H.WaitFor<TitleGameCanvas>();
            Assert.Equal("A       ", ShootingInfo.replayIndexData[7].name);
            Assert.Equal(1, ShootingInfo.replayIndexData[7].stage);
            Assert.False(ShootingInfo.replayIndexData[7].placticeFlag);

            TitleGameCanvas title = H.Title();
            // From the title, two downs and b1 open the replay list, seven downs and b1 pick slot
            // 7, and a last b1 starts playback.
            H.Press(b => b.d = true);
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            H.Frames(30);
            for(int i = 0; i < 7; i++){ H.Press(b => b.d = true); }
            H.Press(b => b.b1 = true);
            H.Frames(30);
            H.Press(b => b.b1 = true);
            g = H.WaitFor<ShootingGameCanvas>();
            Assert.Equal(ShootingInfo.MODE_REPLAY, ShootingInfo.gameMode);
            // Playback ends back on the title with the recorded score reproduced and the title in
            // mode 4.
            title = H.WaitFor<TitleGameCanvas>();
            Assert.Equal(score, ShootingInfo.score);
            Assert.Equal(1, ShootingInfo.stage);
            Assert.Equal(4, H.Field<int>(title, "mode"));
        }

        [Fact]
        public void PracticeRunsItsStageAndReturnsToThePracticeMenu(){
            ShootingGameCanvas g = Start(ShootingInfo.MODE_PRACTICE, 2);
            Assert.Equal(2, ShootingInfo.stage);
            // A clear countdown of 2 ends the practice stage on the slot screen, with input logged
            // for replay slot 1.
            H.Invoke(() => ShootingInfo.clearCount = 2);
            H.Frames(2);
            Assert.Equal(SLOT, State(g));
            Assert.True(ShootingInfo.replayData.inputLog[1].Count > 0);
            H.Press(b => b.b2 = true);
            TitleGameCanvas title = H.WaitFor<TitleGameCanvas>();
            // b2 leaves for the title in mode 2.
            Assert.Equal(2, H.Field<int>(title, "mode"));
        }
    }
}
