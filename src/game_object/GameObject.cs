/*
 * Runs game objects one frame at a time. GameObject holds no state of its own; its methods read
 * and write the GameObjectInfo passed in. action saves the previous position into a short history,
 * runs the mover and danmaku handlers, then the subclass's move and paint, and advances the frame
 * count. isDeath reports whether an object has run out of hp or has stayed off screen too long. A
 * GameObjectInfo is built once, and init resets it to a blank state for reuse.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;


using drarira.game_object.mover;
using drarira.bounding;
using drarira.game_object.image;

namespace drarira.game_object
{
	/// <summary>
	/// ゲームオブジェクトの抽象クラス
	/// </summary>
	public abstract class GameObject
	{
		/// <summary>
		/// 移動を行います。
		/// </summary>
		/// <param name="info">弾の情報を指定します。</param>
		protected abstract void move(GameObjectInfo info);

		/// <summary>
		/// 描画を行います。
		/// </summary>
		/// <param name="info">弾の情報を指定します。</param>
		protected abstract void paint(GameObjectInfo info);
		
		/// <summary>
		/// ゲームオブジェクトを行います。
		/// </summary>
		/// <param name="info">弾の情報を指定します。</param>
		public void action(GameObjectInfo info)
		{
			// 一つ前の座面を保存
			for ( int i = info.oldPos.Length - 1;i > 0;i--)
			{
				// Walk from the last slot down so each entry is copied before it is overwritten;
				// with five slots, slot 4 takes slot 3, and so on down to slot 1 taking slot 0.
				info.oldPos[i].X = info.oldPos[i-1].X;
				info.oldPos[i].Y = info.oldPos[i-1].Y;
			}
			// Slot 0 holds the position from before this frame's movement. Z is not copied.
			info.oldPos[0].X = info.pos.X;
			info.oldPos[0].Y = info.pos.Y;
			// oldPosSize counts how many slots hold real history, up to the array length. It
			// reaches 5 after five calls following init.
			if ( info.oldPosSize < info.oldPos.Length )
			{
				info.oldPosSize++;
			}
			
			// 移動処理
			if ( info.movingFlag && info.moverInfo != null )
			{
				// The handler's result becomes the new flag, so a false return stops the mover on
				// later frames until the flag is set again, for example by init.
				info.movingFlag = info.moverInfo.handler.move(info.moverInfo);
			}
			
			// danmakuの処理
			if ( info.danmakuFlag && info.danmakuInfo != null )
			{
				// The danmaku handler is shut off the same way once it returns false.
				info.danmakuFlag = info.danmakuInfo.handler.play(info.danmakuInfo);
			}


			// 個別処理
			move(info);
			// paint runs after every kind of movement, so it draws the frame's final position.
			paint(info);
			
			// The count advances last, so on the first call after init the handlers and subclass
			// still see 0.
			info.count++;
		}

		/// <summary>
		/// 死亡判定処理
		/// </summary>
		/// <param name="info">弾の情報を指定します。</param>
		public abstract bool death(GameObjectInfo info);
		
		/// <summary>
		/// マネージャーから死亡判定が下った時の処理
		/// </summary>
		/// <param name="info">弾の情報を指定します。</param>
		public virtual bool isDeath(GameObjectInfo info)
		{
			// 体力が切れたらアウト。
			if ( info.hp <= 0 )
			{
				// hp is checked first, so an object with no hp dies wherever it is.
				return true;
			}
			
			// A negative outCount means the object is not in an off-screen countdown; init sets it
			// to -1.
			if ( info.outCount < 0 )
			{
				// マージン
				int m = 20;
				// The object must be wholly past an edge by a margin of 20. For width 16 and X of
				// -29, -29 + 8 + 20 = -1 < 0, so it counts as out.
				if ( info.pos.X + info.image.width / 2f  + m < 0
				  || info.pos.X - info.image.width / 2f - m > manager.GameManager.width
				  || info.pos.Y + info.image.height / 2f  + m< 0
				  || info.pos.Y - info.image.height / 2f - m > manager.GameManager.height
				)
				{
					// Leaving starts a 120-call grace period instead of removing the object at
					// once.
					info.outCount = 120;
				}
			}
			else
			{
				// outカウントが設定してあるなら
				// マージン
				int m = 10;
			  	// Return uses a smaller margin of 10. An object that is between 10 and 20 beyond
			  	// an edge keeps counting down.
			  	if ( info.pos.X + info.image.width / 2f  + m > 0
				  && info.pos.X - info.image.width / 2f - m < manager.GameManager.width
				  && info.pos.Y + info.image.height / 2f  + m > 0
				  && info.pos.Y - info.image.height / 2f - m < manager.GameManager.height
				)
				{
					// Coming back on screen cancels the countdown.
					info.outCount = -1;
				}
				else
				{
					// Starting from 120, the count reaches 0 on the 120th following call that
					// finds the object still off screen.
					info.outCount = info.outCount - 1;
					// もしoutカウントがゼロになったら破棄する。
					if ( info.outCount == 0)
					{
						info.outCount = -1;
						// outCount is first set back to -1, so the object leaves this method in
						// the no-countdown state.
						return true;
					}
					
				}
			}
			return false;
		} 
	}
	
	/// <summary>
	/// メリットな情報を扱うクラス
	/// </summary>
	public class GameObjectInfo
	{
		/// <summary>
		/// メソッドを扱うデリゲート
		/// </summary>
		public delegate bool DanmakuAction(GameObjectInfo info);
		
		/// <summary>
		/// メソッドを扱うデリゲート
		/// </summary>
		public delegate bool DanmakuFinal(GameObjectInfo info);
		
		// 生きているかどうかのフラグ
		public bool liveFlag;

		// ゴースト機能を持たせるための過去の位置保存
		public Microsoft.Xna.Framework.Vector3[] oldPos;
		
		// oldPos配列の有効サイズ
		public int oldPosSize;

		/// <summary>座標です。</summary>
		public Microsoft.Xna.Framework.Vector3 pos = new Microsoft.Xna.Framework.Vector3(10,10,10);

		/// <summary>移動量です。</summary>
		public Microsoft.Xna.Framework.Vector3 d;
		
		/// <summary>速度</summary>
		public float s;

		/// <summary>角度です。</summary>
		public float a;
		
		// 体力
		public int hp;

		// 攻撃力
		public int attack;

		/// <summary>画像番号です。</summary>
		public int imageFrame;

		/// <summary>target情報です。</summary>
		public GameObjectInfo target;
		
		/// <summary>target2情報です。</summary>
		public GameObjectInfo target2;

		/// <summary>GameObject情報です。</summary>
		public GameObject handler;
		
		/// <summary>移動情報です。</summary>
		public MoverInfo moverInfo;

		/// <summary>弾幕情報です。</summary>
		public drarira.game_object.danmaku.DanmakuInfo danmakuInfo;

		/// <summary>画像情報です。</summary>
		public GameImage image;

		/// <summary>画像情報ID</summary>
		public string imageId;

		/// <summary>bounding情報です。</summary>
		public Bounding bounding = new Bounding();

		/// <summary>かすりbounding情報です。</summary>
		public Bounding kasuriBounding = new Bounding();

		/// <summary>locate情報です。</summary>
		public BoundingPos[] boundingPos = new BoundingPos[] {
				 new BoundingPos(),
				 new BoundingPos(),
				 new BoundingPos(),
				 new BoundingPos(),
				 new BoundingPos()
			 };

		/// <summary>カウントです。</summary>
		public int count;

		/// <summary>IDです。</summary>
		public string id;

		/// <summary>int型の値を格納できます。</summary>
		public int[] iVal = new int[10];

		/// <summary>float型の値を格納できます。</summary>
		public float[] fVal = new float[10];

		/// <summary>double型の値を格納できます。</summary>
		public double[] dVal = new double[10];

		/// <summary>バレットが出る前の演出カウント</summary>
		public int bulletTime;

		/// <summary>子情報リストです。</summary>
		public List<GameObjectInfo> children = new List<GameObjectInfo>();

		// danmakuの定義ファイル
		public string danmakuDiv;
		
		// bulletの定義ファイル
		public string bulletDiv;
		
		// init
		public int bulletColorR;
		public int bulletColorG;
		public int bulletColorB;
		public int bulletWait;
		public int bulletCount;
		public float bulletS;
		public float bulletA;
		public float bulletLimit;
		public string itemDiv;
		public int score;
		public float elementPow;
		public int turnD;
		public float curvePow;
		public float aLimit;
		public int stopTime;
		public int stopingTime;
		public float turnA;
		public float turnALimit;
		public float turnSpeed;
		
		public bool scriptEnemyFlag;
		public DanmakuAction danmakuAction;	
		public bool danmakuActionFirst;
		public DanmakuFinal danmakuFinal;

		// dispose関係
		public int outCount;		
		public GameObjectInfo parent;
		
		// 移動フラグ。自動移動させるフラグ
		public bool movingFlag;
		
		// danmakuを処理するかどうかのフラグ
		public bool danmakuFlag;
		
		
		/// <summary>
		/// GameObjectInfoを生成します。
		/// </summary>
		public GameObjectInfo()
		{
			// ゴースト用座標の生成
			oldPos = new Microsoft.Xna.Framework.Vector3[5];
			// All five history slots start at the same (10,10,10) default as pos.
			for ( int i = 0;i < oldPos.Length;i++)
			{
				oldPos[i] = new Microsoft.Xna.Framework.Vector3(10,10,10);
			}
		}
		
		/// <summary>初期化処理</summary>
		public void init()
		{
			// init leaves the oldPos contents as they are; setting oldPosSize to 0 marks them as
			// not yet valid history.
			outCount = -1;
			
			// ゴースト用座標の初期化
			oldPosSize = 0;

			movingFlag = true;

			parent = null;

			// 子の解放
			MoverInfo.dispose(moverInfo);
			// These are disposed while the fields still hold them; nulling the fields afterward
			// drops the references.
			drarira.game_object.danmaku.DanmakuInfo.dispose(danmakuInfo);
			GameImage.dispose(this.image);

			moverInfo = null;

			danmakuInfo = null;

			danmakuFlag = true;
			
			// Children are only removed from the list; they are not reset here.
			children.Clear();

			s = 0;

			a = 0;

			imageFrame = 0;

			target = null;

			target2 = null;

			handler = null;

			this.image = null;

			bounding.div = Bounding.NONE;

			// All five BoundingPos entries are switched off.
			foreach ( BoundingPos b in boundingPos ) { b.flag = false; }

			count = 0;
			
			danmakuAction = null;
			
			danmakuActionFirst = true;

			danmakuFinal = null;

			// init leaves the object not live, so liveFlag must be set again after a reset.
			liveFlag = false;
		}
	}

}
