/*
 * Draws the pause toggle, picking between two stacked 42x42 frames by the paused state; pop plays
 * the scale pop effect around the frame centre.
 */
using LORDELOR.agent;
using LORDELOR.agent.visual;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using LORDELOR.common;

namespace TheLootCastle.lib.agent.gui
{
  public class VisualPause : Visual
  {
    public VisualPause()
      : base(new BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_0),
      new EffectProperties(new[] { new VisualPopEffect(1.2f, 0.05f) }))
    {
      Origin = new Vector2(21, 21);
    }

    public void pop()
    {
      VisualEffects[0].showEffect();
    }

    public override void doDraw(GameTime gameTime)
    {
      if (Manager.GuiManager.InterfaceVisible)
      {
        // While paused the frame at y 1047 is shown; otherwise the one 42 pixels below, at 1089.
        Manager.DrawManager.drawSpriteExt(Texture, Parent.BodilyPart.Position,
        new Rectangle(116, 1047 + (Manager.GameStateManager.Paused ? 0 : 42), 42, 42), TextureColor, Rotation, Origin, Scale,
        SpriteEffects.None, Layer);
      }
    }
  }
}
