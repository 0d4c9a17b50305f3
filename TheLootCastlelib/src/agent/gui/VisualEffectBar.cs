/*
 * Draws the status-effect strip of its parent GuiEffectBar. It paints a background tiled to the
 * slot count, then a leading portrait frame in slot 0. For each further slot it draws a frame, an
 * effect icon and a stack count. Slot i shows VisibleEffects[i-1], and its x offset is i × (icon
 * width × IconScale + IconGap). Icons whose latest instance has a limited duration take their
 * alpha from a blinking interpolation, which update advances every frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;

namespace TheLootCastle.lib.agent.gui
{
  public class VisualEffectBar : Visual
  {
    /// <summary>
    /// These are static, so changing them moves the icons of every effect bar and every result of
    /// getIconPositionOffsetX.
    /// </summary>
    public static float IconScale = 1f;
    public static float IconGap = 15f;
    private Texture2D textureInterface;
    private Interpolation blinking;

    public VisualEffectBar()
      : base(new BasicProperties(DrawManagerImpl.TextureName.Icons, DrawManagerImpl.Layer.Interface_0),
      new EffectProperties(new[] { new VisualPopEffect(1.15f, 0.02f) }))
    {
      textureInterface = Manager.DrawManager.Textures[DrawManagerImpl.TextureName.Interface];
      // The alpha moves between 1 and 0.4 in steps of 0.05; update calls swap(true) on it each
      // time it ends.
      blinking = new Interpolation(1f, 0.05f, 0.4f);
    }

    public override void update(GameTime gameTime)
    {
      base.update(gameTime);
      blinking.update(gameTime);
      if (blinking.IsEnded)
      {
        blinking.swap(true);
      }
    }

    public override void doDraw(GameTime gameTime)
    {
      // The parent must be a GuiEffectBar; otherwise the cast yields null and the property access
      // throws.
      if ((Parent as GuiEffectBar).Visible && Manager.GuiManager.InterfaceVisible)
      {
        List<LogicalUnit.EffectWrapper> effect = (Parent as GuiEffectBar).VisibleEffects;

        // The loops below treat slot 0 as the frame and slots 1 to IconCount-1 as effects, so this
        // counts slots, not effects.
        int activeEffects = (Parent as GuiEffectBar).IconCount;
        if (activeEffects > 0)
        {
          int smallIconWidth = 25;
          int smallIconGap = 6;
          // The background begins 31 pixels left of the parent and 6 below it, starting with a
          // 6-pixel left cap.
          Vector2 bgPos = Parent.BodilyPart.Position + new Vector2(-smallIconWidth - smallIconGap, 6);
          Manager.DrawManager.drawSprite(textureInterface, bgPos, new Rectangle(218, 576, smallIconGap, 17), Layer);

          // The length runs to the right edge of the last slot plus 50 pixels and is tiled in
          // 294-pixel pieces. Example: 700 gives 2 full pieces (588) and a 112-pixel partial
          // piece.
          int totalLength = (int)getIconPositionOffsetX(activeEffects - 1) + DrawManagerImpl.IconBounds.X + 2 * smallIconWidth;
          int drawWidth = 294;
          int fullLength = totalLength / drawWidth;
          int partLength = totalLength - fullLength * drawWidth;
          for (int i = 0; i < fullLength; i++)
          {
            Manager.DrawManager.drawSprite(textureInterface, bgPos + new Vector2(smallIconGap + i * drawWidth, 0), new Rectangle(224, 576, drawWidth, 17), Layer);
          }
          float space = fullLength > 0 ? fullLength * drawWidth : 0;
          if (partLength > 0)
          {
            Manager.DrawManager.drawSprite(textureInterface, bgPos + new Vector2(smallIconGap + space, 0), new Rectangle(224, 576, partLength, 17), Layer);
          }
          // The right cap from (514,576) sits right after the full and partial pieces.
          Manager.DrawManager.drawSprite(textureInterface, bgPos + new Vector2(smallIconGap + space + partLength, 0), new Rectangle(514, 576, smallIconGap, 17), Layer);
        }

        // halfBackground is added to the position and also used as the origin, so Scale pivots at
        // (40,40) inside each slot without moving its corner.
        Vector2 halfBackground = new Vector2(40, 40);
        // The slot 0 frame is 60x60, shifted up and left by (17,22). Its source x is 218 for a
        // skeleton and 278 otherwise.
        Manager.DrawManager.drawSpriteExt(textureInterface,
          Parent.BodilyPart.Position + new Vector2(getIconPositionOffsetX(0), 0) + new Vector2(-7, -7) + new Vector2(-10, -15) + halfBackground,
          new Rectangle((Parent as GuiEffectBar).IsSkeleton? 218: 278, 597, 60, 60), Color.White, 0, halfBackground,
          Scale, SpriteEffects.None, Layer);
        // Each effect slot gets a 44x44 frame that blinks together with its icon.
        for (int i = 1; i < activeEffects; i++)
        {
          Manager.DrawManager.drawSpriteExt(textureInterface,
            Parent.BodilyPart.Position + new Vector2(getIconPositionOffsetX(i), 0) - new Vector2(7, 7) + halfBackground,
            new Rectangle(338, 597, 44, 44), new Color(1f, 1f, 1f, effect.ElementAt(i - 1).Instances.Last().LimitedDuration ? blinking.Current : 1f), 0, halfBackground,
            Scale, SpriteEffects.None, Layer);
        }
        for (int i = 1; i < activeEffects; i++)
        {
          // The icon and its blink state come from the last instance of the grouped effect.
          Manager.DrawManager.drawSpriteExt(Texture,
            Parent.BodilyPart.Position + new Vector2(getIconPositionOffsetX(i), 0) + halfBackground,
            Manager.DrawManager.getIconSource(effect.ElementAt(i - 1).Instances.Last().IconId), new Color(1f, 1f, 1f, effect.ElementAt(i - 1).Instances.Last().LimitedDuration ? blinking.Current : 1f), 0, halfBackground,
            Scale, SpriteEffects.None, Layer);
          // A count appears only when the effect has stacked instances. The origin is the full
          // text size, so the text's bottom-right corner lands at slot offset + (31,33).
          if (effect.ElementAt(i - 1).Instances.Count > 1)
          {
            SpriteFont font = Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText];
            String countString = effect.ElementAt(i - 1).Instances.Count.ToString();
            Vector2 origin = font.MeasureString(countString);
            Manager.DrawManager.drawTextExt(font, countString,
              Parent.BodilyPart.Position + new Vector2(getIconPositionOffsetX(i), 0) + new Vector2(31, 33),
              Color.White, 0, origin, Vector2.One, SpriteEffects.None, Layer);
          }
        }
      }
    }

    public void pop()
    {
      // Index 0 is the only effect given in the constructor: the 1.15 pop.
      VisualEffects[0].showEffect();
    }

    /// <summary>
    /// Returns the screen position of a slot: the parent position plus that slot's x offset.
    /// </summary>
    public Vector2 getIconPosition(int number)
    {
      return Parent.BodilyPart.Position + new Vector2(getIconPositionOffsetX(number), 0);
    }

    public static float getIconPositionOffsetX(int number)
    {
      return number * (DrawManagerImpl.IconBounds.X * IconScale + IconGap);
    }
  }
}
