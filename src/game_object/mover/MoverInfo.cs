using System.Collections.Generic;

namespace drarira.game_object.mover{
    public class MoverInfo{
        public Mover handler;
        public GameObjectInfo goInfo;
        public List<MoverInfo> list = new List<MoverInfo>();
        public bool[] bVal = new bool[10];
        public int[] iVal = new int[10];
        public float[] fVal = new float[15];
        public static MoverInfo create(){ return new MoverInfo(); }
        public static void dispose(MoverInfo info){ }
        public static void disposeAll(){ }
    }
}
