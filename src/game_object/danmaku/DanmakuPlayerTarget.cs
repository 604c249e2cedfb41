/*
 * Each volley re-aims from the shooter's current position at the player, who is stored as the
 * target when the pattern is created.
 */
namespace drarira.game_object.danmaku
{
    /// <summary>
    /// One bullet a volley, aimed at the player.
    /// </summary>
    public class DanmakuPlayerTarget : Danmaku
    {
        /// <summary>
        /// One shared instance serves every pattern of this kind, because each pattern's state
        /// lives in its own DanmakuInfo.
        /// </summary>
        private static DanmakuPlayerTarget handler = new DanmakuPlayerTarget();

        public static DanmakuInfo create(GameObjectInfo go, int wait, int count, float s, float a, float limit, string imageId, int r, int g, int b)
        {
            return create(handler, go, wait, count, s, a, limit, imageId, r, g, b);
        }

        protected override void fire(DanmakuInfo info)
        {
            shot(info, aim(info));
        }
    }
}
