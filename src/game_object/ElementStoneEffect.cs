/*
 * Shows a destroyed element stone drifting to the player and then, on pickup, a floating "+n"
 * value. create sets up the homing image and a small state machine in iVal: [0] is the size, used
 * as the animation frame and later as the text scale; [1] is the value to show; [2] is the phase
 * (1 homing, 2 text rising, 0 finished); [3] counts frames during the rise. move advances the
 * phases, and isDeath ends the object once phase 0 is reached.
 */
using drarira.game_object.image;
using Microsoft.Xna.Framework;
using drarira.util;
using drarira.sound;
using drarira.game_object.mover.d2;

namespace drarira.game_object
{
    /**
     * 属性石消滅エフェクト
     */
    public class ElementStoneEffect : GameObject
    {
        /** ハンドラインスタンス */
        private static ElementStoneEffect handler = new ElementStoneEffect();

        public static GameObjectInfo create(float x, float y, int size, int elementPow)
        {
            GameObjectInfo info = GameObjectManager.createEffectInfo();
            info.handler = handler;
            info.hp = 1;

            info.imageId = "elementStone";
            info.pos.X = x;
            info.pos.Y = y;
            info.image = GameImage.create(info.imageId);
            // The search mover gets the player and an opening angle from the spawn point toward
            // the player, so the stone starts out heading at the player.
            info.moverInfo = Util.setMoverInfo(SearchMover.create(GameObjectManager.player, Util.toDegrees(x, y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y), -1, 1, -1, 11, 0, 0), info);

            info.image.rotate(Util.randFloat(360));
            info.image.alpha(180);
            // The size doubles as the animation frame of the stone image.
            info.image.animate(size);

            info.iVal[0] = size;
            info.iVal[1] = elementPow;
            info.iVal[2] = 1;
            info.iVal[3] = 0;

            return info;
        }

        /**
	 * 移動処理
	 * @param info GameObjectInfoインスタンス
	 */
        override protected void move(GameObjectInfo info)
        {
            // Phase 1 only checks for pickup; the stone's movement comes from the mover set in
            // create.
            if (info.iVal[2] == 1)
            {

                // 移動
                if (Util.length(info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y) <= 30)
                {


                    // An elementPow of -1 means there is no value to show: the sound plays and the
                    // phase goes straight to 0, so the object is removed without the text phase.
                    if (info.iVal[1] == -1)
                    {
                        info.iVal[2] = 0;

                        SoundManager.playSE("element_get", true);

                        return;
                    }

                    // 攻撃力、防御力を表す値を表示する。
                    info.image.id = null;
                    info.image.msg = "+" + info.iVal[1];
                    info.image.color(255, 255, 0);

                    // Sizes 0 to 4 map to scales 0.8, 1, 1.2, 1.4 and 1.6; any other size leaves
                    // the scale unchanged.
                    if (info.iVal[0] == 0)
                    {
                        info.image.scale(0.8f);

                    }
                    else if (info.iVal[0] == 1)
                    {
                        info.image.scale(1);

                    }
                    else if (info.iVal[0] == 2)
                    {
                        info.image.scale(1.2f);

                    }
                    else if (info.iVal[0] == 3)
                    {
                        info.image.scale(1.4f);

                    }
                    else if (info.iVal[0] == 4)
                    {
                        info.image.scale(1.6f);

                    }

                    info.movingFlag = false;
                    info.iVal[2] = 2;

                    SoundManager.playSE("element_get", true);


                    return;

                }


            }
            else if (info.iVal[2] == 2)
            {
                info.pos.Y -= 0.5f;
                // This is a post-increment, so the check sees 0 through 30. Phase 2 therefore
                // lasts 31 frames, and the text rises 15.5 in Y in total.
                if (info.iVal[3]++ >= 30)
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
        }

        /**
	 * 消滅判定
	 * @param info GameObjectInfoインスタンス
	 * @return
	 */
        public override bool isDeath(GameObjectInfo info)
        {
            if (info.iVal[2] == 0)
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
