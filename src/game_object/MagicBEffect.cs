using drarira.game_object.image;
using drarira.util;
using drarira.sound;
using drarira.game_object.mover.d2;

namespace drarira.game_object
{
    /**
     * 縮小した後に魔法陣を生成するエフェクト
     */
    public class MagicBEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static MagicBEffect handler = new MagicBEffect();

        /**
         * インスタンスを作る
         * @return
         */
        public static GameObjectInfo create(float x, float y)
        {
            // Creates a shrinking light orb that moves upward and slows as it goes.
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = handler;
            info.hp = 1;

            info.imageId = "pBullet_hikari";
            info.pos.X = x;
            info.pos.Y = y;
            info.image = GameImage.create(info.imageId);

            info.moverInfo = Util.setMoverInfo(BasicMover.create(270, 5, -0.1f, 1), info);

            info.iVal[0] = 0;
            return info;

        }

        /**
         * 移動処理
         * @param info GameObjectInfoインスタンス
         */
        override protected void move(GameObjectInfo info)
        {
            info.iVal[0]++;
            // The scale drops by 0.03 per frame: frame 20 is 0.4 and frame 33 is about 0.01. From
            // frame 34 it stays at 0, until the orb is removed at frame 40.
            info.image.scale(System.Math.Max(0f, 1f - (0.03f * info.iVal[0])));

            // Frame 40 is both the spawn frame and the death frame, so the circle is created
            // exactly once, where the orb stopped.
            if(info.iVal[0]==40){
                // The very large hp and power values keep the magic circle from being destroyed by
                // damage, so only its mover decides when it ends.
                BasicBullet.create(GameObjectManager.createPlayerMagicInfo(),info.pos.X,info.pos.Y, StopMover.create(300),9999999,9999999,"hikaruMagicCircle",255,255,255);
                                    SoundManager.playSE("magic_baria",true);

            }
        }

        /**
         * 描画を行う
         * ただし、実際には、DrawManagerによって一括で描画される
         * @param info GameObjectInfoインスタンス
         */
        override protected void paint(GameObjectInfo info){}

        /**
         * 消滅判定
         * @param info GameObjectInfoインスタンス
         * @return
         */
        public override bool isDeath(GameObjectInfo info)
        {
            return info.iVal[0]==40;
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
