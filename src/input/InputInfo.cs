namespace drarira.input {
	/// <summary>
	/// Processed input. Per direction and button: Type is true on the first frame of a press,
	/// Press while held, Repeat on the menu auto-repeat frames while held
	/// (the REPEAT_DELAY-th held frame, then every REPEAT_INTERVAL frames; never on the Type frame).
	/// </summary>
	public class InputInfo {
		public const int REPEAT_DELAY = 20;
		public const int REPEAT_INTERVAL = 5;

		public bool uType, uPress, uRepeat, dType, dPress, dRepeat, lType, lPress, lRepeat, rType, rPress, rRepeat;
		public bool b1Type, b1Press, b1Repeat, b2Type, b2Press, b2Repeat, b3Type, b3Press, b3Repeat;
		public bool b4Type, b4Press, b4Repeat, b5Type, b5Press, b5Repeat;

		// Frames held so far, in the order u d l r b1..b5.
		private int[] count = new int[9];
		private static readonly InputInfoBuffer released = new InputInfoBuffer();

		/// <summary>
		/// Advances one frame from the raw state. Live input and replay input both come through here.
		/// </summary>
		public void update(InputInfoBuffer buff) {
			step(buff.u, ref count[0], out uType, out uPress, out uRepeat);
			step(buff.d, ref count[1], out dType, out dPress, out dRepeat);
			step(buff.l, ref count[2], out lType, out lPress, out lRepeat);
			step(buff.r, ref count[3], out rType, out rPress, out rRepeat);
			step(buff.b1, ref count[4], out b1Type, out b1Press, out b1Repeat);
			step(buff.b2, ref count[5], out b2Type, out b2Press, out b2Repeat);
			step(buff.b3, ref count[6], out b3Type, out b3Press, out b3Repeat);
			step(buff.b4, ref count[7], out b4Type, out b4Press, out b4Repeat);
			step(buff.b5, ref count[8], out b5Type, out b5Press, out b5Repeat);
		}

		/// <summary>
		/// Resets every flag and hold counter, as if everything had been released.
		/// </summary>
		public void clear() {
			update(released);
		}

		private static void step(bool held, ref int cnt, out bool type, out bool press, out bool repeat) {
			cnt = held ? cnt + 1 : 0;
			type = cnt == 1;
			press = held;
			repeat = cnt >= REPEAT_DELAY && (cnt - REPEAT_DELAY) % REPEAT_INTERVAL == 0;
		}
	}
}
