/*
 * Drives the title screen through the running game with pad presses and checks each menu's outcome
 * by reading the canvas's private fields and ShootingInfo's static state. Open walks the main menu
 * from its top row and waits for the chosen menu to settle, so most tests start from it. All tests
 * share one game and one set of static save data, so several delete the files or reset the flags
 * they change before they end.
 */
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using drarira.canvas;
using drarira.effect;
using drarira.manager;
using drarira.shooting_info;
using Xunit;
using H = ShootingProto.Tests.GameHarness;

namespace ShootingProto.Tests{
    /// <summary>The title screen's jobs, played through the real Game1 with the test pad.</summary>
    public class TitleTests{
        /// <summary>
        /// Values of the canvas's private mode field, read through Mode, for the title menu and
        /// each screen it opens.
        /// </summary>
        const int TITLE = 0, START = 1, PRACTICE = 2, REPLAY = 3, REPLAY_STAGE = 4, RANKING = 5, CONFIG = 6;

        static int Mode(TitleGameCanvas t){ return H.Field<int>(t, "mode"); }

        // Chooses a title menu row from the top and waits for its menu to open.
        static TitleGameCanvas Open(int row){
            TitleGameCanvas title = H.Title();
            for(int i = 0; i < row; i++){ H.Press(b => b.d = true); }
            H.Press(b => b.b1 = true);
            H.Frames(30);
            return title;
        }

        [Fact]
        public void LoadingAndIntroRunAndZSkipsTheIntro(){
            H.Invoke(() => GameManager.next(new TitleGameCanvas(), ""));
            // Waits at most 60 frames for the change effect to reach its wait state; the assert
            // below fails if it takes longer.
            for(int i = 0; i < 60 && GameManager.changeEffectFlag != GameManager.CHANGE_EFFECT_WAIT; i++){ H.Frames(1); }
            Assert.Equal(GameManager.CHANGE_EFFECT_WAIT, GameManager.changeEffectFlag);
            TitleGameCanvas title = H.WaitFor<TitleGameCanvas>();
            H.Frames(20);
            int count = H.Field<int>(title, "animationCnt");
            // After 20 frames the intro counter must be running but not yet past its end, so the
            // skip below is what ends it.
            Assert.InRange(count, 1, 229);
            H.Press(b => b.b1 = true);
            // One b1 press must push the counter past 230, the end of the intro, while the mode
            // stays on the title menu.
            Assert.True(H.Field<int>(title, "animationCnt") > 230);
            Assert.Equal(TITLE, Mode(title));
        }

        [Fact]
        public void MenuWrapsAndStartOpensTheGameAsTypeB(){
            TitleGameCanvas title = H.Title();
            H.Press(b => b.u = true);
            // Up from the top row wraps to row 5, the last of the six rows that Open(0) to Open(5)
            // reach.
            Assert.Equal(5, H.Field<int>(title, "selectIndex"));
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            Assert.Equal(START, Mode(title));
            H.Frames(30);
            // In the start menu the second row must start the game as type B in normal mode.
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            H.WaitFor<ShootingGameCanvas>();
            Assert.Equal(ShootingInfo.TYPE_B, ShootingInfo.playerType);
            Assert.Equal(ShootingInfo.MODE_NORMAL, ShootingInfo.gameMode);
        }

        [Fact]
        public void PracticeStageIsLockedUntilTheOneBeforeIsCleared(){
            ShootingInfo.saveInfo.maxClearStage = 0;
            TitleGameCanvas title = Open(1);
            Assert.Equal(PRACTICE, Mode(title));
            // Stage 2 is picked, but with nothing cleared b1 must leave the practice menu open.
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            Assert.Equal(PRACTICE, Mode(title));

            ShootingInfo.saveInfo.maxClearStage = 1;
            ShootingInfo.saveInfo.maxClearElementPow[0] = 2500;
            title = Open(1);
            H.Press(b => b.d = true);
            // Four right presses on the power row must set the practice power to the recorded
            // 2500.
            for(int i = 0; i < 4; i++){ H.Press(b => b.r = true); }
            Assert.Equal(2500, ShootingInfo.practiceElementPow[0]);
            H.Press(b => b.b1 = true);
            Assert.Equal(START, Mode(title));
            Assert.Equal(2, H.Field<int>(title, "practiceStage"));
        }

