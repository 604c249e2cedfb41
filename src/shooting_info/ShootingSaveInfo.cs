using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace drarira.shooting_info {
	//	ゲーム内セーブデータクラス
	[Serializable]
	public class ShootingSaveInfo {
		//	ハイスコア番数
		public const int HI_SCORE_MAX = 10;
		
		
		/// <summary>
		/// The three arrays below this are sized from HI_SCORE_MAX, so index i in each describes
		/// the same ranking entry.
		/// </summary>
		public int continueCount    = 0;	//	コンティニュー回数
		public int maxClearStage	= 0;	//	最高クリアステージ
		public int playCount		= 0;	//	プレイ回数
		public long playTime		= 0;	//	プレイ時間

		//	ハイスコアデータ
		public string[] hiScoreName	= new string[HI_SCORE_MAX];
		/// <summary>
		/// hiScore, hiElementPow and hiStage are read together by index; reorder or insert entries
		/// in all of them at once.
		/// </summary>
		public long[] hiScore		= new long[HI_SCORE_MAX];
		public long[] hiElementPow	= new long[HI_SCORE_MAX];
		public int[] hiStage		= new int[HI_SCORE_MAX];

		//	レベルMAXステージクリア時の属性ポイント
		public long[] maxClearElementPow = new long[4];

		//	オプションデータ
		//	(ゲーム内オプションだけではなく一部汎用オプションのデータ保存もここで行う)
		public bool windowMode	= false;	//	ウィンドウモード
		public bool bossTalk	= false;	//	ボス会話
		
		//	キーコンフィグ情報
		public int keyConfigB1 = 0;	//	Zキー
		public int keyConfigB2 = 0;	//	Xキー
		public int keyConfigB3 = 0;	//	Cキー
		public int keyConfigB4 = 0;	//	Aキー
		public int keyConfigB5 = 0;	//	Sキー
	}
	
	//	リプレイ用インデックス情報保存クラス
	public class ReplayIndexData{
		public bool use		= false;	//	使用の有無
		public string name;				//	ファイルネーム
		public string timestamp;		//	タイムスタンプ
		public int playerType;			//	自機タイプ
		public bool placticeFlag;		//	プラクティスフラグ
		public int stage;				//	到達ステージ
	}
	
	//	リプレイ保存用クラス
	[Serializable]
	public class ReplayData {
		//	汎用オプション配列(各リプレイの保存データにも含まれていなければならないのでここに含める)
		public bool bossTalk;			//	ボス会話

		//	アキュムレータリプレイインデックスと同じ情報
		public string name;				//	ファイルネーム
		public string timestamp;		//	タイムスタンプ
		public int playerType;			//	自機タイプ
		public bool placticeFlag;		//	プラクティスフラグ

		public int reachStage;			//	到達ステージ
		
		/// <summary>
		/// Every per-stage array in this class has 5 slots, one per stage, and all of them are read
		/// at the same index.
		/// </summary>
		public bool[] useFlag		= new bool[5];	//	リプレイ使用可能フラグ
		
		/// <summary>
		/// The array holds only nulls until a list is assigned to a slot, so check a slot before
		/// reading its log.
		/// </summary>
		public List<byte>[] inputLog= new List<byte>[5];
		
		public long[] score			= new long[5];	//	スコア(一部汎用オプション1)
		public long[] beforeOne1UpScore	= new long[5];	//	1upをとる前のスコア(一部汎用オプション2)

		public int[] player			= new int[5];	//	現在残機
		public int[] bomb			= new int[5];	//	現在ボム情報
		public long[] elementPow	= new long[5];	//	属性ポイント
		public float[] magic		= new float[5];	//	魔法ゲージ	
		public int[] level			= new int[5];	//	自機レベル
	}
	
	//	conf.dat and the replay files hold only these types: a file that names any other is refused before anything is made
	public class SaveDataBinder : SerializationBinder {
		public override Type BindToType(string assemblyName, string typeName) {
			Type type = Type.GetType(typeName + ", " + assemblyName);
			if (type == typeof(ShootingSaveInfo) || type == typeof(ReplayData) || type == typeof(List<byte>)) {
				return type;
			}
			throw new SerializationException("not a save data type: " + typeName);
		}
	}
}
