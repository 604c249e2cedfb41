/*
 * Keeps the run's game state in static fields shared by the whole program, and saves high scores,
 * settings and replays with BinaryFormatter. initGameData must run first: it loads conf.dat or
 * builds defaults, indexes up to 100 replay files and creates the five per-stage input logs.
 * initStageData then resets a run for normal, replay or practice mode, initStageClear records
 * progress between stages, and input appends one packed byte per call to the current stage's log.
 * Per-stage snapshots in replayData let a replay restart from any recorded stage.
 */
using System.IO;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using drarira.game_object;
using drarira.input;
using drarira.sound;

namespace drarira.shooting_info
{
	public class ShootingInfo
	{
		// ゲームデータ
		public static int stage = 1;
		public static long score = 0;
		public static int player = 2;
		public static int bomb = 3;
		public static long elementPow = 0;
		public static int level = 1;
		public static float magic = 0;
		
		public static long viewHiscore = 0;
		
		public static int playerType = TYPE_B;
		
		public static int nowContinueCount = 3;
		
		public static int enemyBulletTotal = 0;
		public static int enemyBulletNow = 0;
		public static int bombingCount = 0;
		public static long[] oneUpScoreList = { 30000000L, 1500000000L, 5000000000L, 20000000000L };
		
		public static bool middleBossFlag = false;

		public static bool bossTalk;
		public static bool bossTalkingFlag = false;
		public static bool bossFirstFlag = false;
		public const int TYPE_A = 0;
		public const int TYPE_B = 1;
		
		public static bool bossFlag = false;
		public static int bossHpStock = 0;
		public static int bossMaxHp = 0;
		public static int bossTime = 0;
		public static GameObjectInfo boss = null;
		
		public static bool nomissFlag;
		public static long stageElementPow = 0L;
		public static int enemyCount = 0;
		public static int enemyBusterCount = 0;
		
		public static int clearCount;
		public static int magicStopCount;
		public static bool magicStopFlag = false;
		
		public static ShootingSaveInfo saveInfo;
		public static ReplayData replayData = new ReplayData();
		
		public static long beforeOne1UpScore;
		
		/// <summary>
		/// One summary slot per replay file replay_00 to replay_99; use stays false for slots with
		/// no readable file.
		/// </summary>
		public static ReplayIndexData[] replayIndexData = new ReplayIndexData[100];
		
		public static int replayIndex;
		public static int replayPage;
		public static int replaySelectIndex;
		
		public static int replayStageIndex;
		public static int replayPlaySpeed;
		
		public static int replayL;
		public static int replayR;
		
		public const int MODE_NORMAL = 0;
		public const int MODE_REPLAY = 1;
		public const int MODE_PRACTICE = 2;
		
		/// <summary>
		/// One of MODE_NORMAL, MODE_REPLAY or MODE_PRACTICE; initStageData picks its branch from
		/// the value passed in.
		/// </summary>
		public static int gameMode = MODE_NORMAL;
		
		public static long[] practiceElementPow = new long[4];
		
		public static int bossTalkStartCount;
		public static int bossTalkEndCount;
		public static int bossTalkAnimeCount;
		public static int bossTalkFlushCount;
		public static int bossTalkFlushFadeInTime;
		public static int bossTalkFlushFadeOutTime;
		public static string bossTalkFlushImage;
		public static string bossTalkMsg;
		public static string bossTalkChar1;
		public static string bossTalkBeforeChar1;
		public static string bossTalkChar2;
		public static string bossTalkBeforeChar2;
		public static bool bossTalkChar1EffectFlag;
		public static bool bossTalkChar2EffectFlag;
		public static int bossTalkNowChar;
		public static int bossTalkBeforeChar;
		public static int bossTalkScriptIndex = 0;
		public static string[] bossTalkScripts;
		
		public static string bossTalkEnemyName;
		public static string bossTalkEnemySubName;
		public static Color bossTalkEnemyNameColor;
		
