using System;

namespace drarira.game_object.danmaku {
/**********************************************************************
*
*	弾リスナーインターフェイス
*
**********************************************************************/
	public interface DanmakuListener {
		// リスナー開始メソッド
		void startDanmaku(String danmakuListenerId);
		// リスナー終了メソッド
		void stopDanmaku(String danmakuListenerId);
		// リスナーイベント開始メソッド
		void eventDanmaku(String danmakuListenerId, int eventId);
	}
}
