using System.Collections.Generic;

namespace drarira.input {
	/// <summary>
	/// Polls the registered devices once a frame.
	/// input() always updates the live InputInfo, whatever inputInfo refers to at the moment. The game
	/// screen shows replay input to its readers by assigning inputInfo = replayInputInfo for its game
	/// step and assigning the saved live object back afterwards.
	/// </summary>
	public class InputManager {
		private static List<InputDevice> devices = new List<InputDevice>();
		private static InputInfo live = new InputInfo();

		/// <summary>This frame's raw state, ORed from every device.</summary>
		public static InputInfoBuffer buff = new InputInfoBuffer();
		/// <summary>The input that menus, the player and the talk read.</summary>
		public static InputInfo inputInfo = live;
		/// <summary>Driven by the game screen from recorded bytes through InputInfo.update.</summary>
		public static InputInfo replayInputInfo = new InputInfo();

		public static void regist(InputDevice device) {
			devices.Add(device);
		}

		public static void input() {
			buff.clear();
			foreach (InputDevice device in devices) {
				device.input(buff);
			}
			live.update(buff);
		}
	}
}
