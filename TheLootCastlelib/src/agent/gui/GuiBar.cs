/*
 * Builds the bottom bar element: a 512 by 72 body at x 129, placed 72 pixels above the screen
 * height.
 */
using LORDELOR.agent;
using LORDELOR.managers.gui;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui {
    public class GuiBar : InterfaceElement {


        public GuiBar()
            : base("bar", null, new BodilyInterface(129, Manager.ScreenManager.RealScreenSize.Y - 72, 512, 72),
                new VisualBar()) { }
    }
}
