using System.Runtime.CompilerServices;
using Microsoft.Xna.Framework.Input;

[assembly: InternalsVisibleTo("ShootingProto.Tests")]

namespace drarira.input {
	/// <summary>
	/// Generic pad (joystick 0): directions from the hats or the first two axes, numbered buttons
	/// mapped to b1..b5 by config(). A joystick that is not connected has no axes, hats or buttons.
	/// </summary>
	public class DirectXPadInputDevice : InputDevice {
		private const int AXIS_THRESHOLD = 16384;

		private int[] buttonNo = { 0, 1, 2, 3, 9 };
		private ButtonState[] before = new ButtonState[0];
		private int push = -1;

		/// <summary>
		/// Sets the button number of each logical button.
		/// </summary>
		public void config(int b1, int b2, int b3, int b4, int b5) {
			buttonNo = new int[] { b1, b2, b3, b4, b5 };
		}

		/// <summary>
		/// The lowest button number that went down in this frame's input(), or -1.
		/// </summary>
		public int getPushButton() {
			return push;
		}

		public void input(InputInfoBuffer buff) {
			JoystickState js = Joystick.GetState(0);
			foreach (JoystickHat hat in js.Hats) {
				buff.u |= hat.Up == ButtonState.Pressed;
				buff.d |= hat.Down == ButtonState.Pressed;
				buff.l |= hat.Left == ButtonState.Pressed;
				buff.r |= hat.Right == ButtonState.Pressed;
			}
			if (js.Axes.Length >= 2) {
				buff.l |= js.Axes[0] < -AXIS_THRESHOLD;
				buff.r |= js.Axes[0] > AXIS_THRESHOLD;
				buff.u |= js.Axes[1] < -AXIS_THRESHOLD;
				buff.d |= js.Axes[1] > AXIS_THRESHOLD;
			}
			input(buff, js.Buttons);
		}

		/// <summary>
		/// The button part of input(): ORs the configured buttons into buff and finds this frame's new press.
		/// </summary>
		internal void input(InputInfoBuffer buff, ButtonState[] buttons) {
			push = -1;
			for (int i = 0; i < buttons.Length; i++) {
				if (pressed(buttons, i) && !pressed(before, i)) {
					push = i;
					break;
				}
			}
			before = (ButtonState[])buttons.Clone();
			buff.b1 |= pressed(buttons, buttonNo[0]);
			buff.b2 |= pressed(buttons, buttonNo[1]);
			buff.b3 |= pressed(buttons, buttonNo[2]);
			buff.b4 |= pressed(buttons, buttonNo[3]);
			buff.b5 |= pressed(buttons, buttonNo[4]);
		}

		private static bool pressed(ButtonState[] buttons, int no) {
			return no < buttons.Length && buttons[no] == ButtonState.Pressed;
		}
	}
}
