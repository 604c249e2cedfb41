/*
 * Drives each 2D mover by hand, one move call per frame, and checks positions against sums worked
 * out by hand. Util.setMoverInfo binds a mover to the GameObjectInfo it moves. handler.move
 * returns true while the mover runs and false on the frame it ends. Mover.create builds a sequence
 * whose children run one after another, optionally looping. Angles are in degrees: 0 points along
 * +X, 90 along +Y and 180 along −X, as the straight-mover asserts show.
 */
using drarira.game_object;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.util;
using Xunit;

namespace ShootingProto.Tests{
    public class MoverTests{
        /// <summary>
        /// Builds a live object at the given point with z 0. liveFlag matters to movers that chase
        /// a target: SearchMover stops steering once its target's flag is false.
        /// </summary>
        private static GameObjectInfo at(float x, float y){
            GameObjectInfo go = new GameObjectInfo();
            go.pos.X = x;
            go.pos.Y = y;
            go.pos.Z = 0;
            go.liveFlag = true;
            return go;
        }

        private static float dist(GameObjectInfo a, GameObjectInfo b){
            return Util.length(a.pos.X, a.pos.Y, b.pos.X, b.pos.Y);
        }

        [Fact]
        public void StraightSpeedChangesUpToItsLimit(){
            GameObjectInfo cap = at(0, 0), floor = at(0, 0), plain = at(0, 0);
            // Arguments are angle, speed, acceleration and limit. Each frame moves by the current
            // speed and only then changes it. cap moves 2, 2.5, 3, 3, 3 = 13.5. floor moves 5, 4,
            // 3, 2, 2 = 16. plain has zero acceleration, so its limit of 0 is never applied, and
            // it moves 3 × 5 toward 180°, ending at −15.
            MoverInfo mc = Util.setMoverInfo(BasicMover.create(0, 2, 0.5f, 3), cap);
            MoverInfo mf = Util.setMoverInfo(BasicMover.create(90, 5, -1, 2), floor);
            MoverInfo mp = Util.setMoverInfo(BasicMover.create(180, 3, 0, 0), plain);
            for(int i = 0; i < 5; i++){
                Assert.True(mc.handler.move(mc));
                mf.handler.move(mf);
                mp.handler.move(mp);
            }
            Assert.Equal(2 + 2.5f + 3 + 3 + 3, cap.pos.X, 3);     // a > 0: cap
            Assert.Equal(5 + 4 + 3 + 2 + 2, floor.pos.Y, 3);      // a < 0: floor
            Assert.Equal(-15, plain.pos.X, 3);                    // a == 0: limit unused
            // d holds the unit heading, so 90° gives d.Y 1 and 180° gives d.X −1.
            Assert.Equal(1, floor.d.Y, 3);
            Assert.Equal(-1, plain.d.X, 3);
        }

        [Fact]
        public void DistanceEndStopsExactlyOnTheDistance(){
            GameObjectInfo go = at(10, 10);
            // The two extra arguments select end type 2 (path length) with a length of 50, which
            // is the 30-40-50 distance from (10, 10) to (40, 50). The steps run 3, 4, …, 9 for 42
            // in seven frames. The eighth step of 10 is cut to the 8 left, and move returns false
            // there, so the object lands exactly on (40, 50).
            MoverInfo m = Util.setMoverInfo(BasicMover.create(Util.toDegrees(10, 10, 40, 50), 3, 1, 20, 2, 50), go);
            int frames = 1;
            while(m.handler.move(m)){
                frames++;
            }
            Assert.Equal(8, frames);    // 3 + 4 + ... + 9 = 42, then the 10 is cut to 8
            Assert.Equal(40, go.pos.X, 3);
            Assert.Equal(50, go.pos.Y, 3);
        }

        [Fact]
        public void SequenceRunsStepsInOrderAndAimsWhenTheStepStarts(){
            GameObjectInfo go = at(100, 100), target = at(100, 300);
            MoverInfo seq = Util.setMoverInfo(Mover.create(), go);
            // Added after binding: the children's goInfo is null and comes from the sequence.
            seq.handler.add(seq, BasicMover.create(0, 2, 0, 0, 2, 4));
            // Holds the object still for three frames, checked by the loop below.
            seq.handler.add(seq, StopMover.create(3));
            seq.handler.add(seq, BasicMover.create(target, 5));
            // The target moves before the step starts, so the later asserts show the aim is not
            // taken when the step is added.
            target.pos.X = 500;
            seq.handler.move(seq);
            seq.handler.move(seq);
            Assert.Equal(104, go.pos.X, 3);
            for(int i = 0; i < 3; i++){
                Assert.True(seq.handler.move(seq));
                Assert.Equal(104, go.pos.X, 3);
                Assert.Equal(100, go.pos.Y, 3);
            }
            target.pos.X = 104;
            // This frame starts the chasing step with the target at (104, 300), straight below.
            // Moving the target to 0 afterwards does not bend the path: the second frame keeps
            // heading down, giving y 110 after two steps of 5.
            seq.handler.move(seq);
            target.pos.X = 0;
            seq.handler.move(seq);
            Assert.Equal(104, go.pos.X, 3);
            Assert.Equal(110, go.pos.Y, 3);
        }

