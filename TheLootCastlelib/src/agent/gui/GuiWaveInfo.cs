/*
 * Anchors a 1 by 1 wave-info element at the top edge, at half the real screen width, drawn by
 * VisualWaveInfo, with no behaviour of its own.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using LORDELOR.agent;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui
{
    public class GuiWaveInfo : InterfaceElement
    {
        public GuiWaveInfo()
            : base("wave_info", null, new BodilyInterface((float)(Manager.ScreenManager.RealScreenSize.X / 2), 0, 1, 1), new VisualWaveInfo())
        {
        }
    }
}
