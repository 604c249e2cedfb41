namespace drarira.input{
    public class XboxInputDevice : InputDevice{
        public void input(InputInfoBuffer buff){ }
    }
}