        [Fact]
        public void LoopRestartsEachStepFromWhereItStands(){
            GameObjectInfo go = at(0, 0);
            // Here the child is bound to go itself, and the sequence has no object of its own.
            MoverInfo seq = Mover.create();
            seq.handler.add(seq, Util.setMoverInfo(BasicMover.create(0, 2, 0, 0, 2, 4), go));
            // A loop count of 1 gives two passes. Move stays true for frames 1–3 and turns false
            // on frame 4, and x reaches 8. The second pass measures its 4 from x 4, where the
            // first pass left the object, not from 0.
            seq.handler.setLoop(seq, 1);
            Assert.True(seq.handler.move(seq));
            Assert.True(seq.handler.move(seq));
            Assert.True(seq.handler.move(seq));
            Assert.False(seq.handler.move(seq));
            Assert.Equal(8, go.pos.X, 3);
        }

        [Fact]
        public void RotateOrbitsAMovingCentreAndEnds(){
            GameObjectInfo centre = at(100, 100), go = at(100, 100);
            // Starts on the centre: radius grows 5 a frame, the spoke is d = 90, then +10 a frame.
            MoverInfo m = Util.setMoverInfo(RotateMover.create(centre, 90, 10, 0, 0, 5, 0, 0, 1, 6), go);
            for(int i = 1; i <= 6; i++){
                Assert.Equal(i < 6, m.handler.move(m));
                Assert.Equal(5 * i, dist(go, centre), 3);
                Assert.Equal(90 + 10 * i, Util.toDegrees(centre.pos.X, centre.pos.Y, go.pos.X, go.pos.Y), 2);
                centre.pos.X += 3;
            }
            // Negative s turns the other way; a grows its size up to aLimit. End type 2: path length.
            GameObjectInfo sat = at(centre.pos.X + 50, centre.pos.Y);
            // The angle step starts at −10 and grows by 5 up to 20 in size: −10, −15, −20, −20,
            // giving totals of −10, −25, −45, −65 on a fixed radius of 50. The path length is the
            // arc of 60° on radius 50 (about 52.4). It is first passed on frame 4, which returns
            // false. The expected −65 shows that last step is not trimmed back to 60°.
            MoverInfo r = Util.setMoverInfo(RotateMover.create(centre, 0, -10, 5, 20, 0, 0, 0, 2, 50 * 60 * 3.14159f / 180), sat);
            float[] expect = { -10, -25, -45, -65 };
            for(int i = 0; i < 4; i++){
                Assert.Equal(i < 3, r.handler.move(r));
                Assert.Equal(50, dist(sat, centre), 2);
                // The angle reads in the 0–360 range, so −10 appears as 350.
                Assert.Equal(360 + expect[i], Util.toDegrees(new Microsoft.Xna.Framework.Vector2(sat.pos.X - centre.pos.X, sat.pos.Y - centre.pos.Y)), 2);
            }
        }

        [Fact]
        public void SearchReachesAMovingTargetAndKeepsHeadingWithoutIt(){
            // The element stone's arguments; it starts heading away from the target.
            GameObjectInfo target = at(240, 100), stone = at(240, 500);
            MoverInfo m = Util.setMoverInfo(SearchMover.create(target, 90, -1, 1, -1, 11, 0, 0), stone);
            bool reached = false;
            for(int i = 0; i < 200 && !reached; i++){
                // The target swings ±150 in X along a sine wave while the stone, starting 400
                // below it and heading away at 90°, must come within 30 of it inside 200 frames.
                target.pos.X = 240 + 150 * (float)System.Math.Sin(i * 0.05);
                m.handler.move(m);
                reached = dist(stone, target) <= 30;
            }
            Assert.True(reached);
            // With the target dead, its jump to x 0 must not change the stone's heading.
            target.liveFlag = false;
            target.pos.X = 0;
            float dx = stone.d.X, dy = stone.d.Y;
            m.handler.move(m);
            Assert.Equal(dx, stone.d.X, 4);
            Assert.Equal(dy, stone.d.Y, 4);
        }

