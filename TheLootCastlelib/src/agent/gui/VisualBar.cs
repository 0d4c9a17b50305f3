/*
 * Draws the bottom interface bar: the skill point counter, the money counter, the experience bar,
 * the level number and two animated highlight sprites. The constructor builds three child agents
 * that animate rows of the interface-bar texture, plus three independent scale interpolations.
 * Each frame, update advances the children and the interpolations. doDraw paints the parts only
 * while the interface is visible. The pop methods restart an interpolation so that number briefly
 * grows and shrinks. Each draw also stores where its text centre sits, and the origin properties
 * expose those positions.
 */
using System;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using LORDELOR.common;
using static LORDELOR.common.Util;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;

namespace TheLootCastle.lib.agent.gui
{
  public class VisualBar : Visual
  {
    /// <summary>
    /// Experience fill agent; drawBar crops its source width every frame to match the current
    /// experience fraction.
    /// </summary>
    private Agent barInner;
    private Agent barMoneyHighlight;
    private Agent barCrystalHighlight;

    /// <summary>
    /// Written only by the draw methods, so they hold the default zero vector until the first
    /// visible draw and stay at the last drawn frame while the interface is hidden.
    /// </summary>
    private Vector2 moneyOriginPos;
    private Vector2 skillpointsOriginPos;
    private Vector2 levelOriginPos;

    /// <summary>
    /// Returns the centre used to draw the money text in the most recent draw.
    /// </summary>
    public Vector2 MoneyOriginPos
    {
      get { return new Vector2(moneyOriginPos.X, moneyOriginPos.Y); }
    }

    public Vector2 SkillpointsOriginPos
    {
      get { return new Vector2(skillpointsOriginPos.X, skillpointsOriginPos.Y); }
    }

    public Vector2 LevelOriginPos
    {
      get { return new Vector2(levelOriginPos.X, levelOriginPos.Y); }
    }

    /// <summary>
    /// Each Current value is used as a uniform text scale for its counter.
    /// </summary>
    private Interpolation interpolationSkillpoints;
    private Interpolation interpolationMoney;
    private Interpolation interpolationLevel;

    public VisualBar()
      : base(new BasicProperties(DrawManagerImpl.TextureName.InterfaceBar, DrawManagerImpl.Layer.Interface_1))
    {
      // The inner bar is 500x20 at x 135, 25 pixels above the screen bottom, repeating a
      // four-entry row taken from (0,72) of the bar texture on a layer below the frame.
      barInner = new Agent("bar_inner", null,
        new Bodily(135f, Manager.ScreenManager.RealScreenSize.Y - 25, 500, 20),
        null,
        null,
        new VisualAnimated(new[]
          {
            new Row(Row.AnimationType.Repeat, new Point(0, 72), new Point(500, 20), Direction.Right, 4,
                    new[] {1000, 1000, 1000, 1000})
          },
          new BasicProperties(DrawManagerImpl.TextureName.InterfaceBar, DrawManagerImpl.Layer.Interface_0)),
        null
        );

      // Money highlight: a 30x38 sprite at x 595, 62 pixels above the bottom, animating a
      // four-entry row from (150,152) on the layer above the bar.
      barMoneyHighlight = new Agent("bar_money_highlight", null,
        new Bodily(595f, Manager.ScreenManager.RealScreenSize.Y - 62, 30, 38),
        null,
        null,
        new VisualAnimated(new[]
          {
            new Row(Row.AnimationType.Repeat, new Point(150, 152), new Point(30, 38), Direction.Down, 4,
                    new[] {110, 110, 060, 3000}),
          },
          new BasicProperties(DrawManagerImpl.TextureName.InterfaceBar, DrawManagerImpl.Layer.Interface_2)),
        null
        );

      // Crystal highlight: the same size and height as the money highlight but at x 145, with a
      // five-entry row from (0,152).
      barCrystalHighlight = new Agent("bar_crystal_highlight", null,
        new Bodily(145f, Manager.ScreenManager.RealScreenSize.Y - 62, 30, 38),
        null,
        null,
        new VisualAnimated(new[]
          {
            new Row(Row.AnimationType.Repeat, new Point(0, 152), new Point(30, 38), Direction.Down, 5,
                    new[] {100, 100, 100, 100, 100}),
          },
          new BasicProperties(DrawManagerImpl.TextureName.InterfaceBar, DrawManagerImpl.Layer.Interface_2)),
        null
        );

      (barInner.VisualPart as VisualAnimated).animate(0);
      (barMoneyHighlight.VisualPart as VisualAnimated).animate(0);
      (barCrystalHighlight.VisualPart as VisualAnimated).animate(0);

      // Starts at 1 and steps by 0.03 through 1.25, 0.95 and back to 1, giving the pop pulse. The
      // clones give money and level their own copies, so popping one counter leaves the other two
      // at rest.
      interpolationSkillpoints = new InterpolationStack(1f, 0.03f, new[] { 1.25f, 0.95f, 1f });
      interpolationMoney = interpolationSkillpoints.clone();
      interpolationLevel = interpolationSkillpoints.clone();
    }