		public static void initGameData () {
			bool fileFlag = false;
			// Any failure while reading or casting conf.dat is swallowed and leaves fileFlag
			// false, so defaults are built below.
			try {
				if (File.Exists("conf.dat")) {
					using FileStream fs = new FileStream("conf.dat", FileMode.Open, FileAccess.Read);
					System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
					bf.Binder = new SaveDataBinder();
					saveInfo = (ShootingSaveInfo) bf.Deserialize(fs);
					fs.Close();
					fileFlag = true;
				}
			}
			catch {}
			
			for (int i = 0; i < 100; i++) {
				replayIndexData[i] = new ReplayIndexData();
				replayIndexData[i].use = false;
				// Only summary fields are kept; a missing or unreadable file leaves its slot
				// unused instead of stopping start-up.
				try {
					if (File.Exists("replay\\replay_" + string.Format("{0:D2}", i))) {
						using FileStream fs = new FileStream("replay\\replay_" + string.Format("{0:D2}", i), FileMode.Open, FileAccess.Read);
						System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
						bf.Binder = new SaveDataBinder();
						ReplayData rr = (ReplayData) bf.Deserialize(fs);
						fs.Close();
						replayIndexData[i].name = rr.name;
						replayIndexData[i].timestamp = rr.timestamp;
						replayIndexData[i].playerType = rr.playerType;
						replayIndexData[i].placticeFlag = rr.placticeFlag;
						replayIndexData[i].stage = rr.reachStage;
						replayIndexData[i].use = true;
					}
				}
				catch {}
			}
			
			// inputLog must hold five lists before initStageData clears them or input appends to
			// them.
			for (int i = 0; i < 5; i++) {
				replayData.inputLog[i] = new List<byte>();
			}
			
			gameMode = MODE_NORMAL;
			
			if (! fileFlag) {
				saveInfo = new ShootingSaveInfo();
				
				// The default table descends by 100000 from 1000000, so slot 0 holds 1000000 and
				// slot 1 holds 900000; getHiscoreRanking relies on this descending order.
				for (int i = 0; i < ShootingSaveInfo.HI_SCORE_MAX; i++) {
					saveInfo.hiScoreName[i] = "CPU     ";
					saveInfo.hiScore[i] = 1000000L - i * 100000L;
					saveInfo.hiElementPow[i] = 0L;
					saveInfo.hiStage[i] = 1;
				}
				
				saveInfo.maxClearStage = 0;
				
				for (int i = 0; i < saveInfo.maxClearElementPow.Length; i++) {
					saveInfo.maxClearElementPow[i] = 0L;
				}
			
				saveInfo.continueCount = 3;
				saveInfo.windowMode = true;
				saveInfo.bossTalk = true;
				
				saveInfo.keyConfigB1 = 0;
				saveInfo.keyConfigB2 = 1;
				saveInfo.keyConfigB3 = 2;
				saveInfo.keyConfigB4 = 3;
				saveInfo.keyConfigB5 = 9;
			}
		}
		
