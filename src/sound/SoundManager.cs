/*
 * Wraps an XACT audio engine: one background track that can loop, fade out and hand over to a
 * queued track, plus sound effects. Requests only queue work or set state. update, which should
 * run once per frame after init, pumps the engine, prunes finished effects, starts queued effects
 * and drives fading and looping. Track volume is set through the engine's "Sound" category.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace drarira.sound
{
	public class SoundManager
	{
		// サウンド管理
		private static AudioEngine audioEngine;
		private static WaveBank waveBank;
		private static SoundBank soundBank;
		private static Cue soundCue;
		private static string soundName;
		private static int soundLoop;
		private static bool soundFadeOutFlag;
		private static float soundVol;
		private static Cue nextSoundCue;
		private static string nextSoundName;
		private static int nextSoundLoop;
		private static bool nextSoundFadeOutFlag;
		private static float nextSoundVol;
		private static float nowFadeOutVol;
		private static bool fadeOutingFlag;
		/// <summary>
		/// Effect cues started by update that have not yet been seen as stopped; playSE checks it
		/// to avoid overlapping repeats.
		/// </summary>
		private static List<Cue> playingSEList = new List<Cue>();
		/// <summary>
		/// Names queued since the last update; each name appears at most once per frame.
		/// </summary>
		private static List<string> playSEList = new List<string>();
		
		
		// 初期化
		public static void init(string resourceName) {
			audioEngine = new AudioEngine("Content\\Audio\\veldaria.xgs");
			waveBank = new WaveBank(audioEngine, "Content\\Audio\\" + resourceName + ".xwb");
			soundBank = new SoundBank(audioEngine, "Content\\Audio\\" + resourceName + ".xsb");
			fadeOutingFlag = false;
			soundCue = null;
			nextSoundCue = null;
			playingSEList.Clear();
			playSEList.Clear();
		}
		
		// 更新
		public static void update() {
			if (audioEngine == null) {
				return;
			}
			
			audioEngine.Update();
			
			for (int i = 0; i < playingSEList.Count; i++) {
				if (playingSEList[i].IsStopped) {
					playingSEList.RemoveAt(i--);
				}
			}
			
			foreach (string se in playSEList) {
				Cue tmp = soundBank.GetCue(se);
				playingSEList.Add(tmp);
				tmp.Play();
			}
			playSEList.Clear();
			
			// Volume drops by 0.02 per update, so a fade from 1.0 takes about 50 updates; when it
			// reaches zero or the track ends, the queued track, if any, starts at its own volume.
			if (fadeOutingFlag) {
				audioEngine.GetCategory("Sound").SetVolume(nowFadeOutVol);
				nowFadeOutVol -= 0.02f;
				if (nowFadeOutVol <= 0 || soundCue.IsStopped) {
					fadeOutingFlag = false;
					soundCue.Stop(AudioStopOptions.AsAuthored);
					soundCue = null;
					if (nextSoundCue != null) {
						soundCue = nextSoundCue;
						audioEngine.GetCategory("Sound").SetVolume(nextSoundVol);
						soundName = nextSoundName;
						soundLoop = nextSoundLoop;
						soundFadeOutFlag = nextSoundFadeOutFlag;
						soundVol = nextSoundVol;
						soundCue.Play();
						nextSoundCue = null;
					}
				}
			}
			else {
				// soundLoop 1 plays once, 0 restarts forever, and n above 1 plays n times in all:
				// 3 restarts at 2 and again at 1, then clears.
				if (soundCue != null && soundCue.IsStopped) {
					if (soundLoop != 1) {
						if (soundLoop != 0) {
							soundLoop--;
						}
						soundCue = soundBank.GetCue(soundName);
						soundCue.Play();
					}
					else {
						soundCue = null;
					}
				}
			}
		}
		
		// 効果音演奏
		public static void playSE(string name, bool overPlayFlag) {
			// Without overPlayFlag the request is dropped while a cue of that name is still in the
			// playing list.
			if (! overPlayFlag) {
				foreach (Cue s in playingSEList) {
					if (name == s.Name) {
						return;
					}
				}
			}
			if (! playSEList.Contains(name)) {
				playSEList.Add(name);
			}
		}
		
		// BGMを演奏
		public static void playSound(string name, int loop, bool fadeout, float vol) {
			// A playing track is not cut off: the new one waits while the current one fades from
			// its own volume, even if fadeout was false for it.
			if (soundCue != null && soundCue.IsPlaying) {
				nextSoundCue = soundBank.GetCue(name);
				nextSoundName = name;
				nextSoundLoop = loop;
				nextSoundFadeOutFlag = fadeout;
				nextSoundVol = vol;
				nowFadeOutVol = soundVol;
				fadeOutingFlag = true;
			}
			else {
				soundCue = soundBank.GetCue(name);
				audioEngine.GetCategory("Sound").SetVolume(vol);
				soundName = name;
				soundLoop = loop;
				soundFadeOutFlag = fadeout;
				soundVol = vol;
				soundCue.Play();
			}
		}
		
		// 一時停止
		public static void pauseSound() {
			foreach (Cue s in playingSEList) {
				if (! s.IsStopped) {
					s.Pause();
				}
			}
			if (soundCue != null) {
				soundCue.Pause();
			}
		}
		
		// 再開
		public static void resumeSound() {
			foreach (Cue s in playingSEList) {
				if (s.IsPaused) {
					s.Resume();
				}
			}
			if (soundCue != null) {
				soundCue.Resume();
			}
		}
		
		// BGMをストップ
		public static void stopSound() {
			// Discards any queued track; with fadeout the current track fades through update,
			// otherwise it stops at once.
			nextSoundCue = null;
			if (soundCue != null) {
				if (soundFadeOutFlag) {
					nowFadeOutVol = soundVol;
					fadeOutingFlag = true;
				}
				else {
					soundCue.Stop(AudioStopOptions.AsAuthored);
					soundCue = null;
				}
			}
		}
		
		// 全てストップ
		public static void stopAll() {
			// Ends everything at once, including a fade in progress, but leaves queued effect
			// names in playSEList.
			foreach (Cue s in playingSEList) {
				s.Stop(AudioStopOptions.AsAuthored);
			}
			if (soundCue != null) {
				soundCue.Stop(AudioStopOptions.AsAuthored);
			}
			playingSEList.Clear();
			soundCue = null;
			fadeOutingFlag = false;
		}
		
		// 終了処理
		public static void dispose() {
			// Stops all cues before disposing the banks and then the engine.
			stopAll();
			if (soundBank != null) {
				soundBank.Dispose();
			}
			if (waveBank != null) {
				waveBank.Dispose();
			}
			if (audioEngine != null) {
				audioEngine.Dispose();
			}
		}
	}
}
