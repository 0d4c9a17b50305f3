/*
 * Draws a column of five room buttons from vertically stacked sprites and bounces the one last
 * passed to clickEffect. clickEffect records the room and restarts the scaling, and update
 * advances that scaling only while a click is pending, clearing the flag once it ends.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.common;
using TheLootCastle.lib.managers;
using LORDELOR.agent;

namespace TheLootCastle.lib.agent.gui
{
    public class VisualRoomButtons : Visual
    {
        private Rectangle source;
        private bool clicked;
        private int clickedRoom;
        private InterpolationStack scaling;

        public VisualRoomButtons() : base(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_0))
        {
                source = new Rectangle(26, 377, 95, 64);
                this.clicked = false;
                this.clickedRoom = 0;
                // After each click the scale steps through 1.15 and 0.95 back to 1.0.
                this.scaling = new InterpolationStack(1.0f, 0.05f, 16, new float[] { 1.15f, 0.95f, 1.0f });
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (clicked)
            {
                scaling.update(gameTime);
                if (scaling.IsEnded)
                {
                    clicked = false;
                }
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            if (Manager.GuiManager.InterfaceVisible)
            {
                for (int i = 0; i < 5; i++)
                {
                    // Buttons sit 60 px apart on screen while their sprites lie 64 px apart in the
                    // texture; only the clicked room uses the animated scale, applied around the
                    // parent's centre.
                    Manager.DrawManager.drawSpriteExt(Texture, Parent.BodilyPart.Position + new Vector2(0, 60 * i) + Parent.BodilyPart.HalfSize, new Rectangle?(Util.translateRectangle(source, new Point(0, i * 64))), Color.White, 0, Parent.BodilyPart.HalfSize, (i == clickedRoom ? new Vector2(scaling.Current, scaling.Current) : Vector2.One), SpriteEffects.None, Layer);
                }
            }
        }

        public void clickEffect(int roomId)
        {
            clicked = true;
            clickedRoom = roomId;
            // Restarts the scaling so each click plays the whole bounce.
            scaling.reset();
        }
    }
}
