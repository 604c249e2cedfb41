/*
 * Draws the bombItem image locked to another object's position: create copies the target's
 * position and keeps the reference, and move re-copies it every frame. paint adds nothing, and
 * nothing in this class changes its hp; BobmItemEffect sets it to -1 on pickup.
 */
using drarira.game_object.image;

namespace drarira.game_object
{

    public class BobmItemTraceEffect : GameObject
    {
        private static BobmItemTraceEffect handler = new BobmItemTraceEffect();

        public static GameObjectInfo create(GameObjectInfo target)
        {
            GameObjectInfo info = GameObjectManager.createEffect2Info();

            info.handler = BobmItemTraceEffect.handler;
            info.hp = 1;

            info.imageId = "bombItem";
            info.target = target;
            info.pos.X = target.pos.X;
            info.pos.Y = target.pos.Y;
            info.image = GameImage.create(info.imageId);
            
            return info;
        }

        protected override void move(GameObjectInfo info)
        {
            info.pos.X = info.target.pos.X;
            info.pos.Y = info.target.pos.Y;
        }

        protected override void paint(GameObjectInfo info)
        {
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
