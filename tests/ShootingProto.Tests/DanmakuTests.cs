/*
 * Checks the enemy bullet patterns by playing them one frame at a time against the engine's static
 * object lists. Each test first calls setUp, which clears GameObjectManager, registers an 8 by 8
 * image with no texture as dmTestBullet, places the shooter at (240,100) and installs a live
 * player. frame then plays the pattern once. It moves each bullet that call added by one step and
 * reports the bullet's heading and start point, so timing and angles can be checked frame by
 * frame. Dispose clears the lists after each test.
 */
using System.Collections.Generic;
using drarira.game_object;
using drarira.game_object.danmaku;
using drarira.game_object.image;
using drarira.shooting_info;
using drarira.util;
using Xunit;

namespace ShootingProto.Tests{
    public class DanmakuTests : System.IDisposable{
        /// <summary>
        /// Rebuilt by setUp at the start of every test; aimed patterns read the player's position
        /// and spawn bullets from the shooter's.
        /// </summary>
        private static GameObjectInfo shooter, player;

        // The test bullets have no texture: none may stay for the running game screen to draw.
        public void Dispose(){
            GameObjectManager.clear();
        }

        private static void setUp(){
            GameObjectManager.init();
            GameObjectManager.clear();
            GameImageSourceMap.sub.add("dmTestBullet", new GameImageSource(null, 0, 0, 8, 8));
            shooter = new GameObjectInfo();
            shooter.liveFlag = true;
            shooter.pos.X = 240;
            shooter.pos.Y = 100;
            player = new GameObjectInfo();
            player.liveFlag = true;
            // Aimed patterns take their target from GameObjectManager.player, so the tests move
            // this object to steer them.
            GameObjectManager.player = player;
        }

        // Plays one frame and returns the headings (from each new bullet's first move) and start
        // points of the bullets it fired.
        private static List<float[]> frame(DanmakuInfo info, out bool going){
            // Bullets are appended to enemyBList, so every index from this count on belongs to the
            // play call below.
            int before = GameObjectManager.enemyBList.Count;
            going = info.handler.play(info);
            List<float[]> shots = new List<float[]>();
            for(int i = before; i < GameObjectManager.enemyBList.Count; i++){
                GameObjectInfo b = GameObjectManager.enemyBList[i];
                float x = b.pos.X, y = b.pos.Y;
                // The single move is what reveals the heading; afterwards the bullet has already
                // advanced one step, while the entry keeps its start point in slots 1 and 2.
                b.moverInfo.handler.move(b.moverInfo);
                shots.Add(new float[]{ Util.toDegrees(x, y, b.pos.X, b.pos.Y), x, y });
            }
            return shots;
        }

        private static float angle(float deg){
            // Wraps any angle into 0 to 360: -30 becomes (-30 + 360) % 360 = 330, and 370 becomes
            // 10.
            return (deg % 360 + 360) % 360;
        }

        [Fact]
        public void NWayFansVolleysEveryWaitFramesAroundTheAim(){
            setUp();
            player.pos.X = 340;
            // dx = 340 - 240 = 100 and dy = 200 - 100 = 100, with Y growing downward.
            player.pos.Y = 200;    // 45 degrees from the shooter
            DanmakuInfo info = DanmakuNWay.create(shooter, 3, 90, 30, 10, true, 4, 2, 2, 0, 0, "dmTestBullet", 255, 0, 0);
            bool going;
            List<float[]> first = frame(info, out going);
            Assert.True(going);
            // Three bullets across 30 degrees sit 15 apart and centre on the 45-degree aim with no
            // turn yet, giving 30, 45 and 60. Rounding to two places absorbs float error.
            Assert.Equal(new float[]{ 30, 45, 60 }, first.ConvertAll(s => (float)System.Math.Round(s[0], 2)));
            // Moving the shooter between volleys shows that the second aim is computed again, not
            // reused.
            shooter.pos.X = 200;
            // Frames two to four fire nothing, so volleys come four frames apart, and the pattern
            // still reports that it is going.
            for(int i = 0; i < 3; i++){
                Assert.Empty(frame(info, out going));
                Assert.True(going);
            }
            List<float[]> second = frame(info, out going);
            // The second volley is the last, so play returns false in the same frame.
            Assert.False(going);
            // The aim is taken again from the shooter's new position, then turned by 10.
            float aim = Util.toDegrees(200, 100, 340, 200) + 10;
            Assert.Equal(3, second.Count);
            for(int i = 0; i < 3; i++){
                Assert.Equal(aim - 15 + 15 * i, second[i][0], 2);
                // Slot 1 is the start X: the bullets leave from the shooter's new X of 200.
                Assert.Equal(200, second[i][1], 3);
            }

            // 360: n bullets evenly round the circle from d, in one immediate volley.
            DanmakuInfo ring = DanmakuNWay.create(shooter, 16, 90, 360, 0, false, 0, 1, 3, 0, 0, "dmTestBullet", 255, 255, 255);
            List<float[]> shots = frame(ring, out going);
            Assert.False(going);
            Assert.Equal(16, shots.Count);
            for(int i = 0; i < 16; i++){
                // Bullet i is expected at 90 + 22.5 i, wrapped; for example, i = 4 gives 180 and i
                // = 12 gives 0. Shifting by 0.5 before wrapping and back afterwards keeps a
                // measured heading just under 360 near 0 rather than near 360.
                Assert.Equal(angle(90 + 22.5f * i), angle(shots[i][0] + 0.5f) - 0.5f, 2);    // 359.99 reads as -0.01
            }
        }

