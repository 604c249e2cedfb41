/*
 * Draws a pulsing aura that sticks to a target object. Each move copies the target's position and
 * steps the alpha in iVal[1] by 5 between 30 and 240, with iVal[2] as the direction (0 rising, 1
 * falling). paint applies that alpha and picks animation frame 0 or 1 from the target's iVal[0].
 * The object has no end test of its own; the HermesStoneEffect that owns it sets its hp to -1 when
 * it dies.
 */
using drarira.game_object.image;

namespace drarira.game_object
{
    /**
     * パワーアップアイテム（hermes）の加速状態を石で表現するエフェクト（軌跡）
     */
    public class HermesStoneTraceEffect:GameObject
    {
        /** ハンドラインスタンス */
        private static HermesStoneTraceEffect handler = new HermesStoneTraceEffect();

        public static GameObjectInfo create(GameObjectInfo target)
        {
            GameObjectInfo info = GameObjectManager.createEffect2Info();
            info.handler = handler;
            info.hp = 1;

            info.imageId = "hermesStoneAura";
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

            // Starting from 30, 42 steps reach 240 and 42 more return to 30, so one pulse takes 84
            // frames.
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
            // iVal[1] stays within 30..240, so the byte cast never wraps.
            info.image.alpha((byte)info.iVal[1]);
            // Frame 0 is used while the target's iVal[0] is 15 or less, and frame 1 above that.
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
