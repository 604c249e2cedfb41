/*
 * Holds one parsed script row; GameScript fills the fields in declaration order from consecutive
 * columns starting at the second, and val takes the last ten numeric columns.
 */
namespace drarira.script
{
	public class ScriptInfo
	{
		public int counter;
		public string div;
		public string id;
		public string imageId;
		public int x;
		public int y;
		public int d;
		public int turnD;
		public float curvePow;
		public float a;
		public float aLimit;
		public float speed;
		public int stopTime;
		public int stopingTime;
		public float turnA;
		public float turnALimit;
		public float turnSpeed;
		public int bulletTime;
		public string danmakuDiv;
		public string bulletDiv;
		public int bulletColorR;
		public int bulletColorG;
		public int bulletColorB;
		public int bulletWait;
		public int bulletCount;
		public float bulletS;
		public float bulletA;
		public float bulletLimit;
		public int hp;
		public string itemDiv;
		public int score;
		public float elementPow;
		public string soundMode;
		public int soundLoop;
		public float[] val = new float[10];
	}
}