    public override void update(GameTime gameTime)
    {
      // The children and interpolations advance even while the interface is hidden, because only
      // doDraw checks visibility.
      base.update(gameTime);
      barInner.update(gameTime);
      barMoneyHighlight.update(gameTime);
      barCrystalHighlight.update(gameTime);
      interpolationSkillpoints.update(gameTime);
      interpolationMoney.update(gameTime);
      interpolationLevel.update(gameTime);
    }

    public override void doDraw(GameTime gameTime)
    {
      // When the interface is hidden nothing is drawn, and the stored origin positions are not
      // refreshed.
      if (Manager.GuiManager.InterfaceVisible)
      {
        drawSkillPointBar(gameTime);
        drawMoneyBar(gameTime);
        drawBar(gameTime);
        drawLevel(gameTime);
      }
    }

    public void popSkillpoints()
    {
      // Restarting the interpolation replays the 1.25 → 0.95 → 1 scale pulse on the skill point
      // number.
      interpolationSkillpoints.reset();
    }

    public void popMoney()
    {
      interpolationMoney.reset();
    }

    public void popLevel()
    {
      interpolationLevel.reset();
    }

    private void drawSkillPointBar(GameTime gameTime)
    {
      String toDraw = Manager.GameStateManager.CurrentGameState.SkillPoints.ToString();
      SpriteFont font = Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Skillpoints];
      // The strip width is the text width plus 45 pixels of padding, tiled from 22-pixel pieces.
      Vector2 textSize = font.MeasureString(toDraw) + new Vector2(45, 0);
      // Example: a padded width of 100 gives full = 4 (88 px) and part = ceil(12) = 12.
      int full = (int)Math.Floor(textSize.X / 22f);
      int part = (int)Math.Ceiling(textSize.X - full * 22f);

