namespace drarira.input{
    public class InputManager{
        public static InputInfoBuffer buff = new InputInfoBuffer();
        public static InputInfo inputInfo = new InputInfo();
        public static InputInfo replayInputInfo = new InputInfo();
        public static void regist(InputDevice device){ }
        public static void input(){ }
    }
}
