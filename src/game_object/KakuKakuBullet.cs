/*
 * An enemy bullet that travels along one screen axis and can turn 90 degrees toward the player, up
 * to turnCount times. After crossing the player's line it halts, swaps to a pause image, then
 * turns. move runs a cycle on iVal[5]: -1 means moving and checking for a turn, a positive value
 * counts down a pause during which the image swells and shrinks, and 0 restarts motion with a
 * fresh mover on the new heading. When speedReset is off, move mirrors the mover's acceleration in
 * fVal[3] so the bullet resumes at the speed it had reached.
 */
using Microsoft.Xna.Framework;
using drarira.bounding;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;
using drarira.util;

namespace drarira.game_object
{

    public class KakuKakuBullet : BasicBullet
    {
        private static KakuKakuBullet handler = new KakuKakuBullet();

        /// <summary>
        /// Only this kind gets images assigned, and it also selects the image swap during pauses.
        /// </summary>
        public const int KAZE = 0;

        public static GameObjectInfo create(GameObjectInfo info, float x, float y, int d, float s, float a, float aLimit, int stopTime, bool speedReset, int turnCount , int div)
        {
            info.handler = KakuKakuBullet.handler;
            info.hp = 1;
            info.attack = 1;
            
            info.pos.X = x;
            info.pos.Y = y;

            info.bounding.div = Bounding.CIRCLE;
            info.bounding.r = 4;

            info.moverInfo = Util.setMoverInfo(BasicMover.create(d, s, a, aLimit), info);

            if (div == KakuKakuBullet.KAZE)
            {
                info.imageId = "vBullet_kaze";
                info.image = GameImage.create(info.imageId);
            }
            
            // The current heading; only 0, 90, 180 or 270 match the turn checks in move.
            info.iVal[0] = d;
            info.iVal[1] = stopTime;
            if (speedReset)
            {
                info.iVal[2] = 1;
            }
            else
            {
                info.iVal[2] = 0;
            }
            info.iVal[3] = turnCount;
            info.iVal[4] = div;
            // -1 marks the bullet as moving; a turn sets it to the pause length.
            info.iVal[5] = -1;

            // fVal[0] keeps the start speed for resets, and fVal[3] the running speed for
            // carry-over.
            info.fVal[0] = s;
            info.fVal[1] = a;
            info.fVal[2] = aLimit;
            info.fVal[3] = s;

            return info;
        }
        
