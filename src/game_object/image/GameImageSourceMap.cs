namespace drarira.game_object.image{
    public class GameImageSourceMap{
        public static GameImageSourceMap master = new GameImageSourceMap();
        public static GameImageSourceMap sub = new GameImageSourceMap();
        public void add(string id, GameImageSource src){ }
        public GameImageSource get(string id){ return null; }
        public void clear(){ }
    }
}
