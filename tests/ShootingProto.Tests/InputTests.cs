/*
 * Checks the input pipeline. An InputInfoBuffer holds one frame's raw pressed state,
 * InputInfo.update turns it into type (first frame), press (held) and repeat flags, and devices OR
 * their state into a buffer. One test packs each frame's buffer into a byte, replays it through
 * set, and requires the same flags as the live buffer.
 */
using drarira.input;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace ShootingProto.Tests{
    public class InputTests{
        /// <summary>
        /// Gathers every direction and button flag except b5 in a fixed order, so two InputInfo
        /// objects can be compared as a whole.
        /// </summary>
        static bool[] Flags(InputInfo i){
            return new[]{ i.uType, i.uPress, i.uRepeat, i.dType, i.dPress, i.dRepeat, i.lType, i.lPress, i.lRepeat,
                i.rType, i.rPress, i.rRepeat, i.b1Type, i.b1Press, i.b1Repeat, i.b2Type, i.b2Press, i.b2Repeat,
                i.b3Type, i.b3Press, i.b3Repeat, i.b4Type, i.b4Press, i.b4Repeat };
        }

        [Fact]
        public void TypeOnFirstFramePressWhileHeldRepeatAfterDelay(){
            InputInfo info = new InputInfo();
            InputInfoBuffer buff = new InputInfoBuffer();
            buff.u = true;
            // With u held from frame 1, type fires only on frame 1 and press fires on every frame.
            // Repeat first fires on frame 20 and then every 5 frames (25, 30, 35, 40). b1 is held
            // only on frame 3, so its type and press both fire there and nowhere else.
            for(int frame = 1; frame <= 40; frame++){
                buff.b1 = frame == 3;
                info.update(buff);
                Assert.Equal(frame == 1, info.uType);
                Assert.True(info.uPress);
                Assert.Equal(frame == 20 || frame == 25 || frame == 30 || frame == 35 || frame == 40, info.uRepeat);
                Assert.Equal(frame == 3, info.b1Type);
                Assert.Equal(frame == 3, info.b1Press);
                Assert.False(info.dPress || info.dType || info.dRepeat);
            }
            buff.u = false;
            // Releasing clears all three u flags in one frame, and pressing again gives a fresh
            // type.
            info.update(buff);
            Assert.False(info.uType || info.uPress || info.uRepeat);
            buff.u = true;
            info.update(buff);
            Assert.True(info.uType);

            // clear() drops the flags and the hold count: a key still held types again.
            info.clear();
            Assert.False(info.uType || info.uPress);
            info.update(buff);
            Assert.True(info.uType);
        }

        [Fact]
        public void ReplayBytesGiveTheSameFlagsAsLivePresses(){
            InputInfo liveInfo = new InputInfo(), replayInfo = new InputInfo();
            InputInfoBuffer live = new InputInfoBuffer(), replayed = new InputInfoBuffer();
            // The formulas give each key its own rhythm: single-frame taps (d, and b4 at frames
            // 10–11), and holds long enough to reach the repeat delay. This way type, press and
            // repeat all get compared.
            for(int frame = 0; frame < 120; frame++){
                live.clear();
                live.u = frame % 50 < 30;
                live.d = frame % 7 == 0;
                live.l = frame > 60 && frame < 90;
                live.r = frame % 3 != 0;
                live.b1 = frame % 40 > 5;
                live.b2 = frame % 11 < 4;
                live.b3 = frame > 100;
                live.b4 = frame == 10 || frame == 11;
                // Packed as ShootingInfo.input() packs InputManager.buff.
                byte b = 0;
                // Bit order runs from u in bit 0 to b4 in bit 7, and set must decode it in the
                // same order. Frame 10, for example, has u, r, b1 and b4 down: 0x01 | 0x08 | 0x10
                // | 0x80 = 0x99.
                if(live.u){ b |= 0x01; }
                if(live.d){ b |= 0x02; }
                if(live.l){ b |= 0x04; }
                if(live.r){ b |= 0x08; }
                if(live.b1){ b |= 0x10; }
                if(live.b2){ b |= 0x20; }
                if(live.b3){ b |= 0x40; }
                if(live.b4){ b |= 0x80; }
                replayed.set(b);
                liveInfo.update(live);
                replayInfo.update(replayed);
                Assert.Equal(Flags(liveInfo), Flags(replayInfo));
            }
        }

        [Fact]
        public void PadButtonsFollowConfigAndReportNewPresses(){
            DirectXPadInputDevice pad = new DirectXPadInputDevice();
            ButtonState[] buttons = new ButtonState[12];
            InputInfoBuffer buff = new InputInfoBuffer();

            // With the default mapping, button index 9 feeds b5. getPushButton gives the index of
            // a button newly pressed in this input call, and -1 when no button is new.
            buttons[9] = ButtonState.Pressed;     // default b5
            pad.input(buff, buttons);
            Assert.True(buff.b5);
            Assert.False(buff.b1);
            Assert.Equal(9, pad.getPushButton());
            buff.clear();
            pad.input(buff, buttons);            // still held: not new
            Assert.Equal(-1, pad.getPushButton());

            // After config, button 7 feeds b1 and button 9 no longer feeds b5, although it is
            // still held. Buttons 7 and 11 are both new, and the expected index is 7.
            pad.config(7, 1, 2, 3, 4);
            buttons[7] = ButtonState.Pressed;
            buttons[11] = ButtonState.Pressed;
            buff.clear();
            buff.b2 = true;                       // set by another device: the pad only ORs
            pad.input(buff, buttons);
            Assert.Equal(7, pad.getPushButton());
            Assert.True(buff.b1 && buff.b2);
            Assert.False(buff.b5);
        }

        [Fact]
        public void DevicesWithoutHardwareReadAsReleased(){
            InputInfoBuffer buff = new InputInfoBuffer();
            DirectXPadInputDevice pad = new DirectXPadInputDevice();
            // The overloads without a button array read no hardware in the test process. The
            // buffer stays all false and getPushButton gives -1.
            pad.input(buff);
            new XboxInputDevice().input(buff);
            new KeyboardInputDevice().input(buff);
            Assert.Equal(-1, pad.getPushButton());
            Assert.False(buff.u || buff.d || buff.l || buff.r || buff.b1 || buff.b2 || buff.b3 || buff.b4 || buff.b5);
        }
    }
}
