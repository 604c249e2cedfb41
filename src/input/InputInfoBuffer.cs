namespace drarira.input{
    public class InputInfoBuffer{
        public bool u, d, l, r, b1, b2, b3, b4, b5;
        public void clear(){ }
    }
}
