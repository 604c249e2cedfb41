namespace drarira.input{
    public class InputInfo{
        public bool uType, uPress, uRepeat, dType, dPress, dRepeat, lType, lPress, lRepeat, rType, rPress, rRepeat;
        public bool b1Type, b1Press, b1Repeat, b2Type, b2Press, b2Repeat, b3Type, b3Press, b3Repeat;
        public bool b4Type, b4Press, b4Repeat, b5Type, b5Press, b5Repeat;
        public void update(InputInfoBuffer buff){ }
        public void clear(){ }
    }
}
