/*
 * Draws two lines of interface text centred under the parent agent's position: the current wave
 * number and a whole-number countdown to the next wave. Nothing is drawn while the interface is
 * hidden.
 */
using System;
using System.Globalization;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using LORDELOR.agent;
using LORDELOR.common;

using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui
{
    public class VisualWaveInfo : Visual
    {
        public VisualWaveInfo() : base(new BasicProperties(
                    DrawManagerImpl.FontName.WaveNumber,
                    DrawManagerImpl.Layer.Interface_0)
        )
        {
        }

        public override void doDraw(GameTime gameTime)
        {
            // Don’t Draw if not visible
            if (!Manager.GuiManager.InterfaceVisible)
                return;

            string waveString = "Wave " + Manager.MapManager.WaveNumber;
            // The measured width is halved and subtracted so that the text is centred on the
            // parent position instead of starting at it.
            float width =
                Manager.DrawManager.Fonts[DrawManagerImpl.FontName.WaveNumber].MeasureString(waveString).X;
            Manager.DrawManager.drawTextExt(
                Manager.DrawManager.Fonts[DrawManagerImpl.FontName.WaveNumber],
                waveString,
                Parent.BodilyPart.Position + new Vector2(-width / 2.0f, 10),
                Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, Layer
            );

            // Divides NextWaveIn by 1000 and floors it, so 4999 shows 4 and anything below 1000
            // shows 0. The invariant culture keeps the digits independent of the machine's locale.
            string waveNextString = "Next in " +
                ((int)Math.Floor(Manager.MapManager.NextWaveIn / 1000f)).ToString(CultureInfo.InvariantCulture);
            float widthNext =
                Manager.DrawManager.Fonts[DrawManagerImpl.FontName.NextWaveIn].MeasureString(waveNextString).X;
            Manager.DrawManager.drawTextExt(
                Manager.DrawManager.Fonts[DrawManagerImpl.FontName.NextWaveIn],
                waveNextString,
                Parent.BodilyPart.Position + new Vector2(-widthNext / 2.0f, 50),
                Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, Layer
            );
        }
    }
}
