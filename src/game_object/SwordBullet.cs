/*
 * A sword-slash hazard run as a state machine in iVal[0]. A pre-image's colour value ramps up and
 * down, then after a short wait it becomes a light streak with a rotated-box hitbox that stretches
 * along the angle d. Meanwhile a tip point races ahead and drops bullets in one of three patterns.
 * iVal[1] is the value paint passes first to image.color, fVal[0] is the horizontal scale, and
 * fVal[1] and fVal[2] hold the moving tip. isDeath always returns false, so this class never ends
 * the sword itself, and in state 12 it stops changing.
 */
using System;
using drarira.bounding;
using drarira.game_object.image;
using drarira.game_object.mover.d2;
using drarira.sound;
using drarira.util;

namespace drarira.game_object
{

    public class SwordBullet : BasicBullet
    {
        private static SwordBullet handler = new SwordBullet();

        //弹パターン
        public const int NOKORI_DAMA = 0;
        public const int KAKUKAKU_DAMA = 1;
        public const int SUITYOKU_DAMA = 2;

        public static GameObjectInfo create(float x, float y, int d, int div, int turnCount)
        {
            GameObjectInfo info = GameObjectManager.createEnemyBInfo();
            info.handler = SwordBullet.handler;
            info.hp = 9999999;
            info.attack = 1;

            info.imageId = "swordBefore";
            
            info.pos.X = x;
            info.pos.Y = y;

            info.image = GameImage.create(info.imageId);

            info.fVal[0] = 60;//大きさ

            info.iVal[0] = 0;//状態
            info.iVal[1] = 0;//诅う時間
            info.iVal[2] = d;//诅う角度
            info.iVal[3] = div;//诅うdiv
            info.iVal[4] = turnCount;//诅うturn数
            info.iVal[5] = -1;//停止カウント
            info.iVal[6] = 0;//诅い玉カウント

            // The tip starts at the spawn point and moves 25 units along d on each frame of state
            // 10.
            info.fVal[1] = info.pos.X;
            info.fVal[2] = info.pos.Y;

            info.image.rotate(info.iVal[2]);
            
            return info;
        }
        
