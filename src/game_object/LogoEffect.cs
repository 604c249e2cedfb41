/*
 * Fades an image in, holds it, then fades it out and removes it. create stores the fade length in
 * iVal[0], the hold length in iVal[1] and a frame counter in iVal[2]. move only counts frames, and
 * paint derives the alpha from the counter, so the fade-in, hold, fade-out and removal all run on
 * one timeline.
 */
using System;
using drarira.game_object.image;

namespace drarira.game_object
{
    /**
     * ロゴ表示時のフェードインエフェクト
     */
    public class LogoEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static LogoEffect handler = new LogoEffect();

        public static GameObjectInfo create(String imageId, float x, float y, int alphaTime, int viewTime)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = handler;
            info.hp = 1;

            info.imageId = imageId;
            info.pos.X = x;
            info.pos.Y = y;
            info.image = GameImage.create(imageId);

            info.iVal[0] = alphaTime;
            info.iVal[1] = viewTime;
            info.iVal[2] = 0;

            return info;
        }

        /**
         * 移動処理
         * @param info GameObjectInfoインスタンス
         */
        override protected void move(GameObjectInfo info)
        {
            info.iVal[2]++;
        }

        /**
         * 描画を行う
         * ただし、実際には、DrawManagerによって一括で描画される
         * @param info GameObjectInfoインスタンス
         */
        override protected void paint(GameObjectInfo info)
        {
            // alphaTime divides 255 here, so it must be above zero. The step is an integer: with
            // alphaTime 60 and viewTime 120 the step is 4. Frames 0-59 fade in up to 236, frames
            // 60-179 are fully opaque, and from frame 180 the alpha falls 240, 236, and so on,
            // reaching 0 at frame 240.
            if (info.iVal[2] < info.iVal[0])
            {
                info.image.alpha((byte)(255 / info.iVal[0] * info.iVal[2]));
            }
            else if (info.iVal[2] < info.iVal[0] + info.iVal[1])
            {
                info.image.alpha(255);
            }
            else
            {
                info.image.alpha((byte)(255 / info.iVal[0] * ((info.iVal[0] * 2 + info.iVal[1]) - info.iVal[2])));
            }
        }

        /**
         * 消滅判定
         * @param info GameObjectInfoインスタンス
         * @return
         */
        public override bool isDeath(GameObjectInfo info)
        {
            // With the example values this is true from frame 241, the first frame after the alpha
            // reached 0.
            if (info.iVal[2] > info.iVal[0] * 2 + info.iVal[1])
            {
                return true;
            }

            return false;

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
