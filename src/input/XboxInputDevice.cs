using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace drarira.input {
	/// <summary>
	/// XInput pad of player one: D-pad or left stick; A, B, X, Y, Start = b1..b5.
	/// A pad that is not connected reads as all released.
	/// </summary>
	public class XboxInputDevice : InputDevice {
		public void input(InputInfoBuffer buff) {
			GamePadState gs = GamePad.GetState(PlayerIndex.One);
			Vector2 stick = gs.ThumbSticks.Left;
			buff.u |= gs.DPad.Up == ButtonState.Pressed || stick.Y > 0.5f;
			buff.d |= gs.DPad.Down == ButtonState.Pressed || stick.Y < -0.5f;
			buff.l |= gs.DPad.Left == ButtonState.Pressed || stick.X < -0.5f;
			buff.r |= gs.DPad.Right == ButtonState.Pressed || stick.X > 0.5f;
			buff.b1 |= gs.Buttons.A == ButtonState.Pressed;
			buff.b2 |= gs.Buttons.B == ButtonState.Pressed;
			buff.b3 |= gs.Buttons.X == ButtonState.Pressed;
			buff.b4 |= gs.Buttons.Y == ButtonState.Pressed;
			buff.b5 |= gs.Buttons.Start == ButtonState.Pressed;
		}
	}
}
