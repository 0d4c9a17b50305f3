/*
 * Single-line text entry that takes typed letters and digits into a string, shows it with a fixed
 * prefix and suffix through an inner TextBox, and draws a blinking cursor while focused. A click
 * gives it focus through the GUI manager. While it has focus, handleInputs edits text and moves
 * Cursor, and sets updateText so that the next update rebuilds the displayed string. Position
 * changes are forwarded to the inner TextBox by hand because it is not a hooked element.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using LORDELOR.managers.gui.toolbox;
using LORDELOR.managers.gui.textbox;
using LORDELOR.agent;

namespace LORDELOR.managers.gui
{
    public class EditBox : InterfaceElement
    {
        private bool focus;
        private bool tabLocked;

        /// <summary>
        /// Setting Focus either way makes the cursor visible again for 900 ms and sets tabLocked,
        /// so a Tab still held from moving focus here is ignored until it is released.
        /// </summary>
        public bool Focus
        {
            get { return focus; }
            set
            {
                focus = value;
                blink = 900;
                cursorVisible = true;
                tabLocked = true;
            }
        }

        public int Cursor;

        private Keys[] keys;
        private Keys[] operationalKeys;
        private bool enableShift;
        private bool enableDelete;
        private int max;

        private string text;
        public string Text
        {
            get { return text; }
            // Assigning text marks the display for rebuilding on the next update and puts the
            // cursor at the end; a null value throws at text.Length.
            set { text = value; updateText = true; moveCursorTo(text.Length); }
        }
        private TextBox box;
        private bool updateText;
        private string prefix;
        private string suffix;
        private int layer;
        private SpriteFont font;        
        private Texture2D pixelTexture;
        private float minHeight;

        private bool centered;

        private int blink;
        private bool cursorVisible;
        
        public InterfaceClickEvent ClickEvent;

        //###########################################################################
        public EditBox(RegionBox region, Visual visual, Color foregroundColor, SpriteFont font, int layer, bool enable_az, bool enable_AZ, bool enable_09, bool enableDelete,
            int max, string prefix, string suffix, bool centered, Texture2D pixelTexture) :
                base("editbox", null, new BodilyInterface(region.toRectangle()), visual)
        {
            List<Keys> allKeys = new List<Keys>();
            List<Keys> operationalKeys;

            // Letter keys are registered if either case is allowed; enable_AZ only decides whether
            // Shift can produce capitals.
            if (enable_az || enable_AZ)
            {
                allKeys.AddRange(new List<Keys> { Keys.A, Keys.B, Keys.C, Keys.D, Keys.E, Keys.F, Keys.G, Keys.H, Keys.I, Keys.J, Keys.K, Keys.L, Keys.M, Keys.N, Keys.O,
                Keys.P, Keys.Q, Keys.R, Keys.S, Keys.T, Keys.U, Keys.V, Keys.W, Keys.X, Keys.Y, Keys.Z
                });
            }
            if (enable_AZ) { enableShift = true; }
            if (enable_09)
            {
                allKeys.AddRange(new List<Keys> { Keys.D0, Keys.D1, Keys.D2, Keys.D3, Keys.D4, Keys.D5, Keys.D6, Keys.D7, Keys.D8, Keys.D9 });
            }
            operationalKeys = new List<Keys> { Keys.LeftShift, Keys.RightShift, Keys.Left, Keys.Right, Keys.Home, Keys.End, Keys.Tab };
            this.enableDelete = enableDelete;
            if (enableDelete) { operationalKeys.Add(Keys.Back); operationalKeys.Add(Keys.Delete); }
            this.keys = allKeys.ToArray();
            KeyboardHandler.registerKeys(keys);
            this.operationalKeys = operationalKeys.ToArray();
            KeyboardHandler.registerKeys(this.operationalKeys);

            this.centered = centered;
            this.layer = layer;
            this.font = font;

            this.pixelTexture = pixelTexture;

            // The height of "A" in this font becomes the height of the cursor bar drawn in doDraw.
            minHeight = font.MeasureString("A").Y;

            Cursor = 0;
            text = "";
            this.prefix = prefix;
            this.suffix = suffix;
            this.max = max;

            box = new TextBox("edittext", new TextSection(text, foregroundColor, font, region.Width, 0, 0, 5, true, true, centered), null, region.Position, Point.Zero, layer);
            box.show();
            updateText = false;

            cursorVisible = true;
            tabLocked = false;

            ClickEvent = new InterfaceClickEvent(visual, "click_editbox", region, null, true, -1, -1, click);

            initializeEvents(new InterfaceEvent[] { ClickEvent });
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
            if (updateText)
            {
                box.updateText(prefix + text + suffix);
                box.setFullyProgressed();
                updateText = false;
            }
            box.update(gameTime);
            if (focus)
            {
                if (blink <= 0)
                {
                    // The cursor stays visible for 900 ms and hidden for 500 ms. At a steady 16 ms
                    // per frame, a visible phase counts down over about 57 frames. The toggle
                    // happens on the frame after blink reaches zero or less, since that frame
                    // subtracts nothing.
                    cursorVisible = !cursorVisible;
                    if (cursorVisible) { blink = 900; }
                    else { blink = 500; }
                }
                else
                {
                    blink -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                }
            }
        }
        public override void doDraw(GameTime gameTime)
        {
            base.doDraw(gameTime);
            box.doDraw(gameTime);
            if (focus)
            {
                // The cursor's x offset is the measured width of the text before Cursor plus one
                // pixel, and the pixel texture is scaled to 2 by minHeight to form a bar.
                string cursorPart = text.Substring(0, Cursor);
                Vector2 size = font.MeasureString(cursorPart);
                if (cursorVisible)
                {
                    Manager2D.DrawManager.drawSpriteExt(pixelTexture, getCenteredOffset(BodilyPart.Position + new Vector2(size.X + 1, 0)), null,
                        new Color(1.0f,1.0f,1.0f,0.8f), 0, Vector2.Zero, new Vector2(2, minHeight), SpriteEffects.None, layer);
                }
            }
        }

        //###########################################################################

        public override void handleInputs(GameTime gameTime)
        {
            base.handleInputs(gameTime);
            if (focus)
            {
                // The Tab lock is cleared once Tab is no longer active, so one held Tab press
                // moves focus at most once.
                if (!KeyboardHandler.isActive(Keys.Tab)) { tabLocked = false; }
                bool shifting = false;
                // Operational keys are checked before character keys, so the shifting flag is
                // known before any letters are written in the same call.
                foreach (Keys k in operationalKeys)
                {
                    if (KeyboardHandler.isActive(k))
                    {
                        if (!tabLocked && k == Keys.Tab) { Focus = false; Manager2D.GuiManager.focusNext(this); }
                        else
                        {
                            if (k == Keys.Back || k == Keys.Delete)
                            {
                                if (enableDelete)
                                {
                                    // Backspace removes the character left of the cursor and steps
                                    // back, while Delete removes the character at the cursor and
                                    // leaves the cursor in place. With "abc" and Cursor 1,
                                    // Backspace gives "bc" with the cursor at 0, and Delete gives
                                    // "ac" with the cursor at 1.
                                    if (KeyboardHandler.isActiveSmart(Keys.Back)) { if (text.Length>0 && Cursor>0) { text = text.Remove(Cursor-1, 1); moveCursor(-1); } }
                                    else if (KeyboardHandler.isActiveSmart(Keys.Delete)) { if (text.Length > 0 && Cursor < text.Length) { text = text.Remove(Cursor, 1); } }
                                    updateText = true;
                                    // continue skips the Left/Right check below for the delete
                                    // keys.
                                    continue;
                                }
                            }
                            else if (k == Keys.LeftShift || k == Keys.RightShift)
                            {
                                if (enableShift) { shifting = true; continue; }
                            }
                            // Home and End are checked whenever any operational key is active
                            // other than an enabled delete key or Shift, not only when k is Home
                            // or End.
                            if (KeyboardHandler.isActiveSmart(Keys.Home)) { moveCursorTo(0); }
                            else if (KeyboardHandler.isActiveSmart(Keys.End)) { moveCursorTo(text.Length); }
                        }
                    }
                    if (KeyboardHandler.isActiveSmart(k))
                    {
                        if (k == Keys.Left) { moveCursor(-1); }
                        else if(k == Keys.Right) { moveCursor(1); }
                    }
                }
                foreach (Keys k in keys)
                {
                    // A character is inserted only while text is shorter than max, so with max 10
                    // input stops at 10 characters. Several keys in one call insert in the order
                    // of the keys array.
                    if (KeyboardHandler.isActiveSmart(k) && text.Length<max)
                    {
                        if (shifting) { writeText(KeyboardHandler.formatKey(k).ToUpper()); }
                        else { writeText(KeyboardHandler.formatKey(k).ToLower()); }
                        updateText = true;
                    }
                }
            }
        }

        private void writeText(string t)
        {
            // The string is inserted at Cursor and the cursor advances by one, which matches the
            // single characters that handleInputs passes in.
            text = text.Substring(0, Cursor) + t + text.Substring(Cursor, text.Length - Cursor);
            if (t != "") { moveCursor(1); }
        }

        private void moveCursor(int offset)
        {
            Cursor += offset;
            validateCursorPosition();
        }
        private void moveCursorTo(int pos)
        {
            Cursor = pos;
            validateCursorPosition();
        }
        private void validateCursorPosition()
        {
            // Clamps Cursor into the range 0 to text.Length. With "abc", 5 becomes 3 and -1
            // becomes 0; with empty text any value becomes 0.
            if (Cursor < 0) { Cursor = 0; }
            else if (text.Length > 0 && Cursor >= text.Length + 1) { Cursor = text.Length; }
            else if (text.Length == 0 && Cursor > 0) { Cursor = 0; }
        }
        private Vector2 getCenteredOffset(Vector2 originalPos)
        {
            if (centered)
            {
                // Shifts the point by half the box width minus half the text width, so a 200-wide
                // box with 80-wide text moves it 60 pixels right.
                return new Vector2(originalPos.X + BodilyPart.Size.X / 2f - font.MeasureString(text).X / 2, originalPos.Y);
            }
            return originalPos;
        }

        public override void updatePositionInformation(Vector2 position)
        {
            base.updatePositionInformation(position);
            box.BodilyPart.Position = position;
        }
        public override void move(Vector2 offset)
        {
            base.move(offset);
            box.BodilyPart.Position += offset;
        }

        public void click(string sender)
        {
            // This method is the ClickEvent callback; setting Focus here also restarts the blink
            // and sets the Tab lock.
            Manager2D.GuiManager.unfocusAllBut(this);
            Focus = true;
        }
    }
}
