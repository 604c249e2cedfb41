using Microsoft.Xna.Framework.Content;

namespace drarira.canvas{
    public partial class ShootingGameCanvas : GameCanvas{
        public ShootingGameCanvas() : base(){ }
        public override void init(ContentManager content){ }
        public override void initSound(){ }
        public override void action(){ }
        public override void paint(){ }
        public override void destroy(){ }
    }
}
