/*
 * Draws the game-speed button, choosing the sprite frame from the current fast-forward state; pop
 * plays its scale pop effect. The origin is the centre of the 42x42 frame, so scaling and rotation
 * pivot around the button's middle.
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
  public class VisualFastForward : Visual
  {
    public VisualFastForward()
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
        int offset = 0;
        // The frames are stacked vertically from y 1131: Fast moves down one frame (42), Ultra two
        // (84), and any other state uses the first.
        switch (Manager.GameStateManager.FastForward)
        {
          case GameStateManagerImpl.FastForwardState.Fast:
            offset = 42;
            break;
          case GameStateManagerImpl.FastForwardState.Ultra:
            offset = 84;
            break;
        }
        Manager.DrawManager.drawSpriteExt(Texture, Parent.BodilyPart.Position,
        new Rectangle(116, 1131 + offset, 42, 42), TextureColor, Rotation, Origin, Scale,
        SpriteEffects.None, Layer);
      }
    }
  }
}
