/*
 * Checks Util's seeded random numbers and its angle and distance helpers.
 */
using drarira.util;
using Microsoft.Xna.Framework;
using Xunit;

namespace ShootingProto.Tests{
    public class UtilTests{
        [Fact]
        public void RandomRangesAndRepeatAfterReset(){
            Util.randReset();
            int[] first = new int[200];
            bool sawMax = false;
            for(int i = 0; i < first.Length; i++){
                // randInt(2) must stay in 0 to 2 inclusive, and over 200 draws must hit 2 at least
                // once.
                first[i] = Util.randInt(2);
                Assert.InRange(first[i], 0, 2);
                sawMax |= first[i] == 2;
                Assert.InRange(Util.randFloat(5, 6), 5f, 6f);
            }
            Assert.True(sawMax);
            Util.randReset();
            for(int i = 0; i < first.Length; i++){
                Assert.Equal(first[i], Util.randInt(2));
                // randFloat is drawn in the same order as the first pass, so the randInt values
                // line up after the reset.
                Util.randFloat(5, 6);
            }
        }

        [Fact]
        public void AnglesUseScreenAxes(){
            // The line from the origin to (0, 10) gives 90 degrees and the vector (0, -1) gives
            // 270.
            Assert.Equal(90f, Util.toDegrees(0, 0, 0, 10), 3);
            Assert.Equal(270f, Util.toDegrees(new Vector2(0, -1)), 3);
            Assert.Equal(5f, Util.length(0, 0, 3, 4), 3);
        }
    }
}
