/*
 * Checks that a particle emitter set never to end is still marked as used after 20 frames, even
 * though each particle lasts one frame. It runs on the game thread, reads the first slot of
 * ParticleEffect's private static info array by reflection, and clears effects before and after.
 */
using System.Reflection;
using drarira.effect;
using Xunit;

namespace ShootingProto.Tests{
    public class EffectTests{
        [Fact]
        public void AnEndlessEmitterKeepsEmittingAfterItsParticlesDie(){
            GameHarness.Invoke(() => {
                ParticleEffect.clear();
                // Particles that are gone after one frame, a burst every fourth frame, no end.
                ParticleEffect.setParticle(null, 255, 255, 255, 100, 100, 0, 360, 1, 3, 1, 1, 5, 5, 1, 3, -1);
                ParticleEffectInfo emitter = ((ParticleEffectInfo[])typeof(ParticleEffect)
                    .GetField("info", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null))[0];
                for(int f = 0; f < 20; f++){
                    ParticleEffect.action();
                }
                Assert.True(emitter.used);
                ParticleEffect.clear();
            });
        }
    }
}
