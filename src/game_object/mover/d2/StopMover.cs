namespace drarira.game_object.mover.d2
{
    /// <summary>
    /// Holds the object where it is for the given number of frames, then ends.
    /// </summary>
    public class StopMover : Mover
    {
        private static StopMover handler = new StopMover();

        public static MoverInfo create(int frames)
        {
            MoverInfo info = MoverInfo.create();
            info.handler = handler;
            info.iVal[0] = frames;
            return info;
        }

        public override bool move(MoverInfo info)
        {
            if (info.firstFlag)
            {
                info.firstFlag = false;
                info.cnt = 0;
            }
            return ++info.cnt < info.iVal[0];
        }
    }
}
