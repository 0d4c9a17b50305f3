/*
 * Keeps a list of centred, framed text messages that fade out over a given number of milliseconds.
 * showMessage builds a Message and makes it visible unless its id is locked. update advances every
 * message's timer and alpha, then drops the expired ones, and draw renders whatever remains. Locks
 * are kept per id and outlast reset, which clears only the shown messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using LORDELOR;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers;
using LORDELOR.managers.gui;

namespace TheLootCastle.lib.managers.gui
{
    public class MessageManager
    {

        /// <summary>
        /// Messages are drawn in the order they were added, so a newer message is drawn after an
        /// older one.
        /// </summary>
        private List<Message> messages;

        private class Message {

            private int id;

            private TextBox textBox;

            private TextSection section;

            private Color color;

            private int remainingTime, duration;

            /// <summary>
            /// Fraction of the lifetime left: 750 ms remaining of a 3000 ms duration gives 0.25. It
            /// reaches zero or below on the update that expires the message.
            /// </summary>
            private float opacity { get { return (float)remainingTime / (float)duration; } }

            private int RemainingTime { get { return remainingTime; } }

            public bool Expired { get { return remainingTime <= 0; } }

            public Message(int id, string text, int duration, Color color, float offsetY) {
                this.id = id;

                int width = 500;
                
                this.color = color;

                // Centres a box that is 500 wide plus 60 of padding. On a 1920 by 1080 screen, x =
                // 960 - 280 = 680 and y = 540 - 50 + offsetY.
                Vector2 position = new Vector2(Manager.ScreenManager.RealScreenSize.X / 2f - (width+60) / 2f, Manager.ScreenManager.RealScreenSize.Y / 2f - 50 + offsetY);

                this.remainingTime = duration;
                this.duration = duration;

                this.section = new TextSection(text, color, Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Message), width);
                this.textBox = new TextBox("textbox", section, new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.InterfaceMessage, DrawManagerImpl.Layer.Interface_Overlay_0), new Visual.EffectProperties(color), new VisualFill3x3.FillProperties(new Point(11,11), 1)), position, new Point(30, 30), (int)DrawManagerImpl.Layer.Interface_Overlay_0);
            }

            public void update(GameTime gameTime) {
                remainingTime -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;

                // Only the alpha changes each frame, so the RGB read back here stays the colour
                // given at construction.
                Vector3 lc = section.ForegroundColor.ToVector3();
                section.ForegroundColor = new Color(lc.X, lc.Y, lc.Z, opacity);
                textBox.Transparency = opacity;
                textBox.update(gameTime);
            }

            public void draw(GameTime gameTime) {
                textBox.doDraw(gameTime);
            }

            public void show() {
                textBox._Visible = true;
            }
        }

        /// <summary>
        /// Holds the ids whose later messages are refused. lockFutureMessages keeps duplicates out,
        /// so one Remove in unlockFutureMessages ends a lock.
        /// </summary>
        private List<int> lockedMessages;

        public MessageManager() {
            this.messages = new List<Message>();

            lockedMessages = new List<int>();
        }

        public void reset() {
            messages.Clear();
        }

        public void showMessage(int id, string text, int duration, Color color, float offsetY) {
            if (!lockedMessages.Contains(id)) {
                messages.Add(new Message(id, text, duration, color, offsetY));
                messages.Last().show();
            }
        }

        public void lockFutureMessages(int id) {
            if (!lockedMessages.Contains(id)) {
                lockedMessages.Add(id);
            }
        }

        public void unlockFutureMessages(int id)
        {
            lockedMessages.Remove(id);
        }

        public void update(GameTime gameTime) {
            foreach (Message message in messages) {
                message.update(gameTime);
            }
            // Removal runs after the loop because changing the list inside the foreach would
            // throw. A message that expires this frame is updated once more but is never drawn
            // again.
            messages.RemoveAll(m => m.Expired);
        }

        public void draw(GameTime gameTime) {
            foreach (Message message in messages) {
                message.draw(gameTime);
            }
        }

    }
}
