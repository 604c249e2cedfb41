/*
 * Keeps one on/off flag for each of the four effect kinds named by the constants below. init
 * clears every flag, actionEffect looks at the fade-out flag, and isEffect returns true for any
 * kind it is given.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.sound;
using drarira.manager;
using drarira.game_object.image;
using drarira.graphics;

namespace drarira.effect {
	public class AllEffect {
		public const int FADE_OUT	=0;	// フェードアウト
		public const int FADE_IN	=1;	// フェードイン
		public const int PAUSE_FADE_OUT = 2;	// ポーズフェードアウト
		public const int PAUSE_FADE_IN	= 3;	// ポーズフェードイン

		/// <summary>
		/// Holds four slots because the constants 0 to 3 are used directly as indexes into it.
		/// </summary>
		private static bool[] divs= new bool[4];	// エフェクトリスト
		
		/**********************************************************
		*	初期化
		**********************************************************/
		public static void init(){
			// Sets every slot to false so that no effect is marked as running before actionEffect
			// reads the flags.
			for(int i=0; i<divs.Length; i++){
				divs[i]= false;
			}
		}

		/**********************************************************
		*	エフェクトの設定
		**********************************************************/
		public static void setEffect(int div){
		}

		/**********************************************************
		*	エフェクトの停止
		**********************************************************/
		public static void stopEffect(int div){
		}

		/**********************************************************
		*	エフェクトの動作
		**********************************************************/
		public static void actionEffect(bool pauseFlag){
			if(divs[FADE_OUT]){
				// フェードアウト
			}
		}
		
		/**********************************************************
		*	エフェクト描画
		**********************************************************/
		public static void postPaint(){
		}

		/**********************************************************
		*	エフェクト状態判断
		**********************************************************/
		public static bool isEffect(int div){
			return true;
		}
	}
}
