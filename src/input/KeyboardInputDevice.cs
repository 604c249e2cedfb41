namespace drarira.input{
    public class KeyboardInputDevice : InputDevice{
        public void input(InputInfoBuffer buff){ }
    }
}