        protected override void move(GameObjectInfo info)
        {
            //カウント用变数の停止カウントを使う
            if (info.iVal[5] == -1)
            {
                // Turns stop once the budget in iVal[3] is used up; the bullet then keeps its last
                // heading and mover.
                if (info.iVal[3] > 0)
                {
                    bool turnFlag = false;

                    // Heading 0 moves toward larger X, and 90 toward larger Y. A turn triggers
                    // once the player is level with or behind the bullet along its axis, and the
                    // new heading points to the player's side on the other axis; e.g. heading 0
                    // with the player at smaller X and larger Y turns to 90.
                    if (info.iVal[0] == 0)
                    {
                        if (GameObjectManager.player.pos.X <= info.pos.X)
                        {
                            if (GameObjectManager.player.pos.Y > info.pos.Y)
                            {
                                info.iVal[0] = 90;
                            }
                            else
                            {
                                info.iVal[0] = 270;
                            }
                            turnFlag = true;
                        }
                    }
                    else if (info.iVal[0] == 90)
                    {
                        if (GameObjectManager.player.pos.Y <= info.pos.Y)
                        {
                            if (GameObjectManager.player.pos.X > info.pos.X)
                            {
                                info.iVal[0] = 0;
                            }
                            else
                            {
                                info.iVal[0] = 180;
                            }
                            turnFlag = true;
                        }
                    }
                    else if (info.iVal[0] == 180)
                    {
                        if (GameObjectManager.player.pos.X >= info.pos.X)
                        {
                            if (GameObjectManager.player.pos.Y > info.pos.Y)
                            {
                                info.iVal[0] = 90;
                            }
                            else
                            {
                                info.iVal[0] = 270;
                            }
                            turnFlag = true;
                        }
                    }
                    else if (info.iVal[0] == 270)
                    {
                        if (GameObjectManager.player.pos.Y >= info.pos.Y)
                        {
                            if (GameObjectManager.player.pos.X > info.pos.X)
                            {
                                info.iVal[0] = 0;
                            }
                            else
                            {
                                info.iVal[0] = 180;
                            }
                            turnFlag = true;
                        }
                    }

                    if (turnFlag)
                    {
                        // Starts a pause of stopTime frames: the mover is released, movingFlag is
                        // cleared and one turn is spent.
                        info.iVal[5] = info.iVal[1];
                        
                        info.iVal[3]--;

                        MoverInfo.dispose(info.moverInfo);
                        info.moverInfo = null;
                        info.movingFlag = false;

                        if (info.iVal[4] == KakuKakuBullet.KAZE)
                        {
                            info.imageId = "pBullet_kaze";

                            GameImage.dispose(info.image);
                            info.image = GameImage.create(info.imageId);
                        }
                    }
                    else if(info.iVal[2] == 0 && info.fVal[1] != 0)
                    {
                        // Tracks what the mover's speed should be by adding the acceleration each
                        // moving frame and clamping at aLimit from whichever side the
                        // acceleration's sign approaches. E.g. s 1, a 0.04, limit 4 gives 2 after
                        // 25 frames and stays at 4 from frame 75.
                        info.fVal[3] += info.fVal[1];
                        
                        if (info.fVal[1] > 0)
                        {
                            if (info.fVal[2] < info.fVal[3])
                            {
                                info.fVal[3] = info.fVal[2];
                            }
                        }
                        else
                        {
                            if (info.fVal[2] > info.fVal[3])
                            {
                                info.fVal[3] = info.fVal[2];
                            }
                        }
                    }
                }
            }
            else if (info.iVal[5] == 0)
            {
                // A counter of 0 ends the pause: movement resumes on the stored heading, and the
                // counter returns to -1.
                info.movingFlag = true;

                if (info.iVal[2] == 0)
                {
                    // Without reset the new mover starts at the tracked speed; with reset it
                    // starts again from the create speed. Both keep the original acceleration and
                    // limit.
                    info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[0], info.fVal[3], info.fVal[1], info.fVal[2]), info);
                }
                else
                {
                    info.moverInfo = Util.setMoverInfo(BasicMover.create(info.iVal[0], info.fVal[0], info.fVal[1], info.fVal[2]), info);
                }

                info.iVal[5] = -1;
                // Restores full size after the pause animation.
                info.image.scale(1, 1);

                if (info.iVal[4] == KakuKakuBullet.KAZE)
                {
                    info.imageId = "vBullet_kaze";

                    GameImage.dispose(info.image);
                    info.image = GameImage.create(info.imageId);
                }
            }
            else
            {
                //大きくなるとき
                if (info.iVal[1] / 2 < info.iVal[5])
                {
                    // With pause length T and a counter c counting down from T, the first half
                    // scales by (T - c)/(T/2), from 0 up to about 1. The second half scales by
                    // c/(T/2), back down. E.g. T 30 gives 0 at c 30, 0.67 at c 20, 1 at c 15 and
                    // 0.33 at c 5.
                    float r = (info.iVal[1] / 2f - (info.iVal[5] - info.iVal[1] / 2f)) / (info.iVal[1] / 2f);
                    info.image.scale(r, r);
                }
                else
                {
                    float r = info.iVal[5] / (info.iVal[1] / 2f);
                    info.image.scale(r, r);
                }

                // The counter reaches 0 only through this decrement, which triggers the restart
                // branch on the next frame.
                info.iVal[5]--;
            }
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
                // During a pause the image is pBullet_kaze, which is not in this list, so it stays
                // unrotated; this override also skips the base tint.
                info.image.rotate(Util.toDegrees(new Vector2(info.d.X, info.d.Y)));
            }
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