        protected override void move(GameObjectInfo info)
        {
            if (info.iVal[0] == 0)
            {
                // State 0 raises the colour value by 3 per frame, reaching 102 after 34 frames;
                // state 1 then lowers it by 10 down to 2 and clamps it to 0.
                info.iVal[1] += 3;
                if (info.iVal[1] >= 100)
                {
                    info.iVal[0] = 1;
                }
            }
            else if (info.iVal[0] == 1)
            {
                info.iVal[1] -= 10;
                if (info.iVal[1] <= 10)
                {
                    info.iVal[1] = 0;
                    info.iVal[0] = 2;
                }
            }
            else if (info.iVal[0] < 10)
            {
                // States 2 to 9 form an eight-frame wait before the slash.
                info.iVal[0]++;
                if (info.iVal[0] == 10)
                {
                    // The slash image starts at zero width with colour value 200, plus a thin box
                    // hitbox turned to the sword's angle.
                    info.imageId = "swordLight";
                    info.image = GameImage.create(info.imageId);
                    info.image.rotate(info.iVal[2]);

                    info.fVal[0] = 0;

                    info.iVal[1] = 200;

                    info.bounding.div = Bounding.ROTATE_BOX;
                    info.bounding.r = info.iVal[2];
                    info.bounding.w = 10;
                    info.bounding.h = 4;

                    SoundManager.playSE("katana", true);
                }
            }
            else if(info.iVal[0] == 10)
            {
                // The width grows by 0.3 per frame; the hitbox follows the image width once that
                // exceeds 10.
                info.fVal[0] += 0.3f;
                
                int w = (int) (info.image.width * info.fVal[0]);
                if (w > 10)
                {
                    info.bounding.w = w;
                }

                // After about 27 frames the factor passes 8, the hitbox is switched off and the
                // fade state begins.
                if (info.fVal[0] > 8)
                {
                    info.bounding.div = Bounding.NONE;
                    info.bounding.w = 0;

                    info.iVal[0] = 11;
                }

                // Each line stores the new tip in fVal and keeps it in nx and ny for this frame's
                // bullets; the tip also moves on the frame the hitbox turns off.
                float nx = info.fVal[1] = info.fVal[1] + 25 * (float)Math.Cos(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2]));
                float ny = info.fVal[2] = info.fVal[2] + 25 * (float)Math.Sin(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2]));

                if (info.iVal[3] == SwordBullet.NOKORI_DAMA)
                {
                    //left
                    int left = 50;
                    // Places one bullet per frame beside the tip. Values above 50 sit at distance
                    // rnd - 50 on the d+45 side and aim at d+180 turned further by up to 45
                    // degrees. The rest sit at distance rnd on the d-45 side and aim at d+180
                    // turned back by rnd*45/50. E.g. rnd 75 gives offset 25 and heading d+202.5.
                    float rnd = Util.randFloat(left * 2);
                    float x = 0;
                    float y = 0;
                    float d = 0;

                    if(rnd > left)
                    {
                        x = nx + (rnd - left) * (float)Math.Cos(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2] + 45));
                        y = ny + (rnd - left) * (float)Math.Sin(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2] + 45));
                        d = info.iVal[2] + 180 + (rnd - left) * 45 / left;
                    }
                    else
                    {
                        x = nx + rnd * (float)Math.Cos(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2] - 45));
                        y = ny + rnd * (float)Math.Sin(Microsoft.Xna.Framework.MathHelper.ToRadians(info.iVal[2] - 45));
                        d = info.iVal[2] + 180 - rnd * 45 / left;
                    }
                    BasicBullet.create(GameObjectManager.createEnemyBInfo(), x, y, BasicMover.create(d, 0.02f, 0.02f, 8), "maruBullet");
                }
                else if(info.iVal[3] == SwordBullet.KAKUKAKU_DAMA)
                {
                    // The pre-increment makes every fourth frame of state 10 fire, starting with
                    // the fourth.
                    if ((++info.iVal[6]) % 4 == 0)
                    {
                        int d = 0;

                        if (info.iVal[5] == -1)
                        {
                            // A sword running nearer vertical (45 to 135 or 225 to 315 degrees)
                            // starts its bullets horizontally toward the player's side, otherwise
                            // vertically; e.g. angle 90 with the tip at larger X than the player
                            // gives 180.
                            int t = info.iVal[2] % 360;

                            if ((t >= 45 && t <= 135) || (t >= 225 && t <= 315))
                            {
                                if (nx > GameObjectManager.player.pos.X)
                                {
                                    d = 180;
                                }
                                else
                                {
                                    d = 0;
                                }
                            }
                            else
                            {
                                if (ny > GameObjectManager.player.pos.Y)
                                {
                                    d = 270;
                                }
                                else
                                {
                                    d = 90;
                                }
                            }
                        }
                        else
                        {
                            d = info.iVal[5];
                        }

                        // Each follower starts at speed 1, accelerates by 0.04 up to 4, pauses 30
                        // frames per turn, resets its speed after each pause and may turn iVal[4]
                        // times.
                        KakuKakuBullet.create(GameObjectManager.createEnemyBInfo(), nx, ny, d, 1, 0.04f, 4, 30, true, info.iVal[4], 0);
                    }
                }
                else if(info.iVal[3] == SwordBullet.SUITYOKU_DAMA)
                {
                    // Every second frame fires two pink bullets at right angles to the sword, one
                    // to each side.
                    if ((++info.iVal[6]) % 2 == 0)
                    {
                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), nx, ny, BasicMover.create(info.iVal[2] + 90, 1, 0.02f, 4), "pinkBullet");

                        BasicBullet.create(GameObjectManager.createEnemyBInfo(), nx, ny, BasicMover.create(info.iVal[2] + 270, 1, 0.02f, 4), "pinkBullet");
                    }
                }
                
            }
            else if (info.iVal[0] == 11)
            {
                info.fVal[0] += 0.3f;

                // State 11 keeps widening the image while the colour value falls by 20 per frame
                // from 200 to 20, then clamps it to 0 and enters state 12, which no branch
                // handles.
                info.iVal[1] -= 20;
                if (info.iVal[1] <= 20)
                {
                    info.iVal[1] = 0;
                    info.iVal[0] = 12;
                }
            }
        }

        protected override void paint(GameObjectInfo info)
        {
            // Only the width is stretched, so in states 0 to 9 the pre-image is drawn 60 times as
            // wide.
            info.image.scale(info.fVal[0], 1f);
            info.image.color((byte) info.iVal[1], 255, 255, 255);
        }

        public override bool death(GameObjectInfo info)
        {
            return true;
        }

        public override bool isDeath(GameObjectInfo info)
        {
            // Always false, so this class never ends the sword on its own.
            return false;
        }

    }
}
