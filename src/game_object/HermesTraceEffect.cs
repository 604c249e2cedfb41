/*
 * Draws a pulsing hermesAura image that follows a target object. move copies the target's position
 * every frame and bounces the alpha in iVal[1] by 5 between 30 and 240, using iVal[2] as the
 * direction flag. paint applies the alpha and chooses animation frame 0 or 1 from the target's
 * iVal[0]. No end test is defined here, and death only asks for removal.
 */
using drarira.game_object.image;

namespace drarira.game_object
{
    /**
     * パワーアップアイテム（hermes）の加速状態を、軌跡で表現するエフェクト
     */
    public class HermesTraceEffect:GameObject
    {
        /** ハンドラインスタンス */
        private static HermesTraceEffect handler = new HermesTraceEffect();

        public static GameObjectInfo create(GameObjectInfo target)
        {
            GameObjectInfo info = GameObjectManager.createEffect2Info();
            info.handler = handler;
            info.hp = 1;

            info.imageId = "hermesAura";
            info.target = target;
            info.pos.X = target.pos.X;
            info.pos.Y = target.pos.Y;
            info.image = GameImage.create(info.imageId);

            info.iVal[1] = 30;
            info.iVal[2] = 0;

            return info;
        }

        /**
         * 移動処理
         * @param info GameObjectInfoインスタンス
         */
        override protected void move(GameObjectInfo info)
        {
            info.pos.X = info.target.pos.X;
            info.pos.Y = info.target.pos.Y;

            // Starting at 30, the alpha reaches 240 after 42 frames and falls back to 30 after 42
            // more, giving an 84-frame pulse.
            if (info.iVal[2] == 0)
            {
                info.iVal[1] += 5;

                if (info.iVal[1] >= 240)
                {
                    info.iVal[2] = 1;
                }
            }
            else
            {
                info.iVal[1] -= 5;

                if (info.iVal[1] <= 30)
                {
                    info.iVal[2] = 0;
                }
            }
        }

        /**
         * 描画を行う
         * ただし、実際には、DrawManagerによって一括で描画される
         * @param info GameObjectInfoインスタンス
         */
        override protected void paint(GameObjectInfo info)
        {
            info.image.alpha((byte)info.iVal[1]);
            // A target iVal[0] of 15 or less selects frame 0; anything higher selects frame 1.
            info.image.animate(info.target.iVal[0] <= 15 ? 0 : 1);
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
