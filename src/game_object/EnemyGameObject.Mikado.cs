/*
 * Runs the water boss's intro talk, its three forms and its defeat handling.
 * ShootingInfo.bossHpStock selects the form: 2 for the first, 1 for the second, 0 for the last. On
 * each call, mikado reads info.count and uses info.iVal[4] as the step within the current form.
 * The other iVal and fVal slots hold angles, pattern choices and clone positions that carry over
 * between calls, and ShootingInfo.bossTime counts down the form's time limit. When a form's hp
 * runs out, mikadoFinal clears enemy bullets, lowers the stock and re-arms info for the next form,
 * so mikado picks up again at step 0. After the last form, mikadoFinal plays repeated death bursts
 * and then returns true.
 */
using System.Linq;

using drarira.shooting_info;
using drarira.game_object.image;
using drarira.util;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using drarira.sound;
using drarira.game_object.mover.d2;
using drarira.effect;
using drarira.game_object.mover;
using drarira.manager;
using drarira.bounding;

namespace drarira.game_object {
    /// <summary>
    /// エネミー用 GameObject
    /// </summary>
    public partial class EnemyGameObject : GameObject {

        /// <summary>
        /// Every path returns false. The work is done through side effects on info, on ShootingInfo
        /// and on the bullets, effects and sounds it spawns.
        /// </summary>
        private static bool mikado(GameObjectInfo info) {

            // Intro handshake. The first call after the boss stops moving clears
            // danmakuActionFirst and swaps bossFirstFlag for bossTalkingFlag, so this block keeps
            // running on later calls. Until then, and for as long as bossTalk() returns true, the
            // form logic is skipped.
            if( ShootingInfo.bossFirstFlag || ShootingInfo.bossTalkingFlag ) {
                if( info.danmakuActionFirst ) {
                    if( !info.movingFlag ) {
                        info.danmakuActionFirst = false;
                        ShootingInfo.bossTalkingFlag = true;
                        ShootingInfo.bossFirstFlag = false;
                        ShootingInfo.bossTalkEnemySubName = "水の守護者";
                        ShootingInfo.bossTalkEnemyName = "龍ヶ水 帝";
                        ShootingInfo.bossTalkEnemyNameColor = new Color( 0, 0, 255 );
                    }
                    return false;
                } else if( !bossTalk() ) {
                    ShootingInfo.bossTalkingFlag = false;
                    info.bounding.div = Bounding.BOX;
                    info.count = 0;
                } else {
                    return false;
                }
            }
            // In the last form, once the timer or hp is used up, this method does nothing.
            // mikadoFinal's death sequence then owns the boss without new bullets or moves.
            if( ShootingInfo.bossHpStock == 0 ) {
                if( ShootingInfo.bossTime <= 0 || info.hp <= 0 ) {
                    return false;
                }
            }
            // The timer is lowered before any pattern logic runs. When it reaches zero, hp is set
            // to -1 so a timeout is handled as a defeat. mikadoFinal later checks bossTime > 0 to
            // withhold the kill score in that case.
            ShootingInfo.bossTime--;
            if( ShootingInfo.bossTime <= 0 ) {
                info.hp = -1;
                return false;
            }

            // First form. iVal[4] cycles 0 (charge), then odd steps 1 to 11 (teleport) alternating
            // with even steps 2 to 10 (attack). Step 11 returns to 0. A full loop runs
            // 0→1→2→…→10→11→0.
            if( ShootingInfo.bossHpStock == 2 ) {
                //
                // 第一形態
                //
                if( info.danmakuActionFirst ) {
                    // 第一形態開始時の移動
                    if( !info.movingFlag ) {
                        // count is zeroed so that step 0's charge, which keys on count 1 and 70,
                        // is timed from the end of the entry move.
                        info.danmakuActionFirst = false;
                        info.count = 0;
                    }
                } else {
                    // Charge: particles and the charge sound play at count 1, and the step
                    // advances at count 70.
                    if( info.iVal[ 4 ] == 0 ) {
                        if( info.count == 1 ) {
                            ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticle" ).image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15 );
                            SoundManager.playSE( "power_tame", true );
                        }
                        if( info.count == 70 ) {
                            info.iVal[ 4 ]++;
                            info.count = 0;
                        }
                    } else if( info.iVal[ 4 ] == 1 || info.iVal[ 4 ] == 3 || info.iVal[ 4 ] == 5 || info.iVal[ 4 ] == 7 || info.iVal[ 4 ] == 9 || info.iVal[ 4 ] == 11 ) {
                        //
                        // ランダム移動
                        //
                        
                        // 消失
                        if( info.count == 10 ) {
                            SoundManager.playSE("mikado_out", true);
                            for( int i = 0; i < 8; i++ ) {
                                // Eight afterimages at 45-degree steps (0 to 315) mark where the
                                // boss vanishes. The true argument here contrasts with the false
                                // used at the arrival point.
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, true );
                            }
                        }
                        if( info.count >= 10 && info.count <= 45 ) {
                            // Fade out: at count 10 alpha is 255 - 0 = 255, and at count 45 it is
                            // 255 - 7*35 = 10. The value stays within byte range before the forced
                            // zero below.
                            info.image.alpha( (byte)(255 - 7 * (info.count - 10 )));
                        }
                        if( info.count >= 45 && info.count <= 55 ) {
                            // While the boss is invisible, Bounding.NONE is set, which the code pairs
                            // with alpha 0 before the move. It is set back to Bounding.BOX only at count 91.
                            info.bounding.div = Bounding.NONE;
                            info.image.alpha( 0 );
                        }
                        
                        // 座標移動
                        if( info.count == 55 ) {
                            // The last teleport of the loop (step 11) always lands at (240,150).
                            // Only the earlier teleports pick a random spot.
                            if( info.iVal[ 4 ] == 11 ) {
                                info.pos.X = 240;
                                info.pos.Y = 150;
                            } else {
                                // tmpi selects one of five fixed spots. Values 4, 3, 2 and 1 each
                                // have their own branch, and any other value falls to (230,280).
                                int tmpi = Util.randInt(4);
                                if( tmpi == 4 ) {
                                    info.pos.X = 80;
                                    info.pos.Y = 140;
                                } else if( tmpi == 3 ) {
                                    info.pos.X = 120;
                                    info.pos.Y = 490;
                                } else if( tmpi == 2 ) {
                                    info.pos.X = 380;
                                    info.pos.Y = 230;
                                } else if( tmpi == 1 ) {
                                    info.pos.X = 400;
                                    info.pos.Y = 480;
                                } else {
                                    info.pos.X = 230;
                                    info.pos.Y = 280;
                                }
                            }
                            for( int i = 0; i < 8; i++ ) {
                                // The afterimages are drawn at the new position after the move, so
                                // they mark the arrival point.
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, false );
                            }
                        }
                        
                        // 出現
                        if( info.count == 80 ) {
                            SoundManager.playSE( "mikado_in", true );
                        }
                        if( info.count >= 55 && info.count <= 90 ) {
                            // Fade in: at count 55 alpha is 0, and at count 89 it is 7*34 = 238.
                            // The formula would give 245 at count 90, so the next check forces
                            // full opacity there.
                            info.image.alpha( (byte)(7 * (info.count - 55)) );
                        }
                        if( info.count == 90 ) {
                            info.image.alpha( 255 );
                        }
                        
                        // 遷移
                        if( info.count == 91 ) {
                            // The hit area is restored only once the boss is fully visible. The
                            // step then advances, wrapping from 11 back to the charge step.
                            info.bounding.div = Bounding.BOX;
                            if( info.iVal[ 4 ] == 11 ) {
                                info.iVal[ 4 ] = 0;
                            } else {
                                info.iVal[4]++;
                            }
                            info.count = 0;
                        }
                    } else if( info.iVal[ 4 ] == 2 || info.iVal[ 4 ] == 4 || info.iVal[ 4 ] == 6 || info.iVal[ 4 ] == 8 || info.iVal[ 4 ] == 10 ) {
                        //
                        // 攻撃
                        //

                        if( info.count == 1 ) {
                            // The pattern for this attack step is chosen once, at count 1. The
                            // branches below handle values 0 to 3.
                            info.iVal[ 5 ] = Util.randInt( 3 );
                        }

                        // 全方位円弾
                        if( info.iVal[ 5 ] == 0 ) {
                            if( info.count == 2 ) {
                                // The ring's start angle is random, and iVal[7] picks whether it
                                // turns clockwise or counterclockwise by 1 degree per count.
                                info.iVal[ 6 ] = Util.randInt( 45 );
                                info.iVal[ 7 ] = Util.randInt( 1 );
                            }
                            // One 8-bullet ring fires at every count from 2 to 19 inclusive, 18
                            // rings in all. Each ring is shifted 1 degree from the previous one,
                            // giving a spiral.
                            if( info.count >= 2 ) {
                                SoundManager.playSE("bullet1_mini", true);
                                for( int i = 0; i < 8; i++ ) {
                                    BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, 
                                        BasicMover.create( info.iVal[ 6 ] + 45 * i, 2, 0 ), "vBullet_mizu" );
                                }
                                if( info.iVal[ 7 ] == 0 ) {
                                    info.iVal[ 6 ]++;
                                } else {
                                    info.iVal[ 6 ]--;
                                }
                            }
                            if( info.count == 19 ) {
                                info.iVal[ 4 ]++;
                                info.count = 0;
                            }
                        } else if( info.iVal[ 5 ] == 1 ) {
                            // 水風レーザー
                            if( info.count == 1 || info.count == 13 || info.count == 25 ) {
                                SoundManager.playSE("bullet2", true);
                                for( int i = 0; i < 16; i++ ) {
                                    BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, 
                                        BasicMover.create( 22.5f * i, 4, 0 ), "mBullet_mizu" );
                                }
                            }
                            // The wind rings at counts 7 and 19 are offset by 11.25 degrees, half
                            // the ring spacing, so their bullets fill the gaps between the water
                            // rings.
                            if( info.count == 7 || info.count == 19 ) {
                                SoundManager.playSE("bullet2", true);
                                for( int i = 0; i < 16; i++ ) {
                                    BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, 
                                        BasicMover.create( 11.25f + 22.5f * i, 4, 0 ), "mBullet_kaze" );
                                }
                            }
                            // The step ends on the same count as the last water ring, so that ring
                            // still fires before the reset.
                            if( info.count == 25 ) {
                                info.iVal[ 4 ]++;
                                info.count = 0;
                            }
                        } else if( info.iVal[ 5 ] == 2 ) {
                            // 自機狙い大円弾(追尾)
                            if( info.count >= 1 ) {
                                SoundManager.playSE( "bullet2", true );
                                // The aim is recomputed from the player's current position on
                                // every count. Twelve degrees are subtracted from the aim angle
                                // before each bullet's random angle offset is added.
                                float tmpf = Util.toDegrees( info.pos.X, info.pos.Y, GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y ) - 12;
                                for( int i = 0; i < 10; i++ ) {
                                    BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y,
                                        BasicMover.create( tmpf + Util.randFloat( 25 ), 2, 0.001f + Util.randFloat( 0.1f ), 7 ), "maruBullet", 255, 255, 255 );
                                }
                            }
                            if( info.count == 19 ) {
                                info.iVal[ 4 ]++;
                                info.count = 0;
                            }
                        } else if( info.iVal[ 5 ] == 3 ) {
                            // 拡散ビーム式弾幕
                            if( info.count == 1 ) {
                                SoundManager.playSE( "bullet1", true );
                                // Thirty-two needles at 11.25-degree steps cover the full 360
                                // degrees, since 32 × 11.25 = 360.
                                for( int i = 0; i < 32; i++ ) {
                                    // Each needle gets three movers added to its handler in this
                                    // order: an outward move, a StopMover, then a mover built from
                                    // the player object at speed 8.
                                    MoverInfo moverInfo = Mover.create();
                                        moverInfo.handler.add( moverInfo, BasicMover.create( 11.25f * i, 2, 0.1f, 5, 2, 80 ) );
                                        moverInfo.handler.add( moverInfo, StopMover.create( 8 ) );
                                        moverInfo.handler.add( moverInfo, BasicMover.create( GameObjectManager.player, 8, 0, 0 ) );

                                    BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.pos.X, info.pos.Y, moverInfo, "nidle", 255, 255, 255 );
                                }
                                // This pattern fires only at count 1, so it advances the step
                                // right away instead of waiting for a later count.
                                info.iVal[ 4 ]++;
                                info.count = 0;
                            }
                        }
                    }
                }
            } else {
                // Holds the two clone spot indices chosen at count 1 of the second form's attack
                // steps. It is only assigned and read inside that block.
                int[] spots;
                //
                // 第二形態、第三形態
                //
                if( ShootingInfo.bossHpStock == 1 ) {            
                    //
                    // 第二形態
                    //
                    if( info.iVal[ 4 ] == 0 ) {
                        // 消失
                        if( info.count == 10 ) {
                            SoundManager.playSE("mikado_out", true);
                            for( int i = 0; i < 8; i++ ) {
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, true );
                            }
                        }
                        if( info.count >= 10 && info.count <= 45 ) {
                            info.image.alpha( (byte)(255 - 7 * ( info.count - 10 )) );
                        }
                        if( info.count >= 45 && info.count <= 55 ) {
                            info.bounding.div = Bounding.NONE;
                            info.image.alpha( 0 );
                        }

                        // 座標移動
                        if( info.count == 55 ) {
                            info.pos.X = 240;
                            info.pos.Y = 100;
                            for( int i = 0; i < 8; i++ ) {
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, false );
                            }
                        }

                        // 出現
                        if( info.count == 80 ) {
                            SoundManager.playSE("mikado_in", true);
                        }
                        if( info.count >= 55 && info.count <= 90 ) {
                            info.image.alpha( (byte)(7 * ( info.count - 55 )) );
                        }
                        if( info.count == 90 ) {
                            info.image.alpha( 255 );
                        }
                        
                        // 遷移
                        if( info.count == 91 ) {
                            info.bounding.div = Bounding.BOX;
                            info.iVal[ 4 ]++;
                            info.count = 0;
                            // iVal[9] sets how many counts past 80 each clone attack step lasts.
                            // It starts at 22 and is cut by the charge step below.
                            info.iVal[ 9 ] = 22;
                        }
                    } else if( info.iVal[ 4 ] == 1 ) {
                        if( info.count == 1 ) {
                            ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticle" ).image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15 );
                            SoundManager.playSE( "power_tame", true );
                        }
                        if( info.count == 70 ) {
                            // Each pass through the charge lowers the attack length by 2. On the
                            // first pass 22 becomes 20, so the attacks end at count 100. The next
                            // cycle's attacks end at 98, then 96.
                            info.iVal[ 9 ] -= 2;
                            info.iVal[ 4 ]++;
                            info.count = 0;
                        }
                    } else if( info.iVal[ 4 ] == 2 || info.iVal[ 4 ] == 3 || info.iVal[ 4 ] == 4 ) {
                        //
                        // 分身ランダム攻撃
                        //

                        // 分身
                        if( info.count == 1 ) {
                            // Each of the two clones gets its own pattern index in iVal[5] and
                            // iVal[6]. The branches below handle 0 to 4.
                            info.iVal[ 5 ] = Util.randInt( 4 );
                            info.iVal[ 6 ] = Util.randInt( 4 );
                            spots = new int[] { Util.randInt( 4 ), Util.randInt( 4 ) };
                            // 同じ値だったら少しずらす
                            if( spots[ 0 ] == spots[ 1 ] ) {
                                // If both clones drew the same spot, the second moves to the next
                                // index, wrapping modulo 5. For example, 4 and 4 become 4 and 0,
                                // so the two clones never share a position.
                                spots[ 1 ] = ( spots[ 1 ] + 1 ) % 5;
                            }
                            // Clone i's x and y are stored in fVal[2i] and fVal[2i+1]. Later
                            // counts read the clone positions from there, while the boss itself
                            // stays at its landing point.
                            for( int i = 0; i < 2; i++ ) {
                                if( spots[ i ] == 4 ) {
                                    info.fVal[ i * 2 + 0 ] = 80;
                                    info.fVal[ i * 2 + 1 ] = 140;
                                } else if( spots[ i ] == 3 ) {
                                    info.fVal[ i * 2 + 0 ] = 120;
                                    info.fVal[ i * 2 + 1 ] = 490;
                                } else if( spots[ i ] == 2 ) {
                                    info.fVal[ i * 2 + 0 ] = 380;
                                    info.fVal[ i * 2 + 1 ] = 230;
                                } else if( spots[ i ] == 1 ) {
                                    info.fVal[ i * 2 + 0 ] = 400;
                                    info.fVal[ i * 2 + 1 ] = 480;
                                } else {
                                    info.fVal[ i * 2 + 0 ] = 230;
                                    info.fVal[ i * 2 + 1 ] = 280;
                                }
                            }

                            SoundManager.playSE( "mikado_out", true );
                            for( int i = 0; i < 2; i++ ) {
                                for( int j = 0; j < 8; j++ ) {
                                    MikadoZanzoEffect.create( info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], 45 * j, false );
                                }
                            }
                        }

                        // Per-clone angle state is stored at fVal[4 + 3i] and fVal[5 + 3i]: slots
                        // 4 and 5 for clone 0, slots 7 and 8 for clone 1. This keeps it clear of
                        // the position slots 0 to 3.
                        for( int i = 0; i < 2; i++ ) {
                            if( info.iVal[ 5 + i ] == 0 ) {
                                // 全方位弾
                                if( info.count == 35 ) {
                                    info.fVal[ 4 + i * 3 ] = Util.randFloat( 45 );
                                    // Two rings start 9 degrees apart. One turns +1 degree per
                                    // count and the other -1, giving two counter-rotating spirals
                                    // over counts 35 to 52.
                                    info.fVal[ 5 + i * 3 ] = info.fVal[ 4 + i * 3 ] + 9;
                                }
                                if( info.count >= 35 && info.count <= 52 ) {
                                    // 弾を撃つ
                                    SoundManager.playSE("bullet1_mini", true);
                                    for( int j = 0; j < 8; j++ ) {
                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                            BasicMover.create( info.fVal[ 4 + i * 3 ] + 45 * j, 2, 0 ), "vBullet_mizu" );
                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                            BasicMover.create( info.fVal[ 5 + i * 3 ] + 45 * j, 2, 0 ), "vBullet_mizu" );
                                    }
                                    // 弾道
                                    info.fVal[ 4 + i * 3 ] += 1;
                                    info.fVal[ 5 + i * 3 ] -= 1;
                                }
                            } else if( info.iVal[ 5 + i ] == 1 ) {
                                // 水風円弾
                                if( info.count == 35 || info.count == 47 || info.count == 59 ) {
                                    SoundManager.playSE("bullet2", true);
                                    for( int j = 0; j < 16; j++ ) {
                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i*2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                            BasicMover.create( 22.5f * j, 3, 0 ), "mBullet_mizu" );
                                    }
                                }
                                if( info.count == 41 || info.count == 53 ) {
                                    SoundManager.playSE("bullet2", true);
                                    for( int j = 0; j < 16; j++ ) {
                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i*2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                            BasicMover.create( 11.25f + 22.5f * j, 3, 0 ), "mBullet_kaze" );
                                    }
                                }
                            } else if( info.iVal[ 5 + i ] == 2 ) {
                                // 自機狙い大円弾(追尾)
                                if( info.count >= 35 && info.count <= 52 ) {
                                    SoundManager.playSE( "bullet2", true );
                                    float tmpf = Util.toDegrees( info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], GameObjectManager.player.pos.X, GameObjectManager.player.pos.Y ) - 12;
                                    for( int j = 0; j < 10; j++ ) {
                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ],
                                            BasicMover.create( tmpf + Util.randFloat( 20 ), 2, 0.001f + Util.randFloat( 0.1f ), 7 ), "maruBullet", 255, 255, 255 );
                                    }
                                }
                            } else if( info.iVal[ 5 + i ] == 3 ) {
                                // 拡散ビーム式弾幕
                                if( info.count == 35 ) {
                                    SoundManager.playSE( "bullet1", true );
                                    for( int j = 0; j < 32; j++ ) {
                                        MoverInfo moverInfo = Mover.create();
                                            moverInfo.handler.add( moverInfo, BasicMover.create( 11.25f * j, 2, 0.1f, 5, 2, 40 ) );
                                            moverInfo.handler.add( moverInfo, StopMover.create( 10 ) );
                                            moverInfo.handler.add( moverInfo, BasicMover.create( GameObjectManager.player, 7, 0, 0 ) );

                                        BasicBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], moverInfo, "nidle", 255, 255, 255 );
                                    }
                                }
                            } else if( info.iVal[ 5 + i ] == 4 ) {
                                // 高速レーザー
                                if( info.count == 35 ) {
                                    // Resetting the sweep offset at count 35 makes every laser
                                    // attack start from the same pair of angles.
                                    info.fVal[ 4 + i * 3 ] = 0;
                                }
                                // A laser pair fires at counts 36, 42, 48, 54, 60 and 66. The
                                // offset grows by 30 each time, so the pairs open from 285/255 out
                                // to 435/105, fanning symmetrically away from 270 degrees.
                                if( info.count >= 35 && info.count <= 66 && ( info.count % 6 ) == 0 ) {
                                    SoundManager.playSE("bullet1", true);
                                    LazerBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i*2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                        285 + info.fVal[ 4 + i * 3 ], 2, 0.05f, 6, "nidle", 0.1f );
                                    LazerBullet.create( GameObjectManager.createEnemyBInfo(), info.fVal[ i * 2 + 0 ], info.fVal[ i * 2 + 1 ], 
                                        255 - info.fVal[ 4 + i * 3 ], 2, 0.05f, 6, "nidle", 0.1f );
                                    info.fVal[ 4 + i * 3 ] += 30;
                                }
                            }
                        }

                        // The step ends at count 80 + iVal[9]. With iVal[9] at 20, the attack
                        // lasts until count 100.
                        if( info.count == 80 + info.iVal[ 9 ] ) {
                            info.iVal[ 4 ]++;
                            // After the third attack step, control returns to the charge step, not
                            // to the teleport at step 0. This repeats the charge-and-shorten
                            // cycle.
                            if( info.iVal[ 4 ] == 5 ) {
                                info.iVal[ 4 ] = 1;
                            }
                            info.count = 0;
                        }
                    }
                } else if( ShootingInfo.bossHpStock == 0 ) {
                    //
                    // 第三形態
                    //
                    if( info.iVal[ 4 ] == 0 ) {
                        // 消失
                        if( info.count == 10 ) {
                            SoundManager.playSE("mikado_out", true);
                            for( int i = 0; i < 8; i++ ) {
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, true );
                            }
                        }
                        if( info.count >= 10 && info.count <= 45 ) {
                            info.image.alpha( (byte)(255 - 7 * ( info.count - 10 )) );
                        }
                        if( info.count >= 45 && info.count <= 55 ) {
                            info.bounding.div = Bounding.NONE;
                            info.image.alpha( 0 );
                        }

                        // 座標移動
                        if( info.count == 55 ) {
                            info.pos.X = 240;
                            info.pos.Y = 150;
                            for( int i = 0; i < 8; i++ ) {
                                MikadoZanzoEffect.create( info.pos.X, info.pos.Y, 45 * i, false );
                            }
                        }

                        // 出現
                        if( info.count == 80 ) {
                            SoundManager.playSE("mikado_in", true);
                        }
                        if( info.count >= 55 && info.count <= 90 ) {
                            info.image.alpha( (byte)(7 * ( info.count - 55 )) );
                        }
                        if( info.count == 90 ) {
                            info.image.alpha( 255 );
                        }
                        
                        // 遷移
                        if( info.count == 91 ) {
                            info.bounding.div = Bounding.BOX;
                            info.iVal[ 4 ]++;
                            info.count = 0;
                            // The base ring angle starts at 0 for the bullet cycle that follows.
                            info.fVal[ 0 ] = 0;
                            info.fVal[ 1 ] = 0;
                        }
                    } else if( info.count == 1 ) {
                        ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticle" ).image, 150, 80, 0, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 0, 360, -100, 10, 1, 0.1f, 5, 1, 10, 5, 15 );
                        SoundManager.playSE( "power_tame", true );
                    } else if( info.count == 80 ) {
                        SoundManager.playSE("mikado_freese", true);
                        for( int i = 0; i < 6; i++ ) {
                            GameObjectInfo bossBInfo = GameObjectManager.createEnemyBInfo();
                            // Six large bullets fire 60 degrees apart at speed 4 with a negative
                            // second value. Each one is kept in info.children so the later splits
                            // can spawn from its position.
                            BasicBullet.create( bossBInfo, info.pos.X, info.pos.Y, BasicMover.create( info.fVal[0] + 60 * i, 4, -0.08f, 1 ), "maruBullet" );
                            info.children.Add( bossBInfo );
                        }
                        info.fVal[0] += 30;
                    } else if( info.count == 135 ) {
                        SoundManager.playSE("mikado_freese", true);
                        // The current children are copied before the list is cleared. The loop
                        // then reads only the old bullets while the new ones are added to the
                        // fresh list.
                        GameObjectInfo[] childrenArray = info.children.ToArray();
                        info.children.Clear();
                        foreach( GameObjectInfo parent in childrenArray ) {
                            for( int i = 0; i < 6; i++ ) {
                                GameObjectInfo bossBInfo = GameObjectManager.createEnemyBInfo();
                                BasicBullet.create( bossBInfo, parent.pos.X, parent.pos.Y, BasicMover.create( info.fVal[0] + 60 * i, 4, -0.08f, 1 ), "pBullet_mizu" );
                                info.children.Add( bossBInfo );
                            }
                            // Each parent's hp is set to 0 once its six bullets have been spawned
                            // from its position.
                            parent.hp = 0;
                        }
                        info.fVal[0] += 30;
                    } else if( info.count == 185 ) {
                        SoundManager.playSE("mikado_freese", true);
                        GameObjectInfo[] childrenArray = info.children.ToArray();
                        info.children.Clear();
                        foreach( GameObjectInfo parent in childrenArray ) {
                            for( int i = 0; i < 6; i++ ) {
                                GameObjectInfo bossBInfo = GameObjectManager.createEnemyBInfo();
                                BasicBullet.create( bossBInfo, parent.pos.X, parent.pos.Y, BasicMover.create( info.fVal[0] + 60 * i, 4, -0.08f, 1 ), "mBullet_mizu" );
                                // The generations grow from 6 to 36 children here, then to 216 at
                                // count 185.
                                info.children.Add( bossBInfo );
                            }
                            parent.hp = 0;
                        }
                        info.fVal[0] += 30;
                    } else if( info.count == 235 ) {
                        SoundManager.playSE("mikado_freese", true);
                        GameObjectInfo[] childrenArray = info.children.ToArray();
                        info.children.Clear();
                        foreach( GameObjectInfo parent in childrenArray ) {
                            for( int i = 0; i < 6; i++ ) {
                                GameObjectInfo bossBInfo = GameObjectManager.createEnemyBInfo();
                                // The final split spawns slow bullets (0.1 and 0.02) that are not
                                // added to children. The list stays empty until the next count-80
                                // burst, which gives 1296 bullets from the 216 parents.
                                BasicBullet.create( bossBInfo, parent.pos.X, parent.pos.Y, BasicMover.create( info.fVal[0] + 60 * i, 0.1f, 0.02f, 3 ), "vBullet_mizu" );
                            }
                            parent.hp = 0;
                        }
                        // Across one timeline the base angle moves 30 + 30 + 30 + 10 = 100
                        // degrees. Each new cycle is therefore rotated from the one before.
                        info.fVal[0] += 10;
                    } else if( info.count == 350 ) {
                        // Zeroing count restarts the timeline so the charge, the six-bullet burst
                        // and the splits repeat.
                        info.count = 0;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ボス被撃破時の処理
        /// </summary>
        private static bool mikadoFinal(GameObjectInfo info) {
            if( ShootingInfo.bossHpStock == 2 ) {
                SoundManager.playSE("zako_death", true);
                // The pass count is taken from enemyBList's size before the loop, and each pass
                // reads entry 0. The loop therefore depends on death removing that entry from the
                // front of the list.
                for( int i = 0, max = GameObjectManager.enemyBList.Count; i < max; i++ ) {
                    ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticle" ).image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[ 0 ].pos.X, GameManager.y + GameObjectManager.enemyBList[ 0 ].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1 );
                    GameObjectManager.death( GameObjectManager.enemyBList[ 0 ] );
                }
                // The kill score and buster bonus are only granted when the form ended with time
                // left. A timeout reaches here with bossTime at or below zero.
                if( ShootingInfo.bossTime > 0 ) {
                    deathScore( info );
                    ShootingInfo.enemyBusterCount += 10;
                }
                // The next form's hp, score, time and per-state slots are set here. iVal[4] and
                // count are zeroed so mikado restarts at step 0, and danmakuActionFirst is set
                // again.
                info.children.Clear();
                info.hp = 4000;
                info.score = 5000;
                info.elementPow = 20;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                ShootingInfo.bossTime = 3600;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[ 4 ] = 0;
                info.iVal[ 5 ] = 0;
                info.iVal[ 6 ] = 0;
                info.iVal[ 7 ] = 0;
                info.iVal[ 8 ] = 0;
                info.iVal[ 9 ] = 0;
                info.count = 0;
                // Opacity and the BOX hit area are restored because the form can end mid-teleport,
                // while the boss is faded or set to Bounding.NONE.
                info.image.alpha( 255 );
                info.bounding.div = Bounding.BOX;
                ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticleBlood" ).image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1 );
                SoundManager.playSE("zako_death", true);
                return false;
            } else if( ShootingInfo.bossHpStock == 1 ) {
                SoundManager.playSE("zako_death", true);
                for( int i = 0, max = GameObjectManager.enemyBList.Count; i < max; i++ ) {
                    ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticle" ).image, 255, 255, 80, GameManager.x + GameObjectManager.enemyBList[ 0 ].pos.X, GameManager.y + GameObjectManager.enemyBList[ 0 ].pos.Y, 0, 360, 50, 2, 5, 1, 10, 5, 10, 1, 1 );
                    GameObjectManager.death( GameObjectManager.enemyBList[ 0 ] );
                }
                if( ShootingInfo.bossTime > 0 ) {
                    deathScore( info );
                    ShootingInfo.enemyBusterCount += 10;
                }
                info.hp = 3000;
                info.score = 7000;
                info.elementPow = 10;
                info.danmakuActionFirst = true;
                ShootingInfo.bossHpStock--;
                // The last form gets 1800 on bossTime, and fVal[0] is zeroed.
                ShootingInfo.bossTime = 1800;
                ShootingInfo.bossMaxHp = info.hp;
                info.iVal[ 4 ] = 0;
                info.iVal[ 5 ] = 0;
                info.iVal[ 6 ] = 0;
                info.iVal[ 7 ] = 0;
                info.iVal[ 8 ] = 0;
                info.iVal[ 9 ] = 0;
                info.fVal[0] = 0;
                info.count = 0;
                ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticleBlood" ).image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 100, 20, 1, 0.1f, 10, 3, 30, 1, 1 );
                SoundManager.playSE("zako_death", true);
                return false;
            } else {
                // Last form's death animation, where iVal[9] counts calls. A blood burst and sound
                // play every 10 calls, together with deathScore when time remained, at iVal[9] =
                // 0, 10, …, 180.
                if( info.iVal[ 9 ] % 10 == 0 ) {
                    if( ShootingInfo.bossTime > 0 ) {
                        deathScore( info );
                    }
                    ParticleEffect.setParticle( GameImageSourceMap.master.get( "masterParticleBlood" ).image, 255, 200, 200, GameManager.x + info.pos.X, GameManager.y + info.pos.Y, 270, 360, 300, 20, 1, 0.1f, 10, 3, 30, 1, 1 );
                    SoundManager.playSE("zako_death", true);
                }
                // The post-increment compares the old value. When the old value is 180, 180 / 10
                // == 18, so the 181st call sets clearCount and returns true, right after the 19th
                // burst.
                if( info.iVal[ 9 ]++ / 10 == 18 ) {
                    ShootingInfo.clearCount = 400;
                    ShootingInfo.enemyBusterCount += 10;
                    return true;
                }
                return false;
            }
        }
    }
}
