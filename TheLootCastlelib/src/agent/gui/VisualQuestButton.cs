/*
 * Draws the quest button from a fixed 42x42 frame while the interface is visible; pop plays its
 * scale pop effect.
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
  public class VisualQuestButton : Visual
  {
    public VisualQuestButton()
      : base(new BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_0),
      new EffectProperties(new[] { new VisualPopEffect(1.2f, 0.05f) }))
    {
      // The centre of the 42x42 frame, so the pop effect scales the button around its middle.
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
        // The sprite is the frame at (68,1173), directly above the menu button's frame in the same
        // texture.
        Manager.DrawManager.drawSpriteExt(Texture, Parent.BodilyPart.Position,
        new Rectangle(68, 1173, 42, 42), TextureColor, Rotation, Origin, Scale,
        SpriteEffects.None, Layer);
      }
    }
  }
}
