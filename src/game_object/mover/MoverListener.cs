using System;

namespace drarira.game_object.mover {
/**********************************************************************
*
*	移動リスナーインターフェイス
*
**********************************************************************/
	public interface MoverListener {
		// リスナー開始メソッド
		void startMover(String moverListenerId);
		// リスナー終了メソッド
		void stopMover(String moverListenerId);
		// リスナーイベント開始メソッド
		void eventMover(String moverListenerId, int eventId);
	}
}
