namespace drarira.canvas{
    public partial class ShootingGameCanvas{
        private void paintTalk(){ }
    }
}
