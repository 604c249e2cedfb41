/*
 * A bomb pickup that drifts diagonally at speed 2 and spins as it goes. It bounces off the screen
 * edges a limited number of times and grants a bomb when it comes within 40 units of the player.
 * create spawns a companion BobmItemTraceEffect that follows this object and keeps a link to it in
 * info.target, so a pickup kills both together. State lives in iVal: remaining bounces, current
 * heading, a collected flag and the spin angle. death rewards the player only when move set the
 * collected flag.
 */
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.manager;
using drarira.shooting_info;
using drarira.sound;
using drarira.util;

namespace drarira.game_object
{

    public class BobmItemEffect : GameObject
    {
        private static BobmItemEffect handler = new BobmItemEffect();
        
        public static GameObjectInfo create(float x, float y)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();

            info.handler = BobmItemEffect.handler;
            info.hp = 1;

            info.imageId = "bombItemBase";

            info.pos.X = x;
            info.pos.Y = y;

            info.image = GameImage.create(info.imageId);

            info.moverInfo = Util.setMoverInfo(drarira.game_object.mover.d2.BasicMover.create(315, 2), info);
            
            // Six bounces are allowed, and the heading starts at 315 to match the mover above.
            info.iVal[0] = 6;
            info.iVal[1] = 315;
            // iVal[2] becomes 1 only on pickup; iVal[3] is the spin angle, which keeps growing.
            info.iVal[2] = 0;
            info.iVal[3] = 0;

            // The trace effect copies this object's position each frame, so both are killed
            // together, as move does on pickup.
            info.target = BobmItemTraceEffect.create(info);
            
            return info;
        }

        protected override void move(GameObjectInfo info)
        {
            // The pickup test is a plain distance check against the player's position, made before
            // any bounce handling.
            if (Util.length(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) <= 40)
            {
                info.iVal[2] = 1;
                info.hp = -1;
                info.target.hp = -1;
            }
            else
            {
                //がバウンドするとき
                if (info.iVal[0] > 0)
                {
                    // Edges are tested against half the image size, so the sprite's edge, not its
                    // centre, meets the wall.
                    float halfW = info.image.width / 2f;
                    float halfH = info.image.height / 2f;
                    // Each heading checks only the two walls it moves toward. 315 tests the right
                    // and top edges, so it travels toward larger X and smaller Y. Hitting a side
                    // wall mirrors the horizontal part (315 to 225), and hitting the top or bottom
                    // mirrors the vertical part (315 to 45). The side wall is checked first, so a
                    // corner hit counts as one side bounce.
                    if (info.iVal[1] == 315)
                    {
                        if (info.pos.X >= GameManager.width - halfW)
                        {
                            // The old mover is disposed before a new one at the reflected heading
                            // replaces it, and one bounce is spent. Once iVal[0] reaches 0 the
                            // item keeps its last heading.
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 225;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                        else if (info.pos.Y <= 0 + halfH)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 45;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                    }
                    else if (info.iVal[1] == 225)
                    {
                        if (info.pos.X <= 0 + halfW)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 315;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                        else if (info.pos.Y <= 0 + halfH)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 135;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                    }
                    else if (info.iVal[1] == 135)
                    {
                        if (info.pos.X <= 0 + halfW)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 45;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                        else if (info.pos.Y >= GameManager.height - halfH)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 225;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                    }
                    else if (info.iVal[1] == 45)
                    {
                        if (info.pos.X >= GameManager.width - halfW)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 135;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                        else if (info.pos.Y >= GameManager.height - halfH)
                        {
                            MoverInfo.dispose(info.moverInfo);
                            info.iVal[1] = 315;
                            info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[1], 2), info);
                            info.iVal[0]--;
                        }
                    }
                }
            }

            // The spin advances 5 degrees every frame in every state, and paint applies it.
            info.iVal[3] += 5;
        }

        protected override void paint(GameObjectInfo info)
        {
            info.image.rotate(info.iVal[3]);
        }

        public override bool death(GameObjectInfo info)
        {
            // An item removed without being collected reaches here with the flag still 0 and gives
            // nothing.
            if (info.iVal[2] == 1)
            {
                SoundManager.playSE("bomb_get", true);
                ShootingInfo.bomb++;

                // Floats a "Bomber!!" label slowly away at heading 270 and speed 0.5 from the
                // pickup point.
                StringEffect.create("Bomber!!", info.pos.X, info.pos.Y, 60, 1.0f, 0, 200, 0, 180, BasicMover.create(270, 0.5f));
            }

            return true;
        }
    }
}
