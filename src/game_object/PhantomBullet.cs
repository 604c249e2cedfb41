/*
 * A spawn marker from the effect pool that appears at a point, swells to full size and shrinks
 * again over 60 frames. On its last frame it fires a real enemy bullet aimed at the player.
 * iVal[1] counts down from 60 against the total held in iVal[2], and isDeath ends the marker when
 * the countdown reaches 0.
 */
using drarira.game_object.image;
using drarira.game_object.mover.d2;
using drarira.util;

namespace drarira.game_object
{

    public class PhantomBullet : BasicBullet
    {
        private static PhantomBullet handler = new PhantomBullet();

        public const int KAZE = 0;
        
        public static GameObjectInfo create(float x, float y, int div)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = PhantomBullet.handler;
            
            info.pos.X = x;
            info.pos.Y = y;

            if (div == PhantomBullet.KAZE)
            {
                info.imageId = "pBullet_kaze";
                info.image = GameImage.create(info.imageId);
            }

            // Starts at zero scale, so nothing shows before the first move call.
            info.image.scale(0f, 0f);

            info.iVal[0] = div;
            info.iVal[1] = 60;
            info.iVal[2] = 60;

            return info;
        }
        
        protected override void move(GameObjectInfo info)
        {
            if (info.iVal[1] == 1)
            {
                if (info.iVal[0] == PhantomBullet.KAZE)
                {
                    // The fired bullet starts at speed 2 and accelerates by 0.02 up to 3, along
                    // the angle from this point to the player's current position, tinted white.
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), 2, 0.02f, 3), "vBullet_kaze", 255, 255, 255);
                }

                // Dropping to 0 lets isDeath end the marker right after it fires.
                info.iVal[1]--;
            }
            else
            {
                //大きくなるとき
                if (info.iVal[2] / 2 < info.iVal[1])
                {
                    // Uses the same swell-and-shrink curve as KakuKakuBullet's pause: with 60
                    // frames the scale is 0 at 60, 1 at 30, and about 0.07 at 2, the last frame
                    // before firing.
                    float r = (info.iVal[2] / 2f - (info.iVal[1] - info.iVal[2] / 2f)) / (info.iVal[2] / 2f);
                    info.image.scale(r, r);
                }
                else
                {
                    float r = info.iVal[1] / (info.iVal[2] / 2f);
                    info.image.scale(r, r);
                }

                info.iVal[1]--;
            }
        }

        /// <summary>
        /// Overrides the base paint, so no rotation or tint is applied; the image is only scaled in
        /// move.
        /// </summary>
        protected override void paint(GameObjectInfo info)
        {
        }

        public override bool isDeath(GameObjectInfo info)
        {
            return info.iVal[1] == 0;
        }
    }
}
