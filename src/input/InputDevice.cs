using Microsoft.Xna.Framework;

namespace drarira.input {
/**********************************************************************
*
*	インプットデバイスインターフェイス
*
**********************************************************************/
	public interface InputDevice {
		// インプットメソッド
		void input(InputInfoBuffer buff);
	}
}
