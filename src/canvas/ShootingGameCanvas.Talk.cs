using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using drarira.game_object.image;
using drarira.graphics;
using drarira.manager;
using drarira.shooting_info;

namespace drarira.canvas
{
    public partial class ShootingGameCanvas
    {
        /// <summary>
        /// Registers the talk portraits named by Content/script/talkN.txt and the stage title
        /// logos named by the logo lines of Content/script/stageN.csv.
        /// </summary>
        private void initTalkImages(ContentManager content)
        {
            GameImageSourceMap.sub.add("talkHikaru", new GameImageSource(content.Load<Texture2D>("talk_hikaru"), 0, 0, 200, 300));
            GameImageSourceMap.sub.add("talkHomura", new GameImageSource(content.Load<Texture2D>("talk_homura"), 0, 0, 200, 300));
            GameImageSourceMap.sub.add("talkMai", new GameImageSource(content.Load<Texture2D>("talk_mai"), 0, 0, 200, 300));
            GameImageSourceMap.sub.add("talkMikado", new GameImageSource(content.Load<Texture2D>("talk_mikado"), 0, 0, 200, 300));
            GameImageSourceMap.sub.add("talkKaede", new GameImageSource(content.Load<Texture2D>("talk_kaede"), 0, 0, 200, 300));
            GameImageSourceMap.sub.add("talkHermes", new GameImageSource(content.Load<Texture2D>("talk_hermes"), 0, 0, 200, 300));
            // One sheet holds the five stage titles, one 60-pixel row each.
            for (int i = 1; i <= 5; i++)
            {
                GameImageSourceMap.sub.add("stageLogo" + i, new GameImageSource(content.Load<Texture2D>("stage_logo"), 0, 60 * (i - 1), 320, 60));
            }
        }

        /// <summary>
        /// Draws the boss talk over the play field: portraits, window, names, message, then the
        /// flash. Everything fades in over bossTalkStartCount (40 to 0) and out over
        /// bossTalkEndCount (50 to 0).
        /// </summary>
        private void paintTalk()
        {
            float fade = ShootingInfo.bossTalkEndCount >= 0
                ? ShootingInfo.bossTalkEndCount / 50f
                : (40 - ShootingInfo.bossTalkStartCount) / 40f;
            float left = GameManager.x;
            float top = GameManager.y;
            float w = GameManager.width;
            float h = GameManager.height;
            // The window spans the bottom 120 pixels of the field, 10 pixels in from its edges.
            float winTop = top + h - 130;
            Texture2D white = GameImageSourceMap.master.get("masterWhite").image;

            Sprite3D.begin(true);
            // The player (1) stands left and slides in from the left, the boss (2) from the right.
            paintTalkChar(ShootingInfo.bossTalkChar1, ShootingInfo.bossTalkBeforeChar1, ShootingInfo.bossTalkChar1EffectFlag,
                left + 110, -1, ShootingInfo.bossTalkNowChar == 1, fade);
            paintTalkChar(ShootingInfo.bossTalkChar2, ShootingInfo.bossTalkBeforeChar2, ShootingInfo.bossTalkChar2EffectFlag,
                left + w - 110, 1, ShootingInfo.bossTalkNowChar == 2, fade);
            Sprite3D.drawImage(white, left + w / 2, winTop + 60, 0, 0, w - 20, 120,
                0, 0, 0, (byte)(160 * fade), 0, 0, 0, 1, 1);
            Sprite3D.end();

            SpriteFont font = GameManager.mcNormalFont;
            string name = ShootingInfo.bossTalkEnemySubName + "  " + ShootingInfo.bossTalkEnemyName;
            GameManager.spriteBatch.Begin();
            GameManager.spriteBatch.DrawString(font, name,
                new Vector2(left + w - 20 - font.MeasureString(name).X, winTop + 8),
                ShootingInfo.bossTalkEnemyNameColor * fade);
            GameManager.spriteBatch.DrawString(font, ShootingInfo.bossTalkMsg, new Vector2(left + 20, winTop + 44),
                Color.White * fade);
            GameManager.spriteBatch.End();

            // The flash rises over its fade-in time and falls over its fade-out time; bossTalk
            // sets the count back to -1 when both are over.
            int c = ShootingInfo.bossTalkFlushCount;
            if (c >= 0)
            {
                int fadeIn = ShootingInfo.bossTalkFlushFadeInTime;
                float a = c < fadeIn ? (float)c / fadeIn : 1 - (float)(c - fadeIn) / ShootingInfo.bossTalkFlushFadeOutTime;
                byte g = (byte)(ShootingInfo.bossTalkFlushImage == "red" ? 0 : 255);
                Sprite3D.begin(true);
                Sprite3D.drawImage(white, left + w / 2, top + h / 2, 0, 0, w, h,
                    255, g, g, (byte)(255 * a), 0, 0, 0, 1, 1);
                Sprite3D.end();
            }
        }

        /// <summary>
        /// Draws one portrait. When its effect flag is set and it changed on this step, it
        /// slides 60 pixels in (or out, when it was removed) over 20 frames of
        /// bossTalkAnimeCount. The one not speaking is dimmed.
        /// </summary>
        private static void paintTalkChar(string id, string beforeId, bool effectFlag, float x, int side,
            bool speaking, float fade)
        {
            float t = 1;
            if (effectFlag && id != beforeId)
            {
                t = Math.Max(0, Math.Min(ShootingInfo.bossTalkAnimeCount, 20)) / 20f;
                if (id == null)
                {
                    id = beforeId;
                    t = 1 - t;
                }
            }
            if (id == null)
            {
                return;
            }
            GameImageSource src = GameImageSourceMap.sub.get(id);
            Rectangle r = src.srcRect.Value;
            byte col = (byte)(speaking ? 255 : 110);
            Sprite3D.drawImage(src.image, x + side * (1 - t) * 60, GameManager.y + GameManager.height - 10 - r.Height / 2,
                r.X, r.Y, r.Width, r.Height, col, col, col, (byte)(255 * t * fade), 0, 0, 0, 1, 1);
        }
    }
}