		public static void initStageData(int _playerType, int _gameMode, int startStage, long _elementPow) {
			// Normal mode keeps stage 0 and writes its snapshot to replayData index 0; replay and
			// practice use startStage - 1, so startStage 1 reads or writes that same index 0.
			stage = 0;
			score = 0L;
			beforeOne1UpScore = 0L;
			player = 2;
			bomb = 3;
			elementPow = 0L;
			level = 1;
			magic = 50;
			nowContinueCount = saveInfo.continueCount;
			
			playerType = _playerType;
			
			enemyBulletNow = 0;
			enemyBulletTotal = 0;
			bombingCount = 0;
			
			middleBossFlag = false;
			
			bossFlag = false;
			
			boss = null;
			
			clearCount = -1;
			magicStopCount = -1;
			magicStopFlag = false;
			
			nomissFlag = true;
			stageElementPow = 0L;
			enemyCount = 0;
			enemyBusterCount = 0;
			
			viewHiscore = saveInfo.hiScore[0];
			
			bossTalk = saveInfo.bossTalk;
			bossTalkingFlag = false;
			bossFirstFlag = false;
			bossTalkStartCount = 40;
			bossTalkEndCount = -1;
			bossTalkAnimeCount = -1;
			bossTalkFlushCount = -1;
			bossTalkMsg = "";
			bossTalkChar1 = null;
			bossTalkBeforeChar1 = null;
			bossTalkChar2 = null;
			bossTalkBeforeChar2 = null;
			bossTalkChar1EffectFlag = false;
			bossTalkChar2EffectFlag = false;
			bossTalkNowChar = 1;
			bossTalkBeforeChar = 1;
			bossTalkScriptIndex = 0;
			
			gameMode = _gameMode;
			// Replay restores the snapshot taken at the start of the chosen stage in place of the
			// fresh values above, and returns before any log is cleared, keeping the loaded input.
			if (gameMode == MODE_REPLAY) {
				stage = startStage - 1;
				score = replayData.score[stage];
				beforeOne1UpScore = replayData.beforeOne1UpScore[stage];
				player = replayData.player[stage];
				bomb = replayData.bomb[stage];
				elementPow = replayData.elementPow[stage];
				level = replayData.level[stage];
				magic = replayData.magic[stage];
				bossTalk = replayData.bossTalk;
				replayIndex = 0;
				replayPlaySpeed = 1;
				replayL = 0;
				replayR = 0;
				
				InputManager.replayInputInfo.clear();
				
				return;
			}
			// Practice clears the logs and takes a snapshot at the chosen stage's index from the
			// fresh values plus the given elementPow.
			if (gameMode == MODE_PRACTICE) {
				stage = startStage - 1;
				elementPow = _elementPow;
				for (int i = 0; i < 5; i++) {
					replayData.inputLog[i].Clear();
				}
				replayData.useFlag[stage] = true;
				replayData.score[stage] = score;
				replayData.beforeOne1UpScore[stage] = beforeOne1UpScore;
				replayData.player[stage] = player;
				replayData.bomb[stage] = bomb;
				replayData.elementPow[stage] = elementPow;
				replayData.magic[stage] = magic;
				replayData.level[stage] = level;
				replayData.bossTalk = bossTalk;
				
				return;
			}
			
			// リプレイデータ継続読みこみ エクステンド1回目用
			for (int i = 0; i < 5; i++) {
				replayData.inputLog[i].Clear();
			}
			replayData.useFlag[0] = true;
			replayData.score[0] = score;
			replayData.beforeOne1UpScore[0] = beforeOne1UpScore;
			replayData.player[0] = player;
			replayData.bomb[0] = bomb;
			replayData.elementPow[0] = elementPow;
			replayData.magic[0] = magic;
			replayData.level[0] = level;
			replayData.bossTalk = bossTalk;
		}
		
		/// <summary>
		/// Expects stage to be at least 1, since maxClearElementPow is indexed by stage - 1. The
		/// snapshot at index stage is what a replay starting at stage + 1 restores: after clearing
		/// stage 1 it lands in index 1, which initStageData reads for startStage 2.
		/// </summary>
		public static void initStageClear() {
			
			if (saveInfo.maxClearStage < stage) {
				saveInfo.maxClearStage = stage;
			}
			if (saveInfo.maxClearElementPow[stage - 1] < elementPow) {
				saveInfo.maxClearElementPow[stage - 1] = elementPow;
			}
			// Saved before the per-stage counters are reset; score, lives, bombs and level carry
			// over into the next stage.
			saveGameData();
			
			
			enemyBulletNow = 0;
			enemyBulletTotal = 0;
			bombingCount = 0;
			
			middleBossFlag = false;
			
			bossFlag = false;
			
			boss = null;
			
			clearCount = -1;
			magicStopCount = -1;
			magicStopFlag = false;
			
			nomissFlag = true;
			stageElementPow = 0L;
			enemyCount = 0;
			enemyBusterCount = 0;
			
			bossTalkingFlag = false;
			bossFirstFlag = false;
			bossTalkStartCount = 40;
			bossTalkEndCount = -1;
			bossTalkAnimeCount = -1;
			bossTalkFlushCount = -1;
			bossTalkMsg = "";
			bossTalkChar1 = null;
			bossTalkBeforeChar1 = null;
			bossTalkChar2 = null;
			bossTalkBeforeChar2 = null;
			bossTalkChar1EffectFlag = false;
			bossTalkChar2EffectFlag = false;
			bossTalkNowChar = 1;
			bossTalkBeforeChar = 1;
			bossTalkScriptIndex = 0;
			
			
			// リプレイデータ継続読みこみ
			replayData.useFlag[stage] = true;
			replayData.score[stage] = score;
			replayData.beforeOne1UpScore[stage] = beforeOne1UpScore;
			replayData.player[stage] = player;
			replayData.bomb[stage] = bomb;
			replayData.elementPow[stage] = elementPow;
			replayData.magic[stage] = magic;
			replayData.level[stage] = level;
		}
		
