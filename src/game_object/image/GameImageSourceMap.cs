using System.Collections.Generic;

namespace drarira.game_object.image{
    /// <summary>
    /// Image sources by id. master holds what GameManager registers once for the whole run (white,
    /// particles, font); sub holds what the current screen registers in init and clears in destroy.
    /// </summary>
    public class GameImageSourceMap{
        public static GameImageSourceMap master = new GameImageSourceMap();
        public static GameImageSourceMap sub = new GameImageSourceMap();

        private Dictionary<string, GameImageSource> map = new Dictionary<string, GameImageSource>();

        /// <summary>Registers src under id; a second add with the same id replaces the first.</summary>
        public void add(string id, GameImageSource src){
            map[id] = src;
        }

        /// <summary>The source registered under id, or null when there is none.</summary>
        public GameImageSource get(string id){
            GameImageSource src;
            map.TryGetValue(id, out src);
            return src;
        }

        public void clear(){
            map.Clear();
        }
    }
}
