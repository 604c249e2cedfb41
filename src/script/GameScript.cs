/*
 * Loads a timeline of event rows from comma-separated lines and hands them out one at a time as
 * the frame count reaches each row's counter. The constructor parses rows into ScriptInfo objects
 * in input order, and read is then polled with a rising frame number.
 */
using System;
using System.Collections.Generic;

using drarira.game_object;

namespace drarira.script
{
	public class GameScript
	{
		private int pointer;
		private int initFrame;
		private int counter;
		private List<ScriptInfo> list = new List<ScriptInfo>();
		
		/// <summary>
		/// Skips rows with fewer than three columns or a first column of "#". A row whose third
		/// column is "debug" adds nothing but makes playback begin at the next parsed row.
		/// </summary>
		public GameScript(string[] input) {
			pointer = 0;
			
			// 初期化
			char[] separator = new char[] { ','};
			foreach (string s in input) {
				string[] ss = s.Split(separator);
				if (ss.Length < 3 || ss[0] == "#") {
					continue;
				}
				if (ss[2] == "debug") {
					// デバッグ処理
					pointer = list.Count;
					continue;
				}
				
				// Omitted trailing columns read as empty ones.
				if (ss.Length < 45) {
					// 45 columns covers the unused first column, 34 named fields and the ten val
					// entries.
					ss = (s + new string(',', 45 - ss.Length)).Split(separator);
				}
				ScriptInfo si = new ScriptInfo();
				
				int i = 1;
				si.counter = toInt(ss[i++]);
				si.div = ss[i++];
				si.id = ss[i++];
				si.imageId = ss[i++];
				si.x = toInt(ss[i++]);
				si.y = toInt(ss[i++]);
				si.d = toInt(ss[i++]);
				si.turnD = toInt(ss[i++]);
				si.curvePow = toFloat(ss[i++]);
				si.a = toFloat(ss[i++]);
				si.aLimit = toFloat(ss[i++]);
				si.speed = toFloat(ss[i++]);
				si.stopTime = toInt(ss[i++]);
				si.stopingTime = toInt(ss[i++]);
				si.turnA = toFloat(ss[i++]);
				si.turnALimit = toFloat(ss[i++]);
				si.turnSpeed = toFloat(ss[i++]);
				si.bulletTime = toInt(ss[i++]);
				si.danmakuDiv = ss[i++];
				si.bulletDiv = ss[i++];
				si.bulletColorR = toInt(ss[i++]);
				si.bulletColorG = toInt(ss[i++]);
				si.bulletColorB = toInt(ss[i++]);
				si.bulletWait = toInt(ss[i++]);
				si.bulletCount = toInt(ss[i++]);
				si.bulletS = toFloat(ss[i++]);
				si.bulletA = toFloat(ss[i++]);
				si.bulletLimit = toFloat(ss[i++]);
				si.hp = toInt(ss[i++]);
				si.itemDiv = ss[i++];
				si.score = toInt(ss[i++]);
				si.elementPow = toFloat(ss[i++]);
				si.soundMode = ss[i++];
				si.soundLoop = toInt(ss[i++]);
				for (int j = 0; j < 10; j++) {
					si.val[j] = toFloat(ss[i++]);
				}
				list.Add(si);
			}
			
			// With a debug start, initFrame shifts time so frame 0 lines up with that row's
			// counter; counter -1 marks that no rows remain.
			initFrame = (pointer == 0 || list.Count <= pointer ? 0 : list[pointer].counter);
			counter = (list.Count <= pointer ? -1 : list[pointer].counter);
		}
		
		/// <summary>
		/// Returns at most one row per call; rows sharing a counter come out on repeated calls with
		/// the same frame. Rows must be in ascending counter order, since a counter already passed
		/// never matches again.
		/// </summary>
		public ScriptInfo read(int frame) {
			if (counter == frame + initFrame) {
				int tmp = pointer;
				pointer++;
				if (pointer == list.Count) {
					counter = -1;
				}
				else {
					counter = list[pointer].counter;
				}
				return list[tmp];
			}
			return null;
		}
		
		/// <summary>
		/// Any unparsable text, including an empty padded column, becomes 0.
		/// </summary>
		private static int toInt(string s) {
			try {
				return int.Parse(s);
			}
			catch (Exception) {
				return 0;
			}
		}
		
		private static float toFloat(string s) {
			try {
				return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
			}
			catch (Exception) {
				return 0.0f;
			}
		}
	}
}
