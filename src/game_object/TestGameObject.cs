/*
 * Builds a test enemy with 200 hp at (50,50), a 20 by 40 box bound, a spline path and the bossMai
 * image. paint switches between two animation frames. move does nothing, and death always returns
 * true.
 */
using Microsoft.Xna.Framework;
using drarira.bounding;
using drarira.util;
using drarira.game_object.image;
using drarira.game_object.mover;
using drarira.game_object.mover.d2;

namespace drarira.game_object
{
    public class TestGameObject : GameObject
    {
        public static GameObjectInfo create()
        {
            GameObjectInfo info = GameObjectManager.createEnemyInfo();
            info.handler = handler;
            info.hp = 200;
            info.pos.X = 50;
            info.pos.Y = 50;
            info.bounding.div = Bounding.BOX;
            info.bounding.w = 20;
            info.bounding.h = 40;
            info.moverInfo = Mover.create();
            // The SplineMover is added to the container made by Mover.create, and setLoop is given
            // 1 for that container.
            info.moverInfo.handler.add(info.moverInfo, Util.setMoverInfo(SplineMover.create(245, 80, 5.0f, -0.03f, 3.0f, 60, 200), info));
            info.moverInfo.handler.setLoop(info.moverInfo, 1);
            info.image = GameImage.create("bossMai");
            return info;
        }
        protected override void move(GameObjectInfo info)
        {

        }
        protected override void paint(GameObjectInfo info)
        {
            // iVal[8] is compared before it is incremented, so the reset comes on the 16th call,
            // when it reads 15. iVal[9] then goes up, and frame iVal[9] % 2 switches between 0 and
            // 1 every 16 paints.
            if ((info.iVal[8]++) == 15)
            {
                info.iVal[8] = 0;
                info.iVal[9]++;
            }
            info.image.animate(info.iVal[9] % 2);
        }
        public override bool death(GameObjectInfo info)
        {
            return true;
        }
        /// <summary>
        /// Assigned to each info by create. As a static initializer, it runs before create can
        /// first execute.
        /// </summary>
        private static TestGameObject handler = new TestGameObject();
    }

}
