/*
 * Sets up ordinary bullets in a GameObjectInfo passed in by the caller, then drives their
 * per-frame spin, scaling and tint through one shared handler. The three create overloads chain
 * together. The plain one sets 1 hp, 1 attack, a circle of radius 4 and an optional mover. The
 * colour overload adds a tint flag and RGB values. The full overload then swaps in a hitbox chosen
 * by image and attack, and sets the given attack and hp. move counts frames in iVal[0], and paint
 * reads that count, the attack value and the tint slots to shape the drawn image.
 */
using Microsoft.Xna.Framework;
using drarira.bounding;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.util;

namespace drarira.game_object
{

    public class BasicBullet : GameObject
    {
        /// <summary>
        /// The class has no fields of its own besides this one, so a single instance serves every
        /// bullet and each bullet's state lives only in its GameObjectInfo.
        /// </summary>
        private static BasicBullet handler = new BasicBullet();

        public static GameObjectInfo create(GameObjectInfo info, float x, float y, MoverInfo moverInfo, string imageId)
        {
            info.handler = BasicBullet.handler;
            info.hp = 1;
            info.attack = 1;

            info.imageId = imageId;
            
            info.pos.X = x;
            info.pos.Y = y;

            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4;

            if (moverInfo != null)
            {
                // The mover is optional; when null is passed, no mover is attached here.
                info.moverInfo = Util.setMoverInfo(moverInfo, info);
            }
            
            info.image = GameImage.create(imageId);

            //カウント用变数
            info.iVal[0] = 0;
            info.iVal[1] = 0;

            //色强制变更用变数
            info.iVal[2] = 0;

            return info;
        }
        public static GameObjectInfo create(GameObjectInfo info, float x, float y, MoverInfo moverInfo, string imageId, byte r, byte g, byte b)
        {
            // The base overload returns the same info it was given, so ginfo and info are one
            // object.
            GameObjectInfo ginfo = create(info, x, y, moverInfo, imageId);

            //色强制变更用变数
            ginfo.iVal[2] = 1;
            ginfo.iVal[3] = r;
            ginfo.iVal[4] = g;
            ginfo.iVal[5] = b;

            return ginfo;
        }

        public static GameObjectInfo create(GameObjectInfo info, float x, float y, MoverInfo moverInfo, int attack, int hp, string imageId, byte r, byte g, byte b)
        {
            GameObjectInfo resultInfo = create(info, x, y, moverInfo, imageId, r, g, b);

            // resultInfo is the same object as info, so writing info.bounding here changes the
            // returned bullet. Combinations not listed, such as playerBullet2 with attack 3, keep
            // the radius-4 circle from the base overload.
            if (imageId == "playerBullet")
            {
                info.bounding.div = Bounding.BOX;
                info.bounding.w = 25;
                info.bounding.h = 35;
            }
            else if (imageId == "playerBullet2" && attack == 1)
            {
                info.bounding.div = Bounding.CIRCLE;
                info.bounding.r = 17;
            }
            else if (imageId == "playerBullet2" && attack == 2)
            {
                info.bounding.div = Bounding.CIRCLE;
                info.bounding.r = 25;
            }
            else if (imageId == "playerBullet3" && attack == 1)
            {
                info.bounding.div = Bounding.BOX;
                info.bounding.w = 35;
                info.bounding.h = 35;
            }
            else if (imageId == "playerBullet3" && attack == 3)
            {
                info.bounding.div = Bounding.BOX;
                info.bounding.w = 70;
                info.bounding.h = 70;
            }
            else if (imageId == "hikaruMagicCircle")
            {
                info.bounding.div = Bounding.CIRCLE;
                info.bounding.r = 75;

                // The magic circle is drawn at quarter size while its hitbox radius is 75.
                info.image.scale(0.25f, 0.25f);
            }

            resultInfo.attack = attack;
            resultInfo.hp = hp;

            return resultInfo;
        }

        protected override void move(GameObjectInfo info)
        {
            if (info.imageId == "hikaruMagicCircle")
            {
                // The spin angle is three times the frame count, e.g. 90 at frame 30. The count is
                // checked before it is incremented, so hp drops to 0 on the 301st call.
                info.image.rotate(info.iVal[0] * 3);
                
                if (info.iVal[0] == 300)
                {
                    info.hp = 0;
                }
            }
            info.iVal[0]++;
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
                // Directional images are turned to face the travel vector d.
                info.image.rotate(Util.toDegrees(new Vector2(info.d.X, info.d.Y)));
            }
            else if (info.imageId == "maruBullet" || info.imageId == "pinkBullet")
            {
                // Spins two degrees per counted frame, e.g. 120 at frame 60.
                info.image.rotate(info.iVal[0] * 2);
            }
            else if (info.imageId == "playerBullet2")
            {
                // Attack 1 draws playerBullet2 at 70% size, and any other attack draws it at full
                // size, in line with the 17 versus 25 radius chosen in create.
                if (info.attack == 1)
                {
                    info.image.scale(0.7f, 0.7f);
                }
                else
                {
                    info.image.scale(1.0f, 1.0f);
                }
            }
            else if (info.imageId == "playerBullet3")
            {
                if (info.attack == 1)
                {
                    info.image.scale(1.0f, 1.0f);
                }
                else
                {
                    info.image.scale(2.0f, 2.0f);
                }
            }
            // The tint is applied after any rotation or scaling, and only when the colour overload
            // set the flag in iVal[2].
            if (info.iVal[2] == 1)
            {
                info.image.color((byte)info.iVal[3], (byte)info.iVal[4], (byte)info.iVal[5]);
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
