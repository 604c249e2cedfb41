namespace drarira.input {
	/// <summary>
	/// The raw state of one frame: true while the direction or button is held.
	/// Every registered device ORs its own state into the same buffer.
	/// </summary>
	public class InputInfoBuffer {
		public bool u, d, l, r, b1, b2, b3, b4, b5;

		/// <summary>
		/// Releases everything (called before the devices fill the buffer).
		/// </summary>
		public void clear() {
			u = d = l = r = b1 = b2 = b3 = b4 = b5 = false;
		}

		/// <summary>
		/// Sets the buffer from one replay byte, packed as ShootingInfo.input() packs it
		/// (u 0x01, d 0x02, l 0x04, r 0x08, b1 0x10, b2 0x20, b3 0x40, b4 0x80; b5 is not recorded).
		/// </summary>
		public void set(byte data) {
			u = (data & 0x01) != 0;
			d = (data & 0x02) != 0;
			l = (data & 0x04) != 0;
			r = (data & 0x08) != 0;
			b1 = (data & 0x10) != 0;
			b2 = (data & 0x20) != 0;
			b3 = (data & 0x40) != 0;
			b4 = (data & 0x80) != 0;
			b5 = false;
		}
	}
}