        [Fact]
        public void WallRunsAlongTheEdgesAndReportsThem(){
            // The walls come from these static screen sizes, which other code shares, so they are
            // set here first.
            GameManager.width = 480;
            GameManager.height = 560;
            GameObjectInfo go = at(240, 300);
            // bVal[1] marks the frame the mover is on a wall, and iVal[1] says which one: 0 right,
            // 1 bottom, 2 left.
            MoverInfo m = Util.setMoverInfo(WallMover.create(0, true, 3, 10, 0, 0), go);
            int[] edges = { 0, 1, 2 };
            foreach(int edge in edges){
                int guard = 0;
                // Each wait is capped at 200 frames, so a mover that never reaches its edge fails
                // instead of hanging.
                while(!(m.bVal[1] && m.iVal[1] == edge) && guard++ < 200){
                    Assert.True(m.handler.move(m));
                }
                // On the edge, heading clockwise along it: right -> down, bottom -> left, left -> up.
                Assert.Equal(edge == 0 ? 480 : edge == 2 ? 0 : go.pos.X, go.pos.X, 3);
                Assert.Equal(edge == 1 ? 560 : go.pos.Y, go.pos.Y, 3);
                Assert.Equal(90 * (edge + 1), Util.toDegrees(new Microsoft.Xna.Framework.Vector2(go.d.X, go.d.Y)), 3);
            }
            // After three turns it leaves through the top.
            for(int i = 0; i < 80; i++){
                m.handler.move(m);
            }
            Assert.True(go.pos.Y < 0);
            Assert.Equal(2, m.iVal[1]);
            // Counter-clockwise from the left edge it turns down.
            GameObjectInfo ccw = at(240, 300);
            // Heading 180 and running counter-clockwise, it meets the left wall first and turns
            // down (d.Y 1).
            MoverInfo c = Util.setMoverInfo(WallMover.create(180, false, 3, 10, 0, 0), ccw);
            while(!c.bVal[1]){
                c.handler.move(c);
            }
            Assert.Equal(2, c.iVal[1]);
            Assert.Equal(1, ccw.d.Y, 3);
        }

        [Fact]
        public void SplineBendsItsStartAndEndsOnTheTarget(){
            GameObjectInfo go = at(50, 50);
            MoverInfo m = Util.setMoverInfo(SplineMover.create(245, 80, 5, -0.03f, 3, 60, 200), go);
            m.handler.move(m);
            // The first step's heading is about 60° off the straight line to (245, 80), so the
            // path starts bent. The 1000-frame cap turns a spline that never ends into a failed
            // assertion.
            Assert.InRange(Util.toDegrees(new Microsoft.Xna.Framework.Vector2(go.d.X, go.d.Y)) - Util.toDegrees(50, 50, 245, 80), 59f, 61f);
            int frames = 1;
            while(m.handler.move(m) && frames < 1000){
                frames++;
            }
            Assert.True(frames < 1000);
            Assert.Equal(245, go.pos.X, 3);
            Assert.Equal(80, go.pos.Y, 3);
        }

        [Fact]
        public void OptionFollowsItsTargetAtTheOffset(){
            GameObjectInfo boss = at(200, 100), opt = at(200, 100);
            // The offset is (30, 50) and the step is 5. The first frame moves 5 toward the offset
            // point. Within 30 frames it has caught up and sits on boss + (30, 50), even though
            // the boss keeps moving 2 a frame.
            MoverInfo m = Util.setMoverInfo(OptionMover.create(boss, 30, 50, 5), opt);
            m.handler.move(m);
            Assert.Equal(5, Util.length(200, 100, opt.pos.X, opt.pos.Y), 3);
            for(int i = 0; i < 30; i++){
                boss.pos.X += 2;
                Assert.True(m.handler.move(m));
            }
            Assert.Equal(boss.pos.X + 30, opt.pos.X, 3);
            Assert.Equal(boss.pos.Y + 50, opt.pos.Y, 3);
        }

        [Fact]
        public void DisposePoolsOnceAndUnbinds(){
            MoverInfo a = Util.setMoverInfo(BasicMover.create(0, 1), at(0, 0));
            MoverInfo.dispose(a);
            // Disposing again and disposing null must not add a to the pool twice. The next two
            // creates are distinct objects, and if a comes back it has no bound object.
            MoverInfo.dispose(a);
            MoverInfo.dispose(null);
            MoverInfo first = MoverInfo.create();
            MoverInfo second = MoverInfo.create();
            Assert.NotSame(first, second);
            Assert.Null((first == a ? first : second).goInfo);
        }
    }
}
