/*
 * Checks GameImage against the two source maps: which map a lookup reads first, how frames step
 * over a sprite sheet, how the blur trail's alpha fades, and how disposeAll hands images back to
 * the pool. Each test registers its sources with its own ids on the shared static maps. Textures
 * come from the running game through GameHarness.
 */
using System.Collections.Generic;
using drarira.game_object.image;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

namespace ShootingProto.Tests{
    public class ImageTests{
        // A texture needs the running game's GraphicsDevice, made on its thread.
        private static Texture2D texture(int w, int h){
            Texture2D tex = null;
            // The lambda writes tex on the game thread, and the method returns tex after Invoke,
            // so it depends on the lambda having run by then.
            GameHarness.Invoke(() => tex = new Texture2D(drarira.manager.GameManager.graphicsDevice, w, h));
            return tex;
        }

        [Fact]
        public void SubIsSearchedBeforeMasterAndMissingIdThrows(){
            // Null textures are enough here because only the source width is read. The id stored
            // in both maps shows which map the lookup used.
            GameImageSourceMap.master.add("imgTestBoth", new GameImageSource(null, 0, 0, 10, 10));
            GameImageSourceMap.master.add("imgTestMaster", new GameImageSource(null, 0, 0, 30, 30));
            GameImageSourceMap.sub.add("imgTestBoth", new GameImageSource(null, 0, 0, 20, 20));
            Assert.Equal(20, GameImage.create("imgTestBoth").width);
            Assert.Equal(30, GameImage.create("imgTestMaster").width);
            Assert.Throws<KeyNotFoundException>(() => GameImage.create("imgTestNone"));
        }

        [Fact]
        public void AnimateMovesByWidthsAndWrapsAtTheSheetEdge(){
            // A 40x20 sheet of 10x10 cells; the source is its second cell.
            GameImageSourceMap.sub.add("imgTestSheet", new GameImageSource(texture(40, 20), 10, 0, 10, 10));
            GameImage image = GameImage.create("imgTestSheet");
            Assert.Equal(new Rectangle(10, 0, 10, 10), image.frameRect());
            // The expected values count frames from the source cell, not from the previous frame:
            // 10 + 3 × 10 = 40 reaches the sheet's width, so the frame moves to x 0 one row down
            // (y 10).
            image.animate(2);
            Assert.Equal(new Rectangle(30, 0, 10, 10), image.frameRect());
            image.animate(3);
            Assert.Equal(new Rectangle(0, 10, 10, 10), image.frameRect());
            // A placeholder texture smaller than a frame: frames keep moving along X.
            GameImageSourceMap.sub.add("imgTestTiny", new GameImageSource(texture(1, 1), 5, 5, 10, 10));
            image = GameImage.create("imgTestTiny");
            // With the 1×1 texture there is no wrap: x is 5 + 3 × 10 = 35 and y stays 5.
            image.animate(3);
            Assert.Equal(new Rectangle(35, 5, 10, 10), image.frameRect());
        }

        [Fact]
        public void BlurTrailFadesAndTurnsOff(){
            GameImageSourceMap.sub.add("imgTestBlur", new GameImageSource(null, 0, 0, 10, 10));
            GameImage image = GameImage.create("imgTestBlur");
            image.alpha(200);
            // The trail keeps 5 positions. Every slot fades below the image's alpha of 200 and
            // further down the trail. Slot 5 lies past the count, so its alpha is 0.
            image.blur(new Vector3[5], 5);
            Assert.True(image.blurAlpha(0) < 200);
            Assert.True(image.blurAlpha(4) > 0 && image.blurAlpha(4) < image.blurAlpha(0));
            Assert.Equal(0, image.blurAlpha(5));
            // A null array with a count of 0 turns the trail off, so even slot 0 reads 0.
            image.blur(null, 0);
            Assert.Equal(0, image.blurAlpha(0));
        }

        [Fact]
        public void DisposeAllReturnsLiveImagesFresh(){
            GameImageSourceMap.sub.add("imgTestPool", new GameImageSource(texture(40, 20), 0, 0, 10, 10));
            GameImage held = GameImage.create("imgTestPool");
            // held is given a moved frame and a live trail, so reuse shows whether disposeAll
            // resets both.
            held.animate(1);
            held.blur(new Vector3[2], 2);
            GameImage.disposeAll();
            HashSet<GameImage> reused = new HashSet<GameImage>();
            // The pool's order is not assumed. Images are created until held comes back, and the
            // 100000 cap turns a pool that never returns it into a failed assertion instead of an
            // endless loop.
            for (int i = 0; i < 100000 && !reused.Contains(held); i++){
                reused.Add(GameImage.create("imgTestPool"));
            }
            Assert.Contains(held, reused);
            Assert.Equal(new Rectangle(0, 0, 10, 10), held.frameRect());
            Assert.Equal(0, held.blurAlpha(0));
            // The running screen's images went back too: it sets itself up again, as at its start.
            GameHarness.Invoke(() => drarira.manager.GameManager.canvas.init(drarira.manager.GameManager.canvasContent));
        }
    }
}