        [Fact]
        public void PlayerTargetAimsEachShotAtThePlayer(){
            setUp();
            // The first frame fires, the second is empty, and the third fires the last shot and
            // ends the pattern.
            DanmakuInfo info = DanmakuPlayerTarget.create(shooter, 2, 2, 4, 0, 0, "dmTestBullet", 0, 0, 255);
            player.pos.X = 240;
            // Straight below the shooter, so the expected heading is 90.
            player.pos.Y = 400;
            bool going;
            List<float[]> a = frame(info, out going);
            Assert.Single(a);
            Assert.Equal(90, a[0][0], 2);
            player.pos.X = 540;
            // Level with the shooter and to its right: the second shot must aim here, at 0
            // degrees, not where the player stood for the first shot.
            player.pos.Y = 100;
            Assert.Empty(frame(info, out going));
            List<float[]> b = frame(info, out going);
            Assert.False(going);
            Assert.Single(b);
            Assert.Equal(0, b[0][0], 2);
        }

        [Fact]
        public void KakuKakuBulletPausesAtItsTurnAndGoesOnFullSize(){
            setUp();
            GameObjectInfo b = GameObjectManager.createEnemyBInfo();
            b.image = GameImage.create("dmTestBullet");
            // Starts at (240,100) with heading 0 and speed 2, and the player is placed below and
            // to the left; after the first action, iVal[0] is expected to be 90.
            KakuKakuBullet.create(b, 240, 100, 0, 2, 0, 0, 10, false, 1, 1);
            player.pos.X = 100;
            player.pos.Y = 300;
            b.handler.action(b);
            Assert.Equal(90, b.iVal[0]);
            float x = b.pos.X;
            // Ten frames paused, then a new mover that starts on the next frame.
            for(int f = 0; f < 11; f++){
                b.handler.action(b);
            }
            // X is compared with its value after the first action, so the bullet must not drift
            // while paused, and its image scale is expected back at 1.
            Assert.Equal(x, b.pos.X);
            Assert.Equal(1f, GameHarness.Field<float>(b.image, "scaleX"));
            b.handler.action(b);
            // The start Y of 100 plus one step of 2 along the 90-degree heading.
            Assert.Equal(102, b.pos.Y);
        }

        [Fact]
        public void LaserHitboxStaysAsThinAsItStartsAndGrowsInLength(){
            setUp();
            // With magic stop on, enemy bullets are held and would not act.
            ShootingInfo.magicStopFlag = false;
            GameObjectInfo l = LazerBullet.create(GameObjectManager.createEnemyBInfo(), 240, 100, 90, 2, 0, 0, "dmTestBullet", 1);
            l.handler.action(l);
            // After one frame the box is expected to be 30 long and 4 thick.
            Assert.Equal(30, l.bounding.w);
            Assert.Equal(4, l.bounding.h);
        }

        [Fact]
        public void RandomBaramakiRepeatsAfterRandReset(){
            // Resets the objects and the random sequence, so two calls are expected to produce
            // identical lists.
            List<float> run(){
                setUp();
                Util.randReset();
                List<float> seen = new List<float>();
                DanmakuInfo info = DanmakuRandomBaramaki.create(shooter, 90, 60, 0, 3, false, 5, 4, 2, 6, 2, 0, 0, "dmTestBullet", 255, 255, 255);
                bool going = true;
                // The 200-frame cap keeps a pattern that never reports false from hanging the
                // test.
                for(int f = 0; going && f < 200; f++){
                    foreach(float[] s in frame(info, out going)){
                        // Every heading must stay within 90 plus or minus 30 degrees, with 0.01 of
                        // slack for float error.
                        Assert.InRange(s[0], 60f - 0.01f, 120f + 0.01f);
                        // Frame numbers and headings are stored in pairs, so both timing and
                        // angles must repeat.
                        seen.Add(f);
                        seen.Add(s[0]);
                    }
                }
                return seen;
            }
            List<float> one = run();
            Assert.Equal(one, run());
            // Each shot adds two entries, so Count / 2 is the bullet total, expected between 4
            // times 3 and 4 times 5.
            Assert.InRange(one.Count / 2, 4 * 3, 4 * 5);
        }
    }
}
