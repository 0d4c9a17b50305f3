/*
 * Text box that follows a screen position: show places it at that position plus CursorOffset and
 * pushes it back inside Manager2D.ScreenManager.RealScreenSize before making it visible. Only the
 * id constructor hands appearing and closing callbacks to the base.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui.textbox;
using LORDELOR.agent;

namespace LORDELOR.managers.gui
{
    public class Tooltip : TextBox
    {
        public Vector2 CursorOffset;
        public Vector2 OverflowOffset;

        public Tooltip(int id, List<TextSection> sections, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer, DelegateAppeared appearingCall, DelegateClosed closingCall, Vector2 cursorOffset)
            : base(id, sections, visual, position, padding, textLayer, appearingCall, closingCall)
        {
            init(cursorOffset);
        }

        public Tooltip(string name, List<TextSection> sections, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer, Vector2 cursorOffset)
            : base(name, sections, visual, position, padding, textLayer)
        {
            init(cursorOffset);
        }

        public Tooltip(string name, TextSection text, VisualFill3x3 visual, Vector2 position, Point padding, int textLayer, Vector2 cursorOffset)
            : base(name, text, visual, position, padding, textLayer)
        {
            init(cursorOffset);            
        }

        private void init(Vector2 cursorOffset)
        {
            CursorOffset = cursorOffset;
            OverflowOffset = Vector2.Zero;
        }

        public void show(Vector2 position)
        {
            Position = position + CursorOffset;

            // Example: screen width 800, Width 200, requested X 700 gives a right edge of 900, so
            // X becomes 800 - 200 + OverflowOffset.X = 600 with a zero offset. Negative positions
            // clamp to 0 and ignore OverflowOffset.
            if (Position.X < 0)
                Position = new Vector2(0, Position.Y);
            else if (Position.X + Width > Manager2D.ScreenManager.RealScreenSize.X)
                Position = new Vector2(Manager2D.ScreenManager.RealScreenSize.X - Width + OverflowOffset.X, Position.Y);

            if (Position.Y < 0)
                Position = new Vector2(Position.X, 0);
            else if (Position.Y + Height > Manager2D.ScreenManager.RealScreenSize.Y)
                Position = new Vector2(Position.X, Manager2D.ScreenManager.RealScreenSize.Y - Height + OverflowOffset.Y);

            // Going through the _Visible property rather than the field rewinds the typewriter
            // progress to zero, so each show reveals the text anew.
            _Visible = true;
        }

        public override void hide()
        {
            // Only clears the visibility flag; revealed progress stays as it is until the next
            // show.
            _Visible = false;
        }
    }
}
