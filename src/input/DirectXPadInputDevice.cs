namespace drarira.input{
    public class DirectXPadInputDevice : InputDevice{
        public void config(int b1, int b2, int b3, int b4, int b5){ }
        public int getPushButton(){ return -1; }
        public void input(InputInfoBuffer buff){ }
    }
}
