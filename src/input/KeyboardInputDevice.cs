using Microsoft.Xna.Framework.Input;

namespace drarira.input {
	/// <summary>
	/// Keyboard: arrows, Z = b1 (shot 1), X = b2 (shot 2), C = b3 (magic), A = b4 (bomb), S = b5 (pause).
	/// </summary>
	public class KeyboardInputDevice : InputDevice {
		public void input(InputInfoBuffer buff) {
			KeyboardState ks = Keyboard.GetState();
			buff.u |= ks.IsKeyDown(Keys.Up);
			buff.d |= ks.IsKeyDown(Keys.Down);
			buff.l |= ks.IsKeyDown(Keys.Left);
			buff.r |= ks.IsKeyDown(Keys.Right);
			buff.b1 |= ks.IsKeyDown(Keys.Z);
			buff.b2 |= ks.IsKeyDown(Keys.X);
			buff.b3 |= ks.IsKeyDown(Keys.C);
			buff.b4 |= ks.IsKeyDown(Keys.A);
			buff.b5 |= ks.IsKeyDown(Keys.S);
		}
	}
}
