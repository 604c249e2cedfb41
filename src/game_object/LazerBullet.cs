/*
 * An enemy laser segment whose drawn image and rotated-box hitbox both lengthen every frame while
 * it moves along a fixed heading. The heading d also becomes the box's rotation. fVal[2] is a
 * shared length factor that move raises and paint reads, so the hitbox and the image grow in step.
 */
using Microsoft.Xna.Framework;
using drarira.bounding;
using drarira.game_object.image;
using drarira.game_object.mover.d2;
using drarira.shooting_info;
using drarira.util;

namespace drarira.game_object
{

    public class LazerBullet : GameObject
    {
        private static LazerBullet handler = new LazerBullet();

        public static GameObjectInfo create(GameObjectInfo info, float x, float y, float d, float s, float a, float aLimit, string imageId, float scale)
        {
            info.handler = LazerBullet.handler;
            info.hp = 1;
            info.attack = 1;

            info.imageId = imageId;
            
            info.pos.X = x;
            info.pos.Y = y;

            info.bounding.div = Bounding.ROTATE_BOX;
            // For ROTATE_BOX the r field carries the heading angle, not a radius; 15 by 4 is the
            // box size at factor 1.
            info.bounding.r = d;
            info.bounding.w = 15;
            info.bounding.h = 4;

            info.moverInfo = Util.setMoverInfo(BasicMover.create(d, s, a, aLimit), info);
            
            info.image = GameImage.create(imageId);

            //变数初期化
            info.fVal[0] = d;
            // fVal[1] is the growth per frame and fVal[2] the current factor, starting at 1.
            info.fVal[1] = scale;
            info.fVal[2] = 1;

            //カウント用变数
            info.iVal[0] = 0;
            info.iVal[1] = 0;

            //色强制变更用变数
            info.iVal[2] = 0;

            return info;
        }
        
        protected override void move(GameObjectInfo info)
        {
            // While magicStopFlag is set the laser grows at a tenth of its rate; no upper limit is
            // applied here.
            if (ShootingInfo.magicStopFlag)
            {
            	info.fVal[2] += info.fVal[1] / 10;
            }
            else
            {
            	info.fVal[2] += info.fVal[1];
            }

            // Hitbox length scales with the factor while thickness grows ten times slower; e.g.
            // factor 3 gives w 45 and h (int)(4*1.2)=4.
            info.bounding.w = (int) (15 * info.fVal[2]);
            info.bounding.h = (int) (4 * (1 + (info.fVal[2] - 1) / 10));
        }

        protected override void paint(GameObjectInfo info)
        {
            if (info.imageId == "nidle" ||
                info.imageId == "vBullet_hi" ||
                info.imageId == "vBullet_mizu" ||
                info.imageId == "vBullet_ti" ||
                info.imageId == "vBullet_kaze" ||
                info.imageId == "vBullet_hikari")
            {
                // Uses the same stretch as the hitbox: the full factor along the length and a
                // tenth of the excess across it.
                info.image.scale(info.fVal[2], 1 + (info.fVal[2] - 1) / 10);
                info.image.rotate(Util.toDegrees(new Vector2(info.d.X, info.d.Y)));
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