      for (int i = 0; i < full; i++)
      {
        // Full tiles start at x 152, 63 pixels above the bottom, each using the 22x36 source at
        // (270,152).
        Manager.DrawManager.drawSpriteExt(Texture, new Vector2(152 + i * 22, Manager.ScreenManager.RealScreenSize.Y - 63),
          new Rectangle(270, 152, 22, 36), Color.White, 0, Vector2.Zero, Vector2.One,
          SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
      }
      // The last tile is cropped to the leftover width part; with an exact multiple of 22, its
      // width is 0.
      Manager.DrawManager.drawSpriteExt(Texture, new Vector2(152 + full * 22, Manager.ScreenManager.RealScreenSize.Y - 63),
        new Rectangle(270, 152, part, 36), Color.White, 0, Vector2.Zero, Vector2.One,
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
      // A 9-pixel end cap from (312,152) closes the strip right after the partial tile.
      Manager.DrawManager.drawSpriteExt(Texture, new Vector2(152 + full * 22 + part, Manager.ScreenManager.RealScreenSize.Y - 63),
        new Rectangle(312, 152, 9, 36), Color.White, 0, Vector2.Zero, Vector2.One,
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);

      // The text is drawn with its origin at its centre, so the scale pulse grows around this
      // point: half the padded width plus 188 across.
      skillpointsOriginPos = new Vector2(textSize.X / 2f + 188, textSize.Y / 2 + Manager.ScreenManager.RealScreenSize.Y - 59);
      Manager.DrawManager.drawTextExt(Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Skillpoints], toDraw,
        skillpointsOriginPos, Color.White, 0, new Vector2(textSize.X / 2f, textSize.Y / 2f),
        new Vector2(interpolationSkillpoints.Current, interpolationSkillpoints.Current),
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
    }

    private void drawMoneyBar(GameTime gameTime)
    {
      // The money text is right-aligned: drawPos.X is 563 minus the text width. Example: a
      // 40-pixel string starts at 523, so its right edge stays fixed as digits are added.
      String toDraw = Manager.GameStateManager.CurrentGameState.Money.ToString();
      SpriteFont font = Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Money];
      Vector2 drawPos = new Vector2(538f + 25, Manager.ScreenManager.RealScreenSize.Y - 53) - new Vector2(font.MeasureString(toDraw).X, 0);
      Vector2 textSize = font.MeasureString(toDraw) + new Vector2(45, 0);
      int full = (int)Math.Floor(textSize.X / 22f);
      int part = (int)Math.Ceiling(textSize.X - full * 22f);

      // The left cap reuses the 9-pixel end cap, flipped horizontally at drawPos.X; the tiles then
      // start 9 pixels further right.
      Manager.DrawManager.drawSpriteExt(Texture, new Vector2(drawPos.X, Manager.ScreenManager.RealScreenSize.Y - 63),
        new Rectangle(312, 152, 9, 36), Color.White, 0, Vector2.Zero, Vector2.One,
        SpriteEffects.FlipHorizontally, DrawManagerImpl.Layer.Interface_0);

      for (int i = 0; i < full; i++)
      {
        Manager.DrawManager.drawSpriteExt(Texture, new Vector2(drawPos.X + 9 + i * 22, Manager.ScreenManager.RealScreenSize.Y - 63),
          new Rectangle(270, 152, 22, 36), Color.White, 0, Vector2.Zero, Vector2.One,
          SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
      }
      Manager.DrawManager.drawSpriteExt(Texture, new Vector2(drawPos.X + 9 + full * 22, Manager.ScreenManager.RealScreenSize.Y - 63),
        new Rectangle(270, 152, part, 36), Color.White, 0, Vector2.Zero, Vector2.One,
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);

      // The centre lies half the padded width plus 18 to the right of drawPos.X, so the scale
      // pulse grows around it.
      moneyOriginPos = new Vector2(textSize.X / 2f + drawPos.X + 18, textSize.Y / 2 + Manager.ScreenManager.RealScreenSize.Y - 59);
      Manager.DrawManager.drawTextExt(font, toDraw,
        moneyOriginPos, Color.White, 0, new Vector2(textSize.X / 2f, textSize.Y / 2f),
        new Vector2(interpolationMoney.Current, interpolationMoney.Current),
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
    }

    private void drawBar(GameTime gameTime)
    {
      // The 512x72 bar frame sits at the parent's position; the other parts are placed at fixed
      // screen offsets.
      Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position,
        new Rectangle(0, 0, 512, 72), DrawManagerImpl.Layer.Interface_0);

      // The fill is drawn only when the animation has set a source rectangle, since its X and Y
      // are reused below.
      if (barInner.VisualPart.Source != null)
      {
        // Example: 300 experience of 1200 needed gives 0.25, so the fill is round(500 × 0.25) =
        // 125 pixels wide.
        float experiencePercentage = (float)Manager.GameStateManager.CurrentGameState.Experience / (float)Manager.GameStateManager.CurrentGameState.ExperienceForNextLevel;
        // Keeps the current frame's X and Y and the fixed height of 20, changing only the width.
        barInner.VisualPart.Source = new Rectangle(barInner.VisualPart.Source.Value.X,
          barInner.VisualPart.Source.Value.Y,
          (int)Math.Round(500f * experiencePercentage), 20);
        barInner.doDraw(gameTime);
      }

      // The highlights are drawn even when the fill is skipped.
      barMoneyHighlight.doDraw(gameTime);
      barCrystalHighlight.doDraw(gameTime);
    }

    private void drawLevel(GameTime gameTime)
    {
      String toDraw = Manager.GameStateManager.CurrentGameState.PlayerLevel.ToString();
      SpriteFont font = Manager.DrawManager.Fonts[DrawManagerImpl.FontName.Level];
      Vector2 textSize = font.MeasureString(toDraw);
      // The origin is the text centre, so the text is drawn with its centre on drawPosition and
      // pulses around it.
      Vector2 origin = new Vector2(textSize.X / 2f, textSize.Y / 2f);
      Vector2 drawPosition = new Vector2(386, Manager.ScreenManager.RealScreenSize.Y - 40);
      // Unlike the other counters, the stored position is drawPosition shifted by half the text
      // size, not the point where the text centre is drawn.
      levelOriginPos = drawPosition + origin;
      Manager.DrawManager.drawTextExt(font, toDraw,
        drawPosition, Color.White, 0, origin,
        new Vector2(interpolationLevel.Current, interpolationLevel.Current),
        SpriteEffects.None, DrawManagerImpl.Layer.Interface_0);
    }
  }
}
