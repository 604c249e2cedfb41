/*
 * Launches one of four stone images from a target's position along a fixed path, paired with a
 * glowing trace object. create chooses the BasicMover by imageId, then creates a
 * HermesStoneTraceEffect with this stone as its target and keeps it in target2. move does nothing,
 * so the stone moves only by its mover. When its hp drops to 0 or below, isDeath ends it and death
 * passes the end on to the trace.
 */
using System;
using drarira.game_object.image;
using drarira.util;
using drarira.game_object.mover.d2;

namespace drarira.game_object
{
    /**
     * パワーアップアイテム（hermes）の加速状態を、石で表現するエフェクト
     */
    public class HermesStoneEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static HermesStoneEffect handler = new HermesStoneEffect();

        public static GameObjectInfo create(GameObjectInfo target, String imageId)
        {
            GameObjectInfo info = GameObjectManager.createEffect2Info();
            info.handler = handler;
            info.hp = 1;

            info.imageId = imageId;
            info.target = target;
            info.pos.X = target.pos.X;
            info.pos.Y = target.pos.Y;
            info.image = GameImage.create(info.imageId);

            info.iVal[1] = 30;
            info.iVal[2] = 0;

            // Mizu and Kaze head up and out to the left and right, toward offset (∓220, -70). Ti
            // and Hi head down-left and down-right, toward (∓100, +50). The last mover argument is
            // the distance to a nearby point, (∓180, -70) or (∓100, +30). An imageId that matches
            // none of the four gets no mover here.
            if (imageId == "hermesStoneMizu")
            {
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.pos.X - 220f, info.pos.Y - 70), 6, -0.02f, 2, 2, Util.length(info.pos.X, info.pos.Y, info.pos.X - 180f, info.pos.Y - 70)), info);
            }
            if (imageId == "hermesStoneKaze")
            {
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.pos.X + 220f, info.pos.Y - 70), 6, -0.02f, 2, 2, Util.length(info.pos.X, info.pos.Y, info.pos.X + 180f, info.pos.Y - 70)), info);
            }
            if (imageId == "hermesStoneTi")
            {
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.pos.X - 100f, info.pos.Y + 50f), 4, -0.02f, 2, 2, Util.length(info.pos.X, info.pos.Y, info.pos.X - 100, info.pos.Y + 30)), info);
            }
            if (imageId == "hermesStoneHi")
            {
                info.moverInfo = Util.setMoverInfo(BasicMover.create(Util.toDegrees(info.pos.X, info.pos.Y, info.pos.X + 100f, info.pos.Y + 50f), 4, -0.02f, 2, 2, Util.length(info.pos.X, info.pos.Y, info.pos.X + 100, info.pos.Y + 30)), info);
            }

            // The trace copies this stone's position when it is created, so it must be made after
            // pos is set.
            info.target2 = HermesStoneTraceEffect.create(info);

            return info;
        }

        /**
	 * 移動処理
	 * @param info GameObjectInfoインスタンス
	 */
        override protected void move(GameObjectInfo info)
        {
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
	     * ゲーム中のオブジェクト以外にアクセスするクリア処理等を行います。
	     * @param info
	     * @return
	     */
        public override bool death(GameObjectInfo info)
        {
           // The trace defines no isDeath of its own; its hp is set to -1 here so it is marked
           // dead along with this stone.
           info.target2.hp=-1;

           return true;
        }

        public override bool isDeath(GameObjectInfo info)
        {
         if(info.hp<=0){
                return true;
            }
            return false;
        }
    }
}