        [Fact]
        public void ReplayListOpensASavedReplayAndRefusesAnEmptySlot(){
            ShootingInfo.replayData.name = "TESTER  ";
            ShootingInfo.replayData.timestamp = "2026/12/13 10:00:00";
            ShootingInfo.replayData.reachStage = 1;
            ShootingInfo.saveReplayData(12);
            TitleGameCanvas title = Open(2);
            Assert.Equal(REPLAY, Mode(title));
            // Right turns to page 1; there one down lands on an empty slot, which b1 must refuse,
            // and a second down lands on slot 12, saved above.
            H.Press(b => b.r = true);
            Assert.Equal(1, H.Field<int>(title, "replayPage"));
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            Assert.Equal(REPLAY, Mode(title));
            H.Press(b => b.d = true);
            H.Press(b => b.b1 = true);
            Assert.Equal(REPLAY_STAGE, Mode(title));
            Assert.Equal("TESTER  ", ShootingInfo.replayData.name);
        }

        /// <summary>Any object but save data: notes when the formatter makes one.</summary>
        [Serializable]
        public class NotSaveData : ISerializable{
            /// <summary>
            /// Static, because the formatter builds its own instance, and this is how the test
            /// learns whether it did.
            /// </summary>
            public static bool made;
            public NotSaveData(){}
            protected NotSaveData(SerializationInfo info, StreamingContext context){ made = true; }
            public void GetObjectData(SerializationInfo info, StreamingContext context){}
        }

        [Fact]
        public void AReplayFileOfAnotherTypeIsRefusedBeforeItsObjectIsMade(){
            // Writes a formatter stream of a type that is not save data into slot 13's file.
            using(FileStream fs = new FileStream("replay\\replay_13", FileMode.Create)){ new BinaryFormatter().Serialize(fs, new NotSaveData()); }
            ShootingInfo.initGameData();
            // Reloading the index must already mark slot 13 as unused.
            Assert.False(ShootingInfo.replayIndexData[13].use);
            TitleGameCanvas title = Open(2);
            H.Press(b => b.r = true);
            // Page 1 and three downs reach slot 13; b1 must neither open it nor build the stored
            // object.
            for(int i = 0; i < 3; i++){ H.Press(b => b.d = true); }
            H.Press(b => b.b1 = true);
            Assert.Equal(REPLAY, Mode(title));
            Assert.False(NotSaveData.made);
            File.Delete("replay\\replay_13");
        }

        [Fact]
        public void RankingReturnsToTheMenuOnAnyButton(){
            TitleGameCanvas title = Open(3);
            Assert.Equal(RANKING, Mode(title));
            H.Press(b => b.b4 = true);
            H.Frames(20);
            Assert.Equal(TITLE, Mode(title));
        }

        [Fact]
        public void ConfigExitSavesConfDatThatTheNextStartReads(){
            // Removing the file first means the existence check below proves the config exit wrote
            // it.
            File.Delete("conf.dat");
            ShootingInfo.saveInfo.bossTalk = true;
            TitleGameCanvas title = Open(4);
            Assert.Equal(CONFIG, Mode(title));
            H.Press(b => b.d = true);
            H.Press(b => b.r = true);
            Assert.False(ShootingInfo.saveInfo.bossTalk);
            H.Press(b => b.u = true);
            H.Press(b => b.u = true);
            // The two ups reach the row whose b1 closes the config and saves.
            H.Press(b => b.b1 = true);
            Assert.True(File.Exists("conf.dat"));
            ShootingInfo.saveInfo.bossTalk = true;
            // The in-memory flag is set back to true, so only reading conf.dat can make it false
            // again.
            ShootingInfo.initGameData();
            Assert.False(ShootingInfo.saveInfo.bossTalk);
            ShootingInfo.saveInfo.bossTalk = true;
            File.Delete("conf.dat");
        }

        [Fact]
        public void ExitAsksTheProgramToClose(){
            Open(5);
            // Game's private Platform object counts exit requests in _isExiting; above zero means
            // the exit row asked the game to close.
            object platform = typeof(Microsoft.Xna.Framework.Game).GetField("Platform", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(Game1.instance);
            Assert.True(H.Field<int>(platform, "_isExiting") > 0);
            // The other tests go on with the same game.
            platform.GetType().GetField("_isExiting", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(platform, 0);
        }
    }
}