		/// <summary>
		/// Returns the 1-based rank of the first entry strictly below score, or -1 if there is
		/// none; a tie ranks after the existing entry. With the default table, 950000 ranks 2.
		/// </summary>
		public static int getHiscoreRanking() {
			for (int i = 0; i < saveInfo.hiScore.Length; i++) {
				if (saveInfo.hiScore[i] < score) {
					return (i + 1);
				}
			}
			return -1;
		}
		
		/// <summary>
		/// Must only be called when getHiscoreRanking is not -1. Entries from the new rank down
		/// shift one place and the last drops off; for rank 2 the old second entry becomes third.
		/// </summary>
		public static void registHiscoreRanking(string name) {
			int i = getHiscoreRanking() - 1;
			for (int j = saveInfo.hiScoreName.Length - 1; j > i; j--) {
				saveInfo.hiScoreName[j] = saveInfo.hiScoreName[j - 1];
				saveInfo.hiScore[j] = saveInfo.hiScore[j - 1];
				saveInfo.hiElementPow[j] = saveInfo.hiElementPow[j - 1];
				saveInfo.hiStage[j] = saveInfo.hiStage[j - 1];
			}
			saveInfo.hiScoreName[i] = name;
			saveInfo.hiScore[i] = score;
			saveInfo.hiElementPow[i] = elementPow;
			saveInfo.hiStage[i] = stage;
			
			saveGameData();
		}
		
		public static void saveGameData() {
			// FileMode.Create replaces any existing conf.dat.
			FileStream fs = new FileStream("conf.dat", FileMode.Create, FileAccess.Write);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(fs, saveInfo);
			fs.Close();
		}
		
		/// <summary>
		/// no must be 0 to 99 to match replayIndexData and the file names initGameData reads; the
		/// summary slot is refreshed here, so the list needs no reload.
		/// </summary>
		public static void saveReplayData(int no) {
			if (!File.Exists("replay")) {
				Directory.CreateDirectory("replay");
			}
			FileStream fs = new FileStream("replay\\replay_" + string.Format("{0:D2}", no), FileMode.Create, FileAccess.Write);
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			bf.Serialize(fs, replayData);
			fs.Close();
			
			replayIndexData[no].name = replayData.name;
			replayIndexData[no].timestamp = replayData.timestamp;
			replayIndexData[no].playerType = replayData.playerType;
			replayIndexData[no].placticeFlag = replayData.placticeFlag;
			replayIndexData[no].stage = replayData.reachStage;
			replayIndexData[no].use = true;
		}
		
		/// <summary>
		/// Packs the buttons into one byte: bits 0 to 3 are up, down, left and right, and bits 4 to
		/// 7 are b1 to b4, so up with b1 gives 0x11. stage must be 1 to 5 because it selects
		/// inputLog[stage - 1].
		/// </summary>
		public static void input() {
			InputInfoBuffer iib = InputManager.buff;
			byte ii = 0x00;
			if (iib.u) {ii |= 0x01;}
			if (iib.d) {ii |= 0x02;}
			if (iib.l) {ii |= 0x04;}
			if (iib.r) {ii |= 0x08;}
			if (iib.b1) {ii |= 0x10;}
			if (iib.b2) {ii |= 0x20;}
			if (iib.b3) {ii |= 0x40;}
			if (iib.b4) {ii |= 0x80;}
			replayData.inputLog[stage - 1].Add(ii);
		}
	}
}
