/*
 * Shows centred, fading text messages. showMessage creates a framed text box unless its id is
 * locked, and update and draw forward to every stored message. Each message fades linearly to zero
 * over its duration by scaling both the text alpha and the box transparency with its remaining
 * time. Ids locked through lockFutureMessages suppress later messages with that id until they are
 * unlocked.
 */
using LORDELOR.agent;
using LORDELOR.agent.Visual;
using LORDELOR.managers.gui.textbox;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using System;
using System.Collections.Generic;
using System.Linq;
namespace TheLootCastle.lib.managers.gui
{
    public class MessageManager
    {
        private List<Message> messages;
        /// <summary>
        /// Ids whose future messages are suppressed. lockFutureMessages keeps duplicates out, so a
        /// single Remove fully clears a lock.
        /// </summary>
        private List<int> lockedMessages;

        public MessageManager()
        {
            messages = new List<Message>();
            lockedMessages = new List<int>();
        }

        public void reset()
        {
            // Only displayed messages are cleared; locks on ids survive a reset.
            messages.Clear();
        }

        public void showMessage(int id, string text, int duration, Color color, float offsetY)
        {
            // A message with a locked id is dropped without notice, and messages with that id that
            // are already shown are not affected.
            if (!lockedMessages.Contains(id))
            {
                messages.Add(new Message(id, text, duration, color, offsetY));
                messages.Last().show();
            }
        }

        public void lockFutureMessages(int id)
        {
            if (!lockedMessages.Contains(id))
            {
                lockedMessages.Add(id);
            }
        }

        public void unlockFutureMessages(int id)
        {
            // Unlocking an id that was never locked does nothing.
            lockedMessages.Remove(id);
        }

        public void update(GameTime gameTime)
        {
            foreach (Message message in this.messages)
            {
                message.update(gameTime);
            }            
            this.messages.RemoveAll(message => message.IsExpired);
        }

        public void draw(GameTime gameTime)
        {
            foreach (Message message in this.messages)
            {
                message.draw(gameTime);
            }
        }

        private class Message
        {
            private int id;
            private TextBox textBox;
            private TextSection section;
            private Color color;

            private int remainingTime;
            private int duration;

            /// <summary>
            /// Linear fade from 1 to 0. For example, 1500 ms remaining of a 3000 ms duration gives
            /// 0.5.
            /// </summary>
            private float opacity
            {
                get
                {
                    return (float)this.remainingTime / (float)this.duration;
                }
            }

            private int RemainingTime
            {
                get
                {
                    return this.remainingTime;
                }
            }

            public bool IsExpired
            {
                get
                {
                    return this.remainingTime <= 0;
                }
            }

            /// <summary>
            /// duration is in milliseconds, because update subtracts elapsed milliseconds from it.
            /// </summary>
            public Message(int id, string text, int duration, Color color, float offsetY)
            {
                this.id = id;
                int width = 500;

                this.color = color;
                // Centres a box 500 wide plus 60 of padding. On a screen 1280 wide, x = 640 - 280
                // = 360. y sits 50 above the vertical centre, shifted by offsetY.
                Vector2 position = new Vector2(Manager.ScreenManager.RealScreenSize.X / 2 - (width +60) / 2, Manager.ScreenManager.RealScreenSize.Y / 2 - 50 + offsetY);

                this.remainingTime = duration;
                this.duration = duration;
                this.section = new TextSection(text, color, Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Message], width);
                this.textBox = new TextBox("textbox", section,
                    new VisualFill3x3(
                        new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceMessage, DrawManagerImpl.Layer.Interface_Overlay_0),
                        new Visual.EffectProperties(color),
                        new VisualFill3x3.FillProperties(new Point(11, 11), 1f)),
                    position,
                    new Point(30, 30),
                    (int)DrawManagerImpl.Layer.Interface);
            }

            public void update(GameTime gameTime)
            {
                // Elapsed time is truncated to whole milliseconds, so a 16.67 ms frame subtracts
                // 16.
                this.remainingTime -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                // Keeps the section's current RGB and replaces only the alpha with the opacity.
                Vector3 colorVector = this.section.ForegroundColor.ToVector3();
                this.section.ForegroundColor = new Color(colorVector.X, colorVector.Y, colorVector.Z, this.opacity);
                this.textBox.Transparency = this.opacity;
                textBox.update(gameTime);
            }

            public void draw(GameTime gameTime)
            {
                textBox.doDraw(gameTime);
            }

            public void show()
            {
                this.textBox._Visible = true;
            }
        }

    }
}
