using System.Collections.Generic;
using Microsoft.Xna.Framework;
using LORDELOR;
using LORDELOR.managers;
using LORDELOR.common;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers.input;

namespace LORDELOR.managers {
    /// <summary>
    /// An abstract super class for gui management. Use this class to build your own gui management class.
    /// </summary>
    public abstract class GuiManager {
        protected TextConversation[] conversations;
        protected TextBoxEventHandler textBoxEventHandler;

        protected List<InterfaceElement> guiElements;

        /// <summary>
        /// The offset of the cursor. This can be used to limit the movement area of the cursor.
        /// </summary>
        public Vector2 CursorOffset {
            get {
                return new Vector2(-this.cursorSize.X / 2, -this.cursorSize.Y / 2);
            }
        }

        /// <summary>
        /// The size of the cursor i.e. its height and width.
        /// </summary>
        public Vector2 CursorSize {
            get {
                return cursorSize;
            }
        }
        protected Vector2 cursorSize;

        /// <summary>
        /// The current position of the cursor.
        /// </summary>
        public Vector2 CursorPosition {
            get {
                return Manager2D.ScreenManager.mapCoordToScreenCoord(MapCursorPosition);
            }
            set {
                MapCursorPosition = Manager2D.ScreenManager.screenCoordToMapCoord(value);
            }
        }
        public Vector2 MapCursorPosition;

        public bool drawConversations = true;

        /// <summary>
        /// Sets up the gui manager.
        /// </summary>
        public GuiManager() {
        }

        /// <summary>
        /// Sets up the gui manager.
        /// By default it initializes the cursor and makes the mouse invisible.
        /// </summary>
        public virtual void initialize() {
            this.guiElements = new List<InterfaceElement>();
            this.cursorSize = new Vector2(2, 2);
            MapCursorPosition = Vector2.Zero;
            Game2D.Instance.IsMouseVisible = false;
        }

        /// <summary>
        /// Updates the manager every frame. In here all the interface elements are updated if applicable.
        /// </summary>
        /// <param name="gameTime"> Provides a snapshot of timing values.</param>
        public virtual void update(GameTime gameTime) {
            foreach (InterfaceElement element in this.guiElements) {
                element.update(gameTime);
            }

            // linux: only show the system mouse when the cursor is above the window
            if (Game2D.CurrentPlatform == Game2D.Platform.Linux) {
                if (this.CursorPosition.Y > 0) {
                    Game2D.Instance.IsMouseVisible = false;
                } else {
                    Game2D.Instance.IsMouseVisible = true;
                }

            }
        }

        /// <summary>
        /// Draws the gui manager every frame. Draws the interface elements if applicable.
        /// </summary>
        /// <param name="gameTime"> Provides a snapshot of timing values.</param>
        public virtual void draw(GameTime gameTime) {
            if (drawConversations) {
                foreach (InterfaceElement element in this.guiElements) {
                    element.doDraw(gameTime);
                }
            }
        }

        public virtual List<PlayerInput> getInterfaceInputs() {
            List<PlayerInput> playerInputs = new List<PlayerInput>();

            foreach (InterfaceElement element in this.guiElements) {
                playerInputs.AddRange(element.getInputs());
            }

            return playerInputs;
        }

        public virtual void handleInterfaceInputs(GameTime gameTime) {
            foreach (InterfaceElement element in this.guiElements) {
                element.handleInputs(gameTime);
            }
        }

        public TextConversation getConversation(int id) {
            return this.conversations[id];
        }

        public void conversationCheckOkay() {
            if (this.conversations != null) {
                foreach (TextConversation tc in this.conversations) {
                    if (tc.Visible) {
                        tc.checkOkay();
                    }
                }
            }
        }

        public void conversationRotateVariant(bool left) {
            if (this.conversations != null) {
                foreach (TextConversation tc in this.conversations) {
                    if (tc.Visible) {
                        tc.rotateVariantOfSections(left);
                    }
                }
            }
        }

        public void setCursorPosition(Vector2 cursor) {
            CursorPosition = new Vector2(Util.forceFloat(cursor.X, 0, Manager2D.ScreenManager.RealScreenSize.X - cursorSize.X),
                Util.forceFloat(cursor.Y, 0, Manager2D.ScreenManager.RealScreenSize.Y - cursorSize.Y));
        }

        public virtual void onExit(GameTime gameTime) {
        }


        public virtual void unfocusAllBut(InterfaceElement element) {
        }

        public virtual void focusNext(InterfaceElement element) {
        }

        public virtual void resetResolutionDependentSettings() {
        }
    }
}
