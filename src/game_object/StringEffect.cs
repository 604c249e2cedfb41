/*
 * Shows a text message at a point for a set number of frames. create builds a message image with
 * the given color, alpha and scale, attaches the mover if one is passed, and stores the remaining
 * frame count in iVal[0]. move counts it down, and isDeath ends the effect once it reaches 0.
 */
using System;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.util;

namespace drarira.game_object
{
    /**
     * 文字列エフェクト
     */
    public class StringEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static StringEffect handler = new StringEffect();

        public static GameObjectInfo create(String msg, float x, float y, int count, float scale, byte r, byte g, byte b, byte a, MoverInfo moverInfo)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = handler;
            info.hp = 1;
            info.image = GameImage.createMsg(msg);

            info.pos.X = x;
            info.pos.Y = y;

            // With a null moverInfo no mover is set, so nothing here moves the text.
            if (moverInfo != null)
            {
                info.moverInfo = Util.setMoverInfo(moverInfo, info);
            }
            
            info.image.color(r, g, b);
            info.image.alpha(a);
            info.image.scale(scale);

            info.iVal[0] = count;

            return info;
        }

        /**
	 * 移動処理
	 * @param info GameObjectInfoインスタンス
	 */
        override protected void move(GameObjectInfo info)
        {
            // A count of 60 gives 60 move calls before isDeath returns true; a count of 0 or less
            // is already at the end.
            info.iVal[0]--;
        }

        /**
	 * 描画を行う
	 * ただし、実際には、DrawManagerによって一括で描画される
	 * @param info GameObjectInfoインスタンス
	 */
        override protected void paint(GameObjectInfo info)
        {
        }

        /**
	 * 消滅判定
	 * @param info GameObjectInfoインスタンス
	 * @return
	 */
        public override bool isDeath(GameObjectInfo info)
        {
            if (info.iVal[0] <= 0)
            {
                return true;
            }

            return false;

        }

        /**
	     * ゲーム中のオブジェクト以外にアクセスするクリア処理等を行います。
	     * @param info
	     * @return
	     */
        public override bool death(GameObjectInfo info)
        {

            return true;
        }
    }
}
