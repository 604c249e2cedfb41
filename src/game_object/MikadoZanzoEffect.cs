/*
 * Creates a fading afterimage of a boss that either spreads out from the boss or closes in on it.
 * fVal[0] holds 140; it is the start distance in the closing case and, divided by 4, gives the
 * lifetime of 35 frames. move counts frames in iVal[1] and sets the alpha from that count and from
 * the mode in iVal[0] (1 spreading, 0 closing). isDeath ends the image once the count reaches the
 * lifetime.
 */
using System;
using drarira.game_object.image;
using drarira.game_object.mover.d2;
using Microsoft.Xna.Framework;
using drarira.util;

namespace drarira.game_object
{
    /**
     * 追加ボスの残像
     */
    public class MikadoZanzoEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static MikadoZanzoEffect handler = new MikadoZanzoEffect();

        public static GameObjectInfo create(float x, float y, float d, bool kakusanFlag)
        {
            // Without an imageId, the image "bossMikado" is used.
            return create(x, y, d, kakusanFlag, "bossMikado");
        }

        public static GameObjectInfo create(float x, float y, float d, bool kakusanFlag, String imageId)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = handler;
            info.hp = 1;

            info.imageId = imageId;
            info.image = GameImage.create(info.imageId);

            info.fVal[0] = 140;

            // kakusanFlag==trueの場合には、拡散する（ボスキャラの表示位置に生成される）
            if (kakusanFlag)
            {
                info.pos.X = x;
                info.pos.Y = y;

                info.moverInfo = Util.setMoverInfo(BasicMover.create(d, 4, 0, 0), info);
            }
            // そうでない場合には、逆に収縮する（ボスキャラの表示位置から離れた位置に生成される）
            else
            {
                // The image starts 140 away from (x, y) along angle d and moves along d + 180,
                // back toward (x, y).
                info.pos.X = info.fVal[0] * (float)Math.Cos(MathHelper.ToRadians(d)) + x;
                info.pos.Y = info.fVal[0] * (float)Math.Sin(MathHelper.ToRadians(d)) + y;

                info.moverInfo = Util.setMoverInfo(BasicMover.create(d + 180, 4, 0, 0), info);
            }

            info.iVal[0] = kakusanFlag ? 1 : 0;
            info.iVal[1] = 0;

            return info;
        }

        /**
         * 移動処理
         * @param info GameObjectInfoインスタンス
         */
        override protected void move(GameObjectInfo info)
        {
            info.iVal[1]++;

            if (info.iVal[0] == 1)
            {
                // 150 / 35 is about 4.29 per frame. The spreading image fades from about 145 at
                // frame 1 to 0 at frame 35, and the closing image rises the other way, from about
                // 4 to 150.
                info.image.alpha((byte)(150f - (150 / (info.fVal[0] / 4f)) * info.iVal[1]));
            }
            else
            {
                info.image.alpha((byte)(0 + (150 / (info.fVal[0] / 4f)) * info.iVal[1]));
            }
        }

        /**
         * 描画を行う
         * ただし、実際には、DrawManagerによって一括で描画される
         * @param info GameObjectInfoインスタンス
         */
        override protected void paint(GameObjectInfo info) { }

        /**
         * 消滅判定
         * @param info GameObjectInfoインスタンス
         * @return
         */
        public override bool isDeath(GameObjectInfo info)
        {
            // With fVal[0] at 140 this gives a lifetime of 35 frames.
            return info.iVal[1] >= info.fVal[0] / 4f;
        }

        /**
         * オブジェクトのHPが0になった時に呼ばれる
         * @param info
         * @return　true：オブジェクトを削除する。false：オブジェクトを削除しない
         */
        public override bool death(GameObjectInfo info)
        {
            return true;
        }
    }
}
