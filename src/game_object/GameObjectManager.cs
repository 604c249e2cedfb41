using System.Collections.Generic;

namespace drarira.game_object{
    public class GameObjectManager{
        public static GameObjectInfo player;
        public static List<GameObjectInfo> enemyList = new List<GameObjectInfo>();
        public static List<GameObjectInfo> enemyBList = new List<GameObjectInfo>();
        public static GameObjectInfo createPlayerInfo(){ return null; }
        public static GameObjectInfo createPlayerBInfo(){ return null; }
        public static GameObjectInfo createPlayerMagicInfo(){ return null; }
        public static GameObjectInfo createEnemyInfo(){ return null; }
        public static GameObjectInfo createEnemyBInfo(){ return null; }
        public static GameObjectInfo createEffectInfo(){ return null; }
        public static GameObjectInfo createEffect2Info(){ return null; }
        public static void death(GameObjectInfo info){ }
    }
}
