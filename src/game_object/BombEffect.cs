/*
 * Plays short timed bomb visuals chosen by imageId, each with its own lifetime. create stores a
 * frame counter in iVal[0] and a frame limit in iVal[1], and move advances the counter plus any
 * per-effect motion. paint turns the counter into scale, fade or spin, and isDeath ends the effect
 * when the counter reaches the limit. An imageId outside the four handled ones is reported dead at
 * once.
 */
using drarira.game_object.image;

namespace drarira.game_object
{

    public class BombEffect : GameObject
    {
        private static BombEffect handler = new BombEffect();
        
        public static GameObjectInfo create(string imageId, float x, float y, float scale, int count)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();

            info.handler = BombEffect.handler;
            info.hp = 1;

            info.imageId = imageId;

            info.pos.X = x;
            info.pos.Y = y;

            info.image = GameImage.create(imageId);

            if (imageId == "playerBomb")
            {
                // Holds the final scale and the number of frames it takes to reach it; paint grows
                // the image linearly.
                info.fVal[0] = scale;

                info.iVal[0] = 0;
                info.iVal[1] = count;
            }
            else if (imageId == "hikaruStand")
            {
                // This image ignores the given x and y and starts from a fixed point, then rises
                // 0.5 per frame.
                info.pos.X = 350;
                info.pos.Y = 370;
                
                info.iVal[0] = 0;
                info.iVal[1] = 120;
            }
            else if (imageId == "hikaruMagicCircle")
            {
                info.iVal[0] = 0;
                info.iVal[1] = 120;

                // Here count is the spin added per frame, not a lifetime; the lifetime is fixed at
                // 120.
                info.iVal[2] = count;
                info.iVal[3] = 0;

                info.fVal[0] = scale;
            }
            else if (imageId == "masterWhite")
            {
                info.iVal[0] = 0;
                info.iVal[1] = 25;
            }

            return info;
        }

        protected override void move(GameObjectInfo info)
        {
            if (info.imageId == "playerBomb")
            {
                info.iVal[0]++;
            }
            else if (info.imageId == "hikaruStand")
            {
                info.iVal[0]++;
                info.pos.Y -= 0.5f;
            }
            else if (info.imageId == "hikaruMagicCircle")
            {
                info.iVal[0]++;
                info.iVal[3] += info.iVal[2];
            }
            else if (info.imageId == "masterWhite")
            {
                info.iVal[0]++;
            }
        }

        protected override void paint(GameObjectInfo info)
        {
            if (info.imageId == "playerBomb")
            {
                // The scale grows linearly from 0 to fVal[0] over iVal[1] frames; e.g. scale 4
                // over 40 frames gives 1.0 at frame 10.
                info.image.scale(info.fVal[0] / info.iVal[1] * info.iVal[0]);
                
                info.image.alpha(150);
            }
            else if (info.imageId == "hikaruStand")
            {
                // Fades in by 10 alpha per frame for 20 frames, holds at 200 until frame 100, then
                // fades out to 10 at frame 119 before isDeath ends it at 120.
                if (info.iVal[0] < 20)
                {
                    info.image.alpha((byte)(10 * info.iVal[0]));
                }
                else if (info.iVal[0] < 100)
                {
                    info.image.alpha(200);
                }
                else
                {
                    info.image.alpha((byte)(10 * (120 - info.iVal[0])));
                }
            }
            else if (info.imageId == "hikaruMagicCircle")
            {
                info.image.scale(info.fVal[0]);
                info.image.alpha(180);

                // The rotation is the running total of per-frame spin, so count 3 reaches 180
                // degrees after 60 frames.
                info.image.rotate(info.iVal[3]);
            }
            else if (info.imageId == "masterWhite")
            {
                info.image.scale(5f);
                
                // Over its 25 frames the flash ramps up to 209 by frame 19, is invisible for
                // frames 20 and 21, then shows at 230 until the end.
                if (info.iVal[0] < 20)
                {
                    info.image.alpha((byte)(11 * info.iVal[0]));
                }
                else if (info.iVal[0] < 22)
                {
                    info.image.alpha(0);
                }
                else 
                {
                    info.image.alpha(230);
                }
            }
        }

        public override bool isDeath(GameObjectInfo info)
        {
            if (info.imageId == "playerBomb")
            {
                // This uses exact equality, so the counter must pass through the limit one step at
                // a time, as move does.
                return info.iVal[0] == info.iVal[1];
            }
            else if (info.imageId == "hikaruStand")
            {
                return info.iVal[0] == info.iVal[1];
            }
            else if (info.imageId == "hikaruMagicCircle")
            {
                return info.iVal[0] == info.iVal[1];
            }
            else if(info.imageId == "masterWhite")
            {
                return info.iVal[0] == info.iVal[1];
            }

            return true;
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
