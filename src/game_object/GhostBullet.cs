/*
 * A stationary afterimage bullet that fades and shrinks over count paint calls and then reports
 * itself dead. It reuses BasicBullet setup with no mover but its own handler, keeps its step
 * counter in iVal[2], and still calls the base paint before fading.
 */
using Microsoft.Xna.Framework;
using drarira.game_object.image;

namespace drarira.game_object
{

    public class GhostBullet : BasicBullet
    {
        private static GhostBullet handler = new GhostBullet();

        public static GameObjectInfo create(GameObjectInfo info, float x, float y, string imageId, Vector3 d, int count)
        {
            BasicBullet.create(info, x, y, null, imageId);

            info.handler = GhostBullet.handler;

            info.iVal[1] = count;
            info.iVal[2] = 0;

            info.d = d;

            return info;
        }
        
        protected override void move(GameObjectInfo info)
        {
        }

        protected override void paint(GameObjectInfo info)
        {
            base.paint(info);

            // Alpha drops by 255/count in integer steps; e.g. count 10 gives 25 per step, so 30 on
            // the last step, while the scale falls by 1/count to 0.1.
            info.image.alpha((byte)(255 - 255 / info.iVal[1] * info.iVal[2]));
            info.image.scale(1 - 1f / info.iVal[1] * info.iVal[2]);
            // The counter advances here rather than in move, so the fade follows paint calls.
            info.iVal[2]++;
        }

        public override bool isDeath(GameObjectInfo info)
        {
            return info.iVal[1] <= info.iVal[2];
        }
    }
}
