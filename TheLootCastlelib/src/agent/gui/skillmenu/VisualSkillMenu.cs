/*
 * Draws one room's skill menu each frame relative to its parent's position: the title strip, the
 * sell button, the background, the room name, five level rows, a 15-slot tree with rank badges, a
 * progress bar, three lottery slots with the reroll price, the unlock price, ten inventory slots
 * and the portrait, then every skill icon on top. Each access to roomState reads the current game
 * state again, so drawing always matches live data. update opens the sell slide once when a drag
 * of a non-lottery skill starts and closes it once when the drag ends. The five hover flags are
 * set from outside and cleared by resetHover. The two money rectangles are rebuilt on every
 * visible draw.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.agent;
using LORDELOR.common;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
namespace TheLootCastle.lib.agent.gui.skillmenu
{
	public class VisualSkillMenu : Visual
	{
		/// <summary>
		/// These rectangles are static but are reassigned by every constructor call, so all
		/// instances share one set of atlas coordinates.
		/// </summary>
		private static Rectangle sourceBackground;
		private static Rectangle sourceOverlay;
		private static Rectangle sourceHeadBackground;
		/// <summary>
		/// Per instance because it depends on roomId: the portrait strip is picked as (4 - roomId)
		/// * 208, so room 4 reads y 0 and room 0 reads y 832.
		/// </summary>
		private Rectangle sourceHead;
		private static Rectangle sourceTitle;
		private static Rectangle sourceLevel;
		private static Rectangle sourceMoneyLeft;
		private static Rectangle sourceMoneyMiddle;
		private static Rectangle sourceMoneyRight;
		private static Rectangle sourceLottery;
		private static Rectangle sourceUnlock;
		private static Rectangle sourceSell;
		private static Rectangle sourceRank;
		private static Rectangle sourceSlot;
		private static Rectangle sourceInventorySlot;
		private static Rectangle sourceSkeleton;
		private static Rectangle sourcePropertyExplanation;

        private static Rectangle sourceProgress;
        private static Rectangle sourceProgressInner;

		public bool IsHoverSkillRotation;
		public bool IsHoverSell;
		public bool IsHoverUnlock;
		public bool IsHoverAccumulatedInfo;
		public bool IsHoverPropertyExplanation;
		private int roomId;

		private RoomState roomState { get { return Manager.GameStateManager.CurrentGameState.Rooms [roomId]; } }

		/// <summary>
		/// Screen-space bounds of the unlock price panel, rebuilt in doDraw. It stays at its last
		/// value while the menu is hidden and is empty before the first visible draw.
		/// </summary>
		private Rectangle currentUnlockMoneyLayerSource;
		public Rectangle CurrentUnlockMoneyLayerSource { get { return currentUnlockMoneyLayerSource; } }
		private Rectangle currentLotteryMoneyLayerSource;
		public Rectangle CurrentLotteryMoneyLayerSource { get { return currentLotteryMoneyLayerSource; } }

		/// <summary>
		/// Horizontal slide distance: the title strip and sell button move right by 100 * Current
		/// of the active sell interpolation, so a Current of 1 shifts them 100 px.
		/// </summary>
		private static float slidingSellOffsetX = 100f;

		private InterpolationStack interpolationSellOpen;
		private InterpolationStack interpolationSellClose;
		/// <summary>
		/// True while the selected sell interpolation is still advancing in update. It turns false
		/// once that interpolation reports IsEnded.
		/// </summary>
		private bool activeInterpolationSell;
		/// <summary>
		/// Chooses which of the two sell interpolations drives the slide. It starts false, so a
		/// close request before any open does nothing.
		/// </summary>
		private bool openingInterpolationSell;

		/// <summary>
		/// Edge detector for drags: true means no drag is being tracked. This makes the open and
		/// close slides fire once per drag instead of every frame.
		/// </summary>
		private bool dragEnded;

        private InterpolationStack shake;
        /// <summary>
        /// Horizontal jitter of 5 px per unit of the shake value. For example, a Current of -0.8
        /// gives an offset of (-4, 0).
        /// </summary>
        public Vector2 ShakePositionOffset { get { return new Vector2(5f * shake.Current, 0f); } }

		public VisualSkillMenu (int roomId) : base (new BasicProperties (DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_SkillMenu_0))
		{
			this.roomId = roomId;

			this.IsHoverSkillRotation = false;
			this.IsHoverSell = false;
			this.IsHoverUnlock = false;
			this.dragEnded = true;
			this.interpolationSellOpen = new InterpolationStack (0f, new float[] {
				0.05f,
				0.01f,
				0.005f,
				0.001f
			}, 16, new float[] { 1.1f, 0.95f, 1.05f, 1f });
			this.interpolationSellClose = new InterpolationStack (1f, new float[] {
				0.02f,
				0.1f
			}, 16, new float[] { 1.1f, 0f });
			this.activeInterpolationSell = false;
			this.openingInterpolationSell = false;

            this.shake = new InterpolationStack(0f, 0.4f, new float[] { 1f, -1f, 0.8f, -0.8f, 0.4f, -0.4f, 0.1f, -0.1f, 0f });
            // Moved to its end at once, so a new menu rests still until shakeMenu restarts the
            // sequence.
            this.shake.setToEnd();

			sourceBackground = new Rectangle (218, 0, 286, 576);
			sourceOverlay = new Rectangle (505, 0, 311, 462);
			sourceHeadBackground = new Rectangle (0, 232, 187, 87);
			sourceHead = new Rectangle (813, (4 - roomId) * 208, 258, 208);
			sourceTitle = new Rectangle (0, 319, 208, 28);
			sourceLevel = new Rectangle (0, 347, 68, 30);
			sourceMoneyLeft = new Rectangle (68, 347, 8, 28);
			sourceMoneyMiddle = new Rectangle (76, 347, 77, 28);
			sourceMoneyRight = new Rectangle (153, 347, 8, 28);
			sourceLottery = new Rectangle (44, 0, 58, 58);
			sourceUnlock = new Rectangle (44, 116, 58, 58);
			sourceSell = new Rectangle (102, 174, 58, 58);
			sourceRank = new Rectangle (0, 1, 44, 30);
			sourceSlot = new Rectangle (0, 694, 58, 58);
			sourceInventorySlot = new Rectangle (116, 694, 44, 44);
			sourceSkeleton = new Rectangle (146, 58, 51, 73);
            sourcePropertyExplanation = new Rectangle(159, 490, 25, 25);

            sourceProgress = new Rectangle(0, 377, 13, 309);
            sourceProgressInner = new Rectangle(13, 377, 13, 309);
		}

		public override void update (GameTime gameTime)
		{
			base.update (gameTime);

			// The first frame of a drag that did not come from the lottery opens the sell slide,
			// then marks the drag as tracked. Later frames of the same drag fall through both
			// branches unchanged.
			if (Manager.GuiManager.IsDraggingSkill && !Manager.GuiManager.DraggedReferenceWasLottery && dragEnded) { // excludes skillRotations drags
				slideSell (true);
				dragEnded = false;
			} else if (!Manager.GuiManager.IsDraggingSkill || Manager.GuiManager.DraggedReferenceWasLottery) {
				if (!dragEnded) {
					slideSell (false);
				}
				dragEnded = true;
			}

			if (activeInterpolationSell) {
				// Only the interpolation matching the current direction advances. The other one
				// keeps its state until slideSell resets it.
				InterpolationStack interpolation = openingInterpolationSell ? interpolationSellOpen : interpolationSellClose;
				interpolation.update (gameTime);

				if (interpolation.IsEnded) {
					activeInterpolationSell = false;
				}
			}

			// The accumulated-info tooltip takes precedence: if both flags are set, the property
			// explanations are not shown.
			if (IsHoverAccumulatedInfo) {
				Manager.GuiManager.Tooltips.showAccumulatedInfoTooltip (roomId);
			} else if (IsHoverPropertyExplanation) {
				Manager.GuiManager.Tooltips.showPropertyExplanations ();
			}

            shake.update(gameTime);
		}

		public override void doDraw (GameTime gameTime)
		{
			// Draws nothing unless the parent menu and the whole interface are both visible.
			// Because update does not check visibility, the slide and shake keep advancing while
			// hidden.
			if (((GuiSkillMenu)this.Parent).IsVisible && Manager.GuiManager.InterfaceVisible) {

				InterpolationStack interpolation = openingInterpolationSell ? interpolationSellOpen : interpolationSellClose;

				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (30f, 497f) + new Vector2 (slidingSellOffsetX * interpolation.Current, 0f), sourceTitle, Layer);
				// The hovered sell button reads the atlas cell 58 px to the right.
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (200f, 481f) + new Vector2 (slidingSellOffsetX * interpolation.Current, 0f), Util.translateRectangle (sourceSell, IsHoverSell ? new Point (58, 0) : Point.Zero), Layer);

				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position, sourceBackground, Layer);

				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-105f, 50f), sourceHeadBackground, Layer);

				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-125f, 165f), sourceTitle, Layer);
				SpriteFont font = Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.SkillMenu);
				string text = roomState.RoomName;
				// Centres the room name inside a 204 px span. For example, text 100 px wide gives
				// (204 - 100) / 2 = 52, which places it at x -73.
				float textOffset = (204f - font.MeasureString (text).X) / 2f;
				Manager.DrawManager.drawText (font, text, Parent.BodilyPart.Position + new Vector2 (-125f + textOffset, 167f), roomIdToColor (roomId), Layer);

				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (15f, 212f), sourceSkeleton, Layer);
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(24f, 194f), sourcePropertyExplanation, Layer);

				// Five level rows, 75 px apart, labelled RangeMin through RangeMin + 4.
				for (int i = 0; i < 5; i++) {
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (270f, 22f + i * 75), sourceLevel, Layer);

					SpriteFont smallFont = Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.SkillMenu);
					string smallText = (roomState.SkillTree.RangeMin + i).ToString ();
					float smallTextOffset = smallFont.MeasureString (smallText).X;
					// The label is right-aligned to x 332 by subtracting its measured width. It
					// turns red only while a skill is being dragged whose level
					// skillLevelAllowedInLine rejects for row i; otherwise it uses the default
					// brown.
					Manager.DrawManager.drawText (smallFont, smallText, Parent.BodilyPart.Position + new Vector2 (332f - smallTextOffset, 25f + i * 75), (Manager.GuiManager.DraggedSkill == null || (Manager.GuiManager.DraggedSkill != null && roomState.SkillTree.skillLevelAllowedInLine (Manager.GuiManager.DraggedSkill.Level, i))) ? new Color (113, 70, 63) : new Color (144, 10, 0), Layer);
				}

                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-9f, -5f), sourceOverlay, Layer);

				// Fifteen tree slots laid out in 3 columns by 5 rows. For example, slot 7 is
				// column 7 % 3 = 1 and row 7 / 3 = 2, giving offset (148, 158).
				for (int i = 0; i < 15; i++) {
					int slotContentRarity = -1;
					if (roomState.SkillTree.hasSlotContent(i)) {
						slotContentRarity = (int)(roomState.SkillTree.getSlotContent (i).SkillRarity);
					}

					Vector2 offset = new Vector2 (83 + (i % 3) * 65, 8 + (i / 3) * 75);
					Rectangle source = sourceSlot;
					// Filled slots pick the frame row for their rarity: rarity r shifts the source
					// down (r + 1) * 58 px, and row 0 is the empty frame.
					if (slotContentRarity >= 0) {
						source = Util.translateRectangle (source, new Point (0, (slotContentRarity + 1) * 58));
					}
					// Unavailable slots use the greyed column 58 px to the right. This is applied
					// on top of the rarity shift.
					if (!roomState.SkillTree.isAvailable (i)) {
						source = Util.translateRectangle (source, new Point (58, 0));
					}
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + offset, source, Layer);
					if (roomState.SkillTree.isAvailable (i)) {
						// Rank badges appear only on available slots, with each rank one 30 px row
						// down the badge strip.
						Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + offset + new Vector2 (7f, 40f), Util.translateRectangle (sourceRank, new Point (0, roomState.SkillTree.getSlotRank (i) * 30)), Layer);
					}
				}

                Vector2 offsetProgress = new Vector2(273f, 16f);
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + offsetProgress, new Rectangle(
                    sourceProgressInner.X, sourceProgressInner.Y, sourceProgressInner.Width, (int)(Util.forceFloat(roomState.SkillTree.RankSum / 20f, 0f, 1f) * 301f) + 3), Layer);
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + offsetProgress, sourceProgress, Layer);

				// Three lottery slots at 63 px spacing. They use the same rarity row shift as the
				// tree, but have no availability column.
				for (int i = 0; i < 3; i++) {
					int slotContentRarity = -1;
					if (roomState.Lottery.hasOffering(i)) {
						slotContentRarity = (int)(roomState.Lottery.getOffering (i).SkillRarity);
					}

					Vector2 offset = new Vector2 (20 + (i) * 63, 397);
					Rectangle source = sourceSlot;
					if (slotContentRarity >= 0) {
						source = Util.translateRectangle (source, new Point (0, (slotContentRarity + 1) * 58));
					}
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + offset, source, Layer);
				}

				SpriteFont rotationPriceFont = Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.SkillMenu);
				string rotationPriceText = roomState.Lottery.SkillRotationCost.ToString ();
				// Panel width is the text width plus 40 px of padding. It is assembled from an 8
				// px left cap at x 250, whole 77 px middle tiles from x 258, a trimmed remainder
				// tile and an 8 px right cap.
				float rotationPriceWidth = rotationPriceFont.MeasureString (rotationPriceText).X + 40f;
				Vector2 renderOffsetRotation = Parent.BodilyPart.Position + new Vector2 (250f, 412f);
				Manager.DrawManager.drawSprite (Texture, renderOffsetRotation, sourceMoneyLeft, Layer);
				int widthRepetitionsRotation = (int)Math.Floor (rotationPriceWidth / (float)sourceMoneyMiddle.Width);
				for (int i = 0; i < widthRepetitionsRotation; i++) {
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (258 + i * sourceMoneyMiddle.Width, 412f), sourceMoneyMiddle, Layer);
				}
				if (rotationPriceWidth > (float)sourceMoneyMiddle.Width * (float)widthRepetitionsRotation) {
					// The remainder tile is cut to width minus whole tiles minus 16 for the two
					// caps. For example, text 30 px wide gives a width of 70, no whole tiles, and
					// a 54 px remainder at x 258, so the right cap sits at x 312.
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (258 + widthRepetitionsRotation * sourceMoneyMiddle.Width, 412f), new Rectangle (sourceMoneyMiddle.X, sourceMoneyMiddle.Y, (int)rotationPriceWidth - sourceMoneyMiddle.Width * widthRepetitionsRotation - 16, sourceMoneyMiddle.Height), Layer);
				}
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (250f + rotationPriceWidth - 8f, 412f), sourceMoneyRight, Layer);
				// Bounds start at the left cap and count the two caps plus the whole middle tiles.
				currentLotteryMoneyLayerSource = new Rectangle ((int)renderOffsetRotation.X, (int)renderOffsetRotation.Y, sourceMoneyLeft.Width + widthRepetitionsRotation * sourceMoneyMiddle.Width + sourceMoneyRight.Width, sourceMoneyMiddle.Height);
				Manager.DrawManager.drawText (rotationPriceFont, rotationPriceText, Parent.BodilyPart.Position + new Vector2 (275f, 414f), new Color (255, 169, 33), Layer);
				// The hovered lottery button reads the atlas cell 58 px lower.
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (215f, 397f), Util.translateRectangle (sourceLottery, IsHoverSkillRotation ? new Point (0, 58) : Point.Zero), Layer);

				SpriteFont unlockPriceFont = Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.SkillMenu);
				string unlockPriceText = roomState.SkillTree.UnlockBuyPrice.ToString ();
				float unlockPriceWidth = rotationPriceFont.MeasureString (unlockPriceText).X + 40f;
				// The unlock panel grows leftwards: its left edge is 30 px minus the padded price
				// width, so a longer price extends further left.
				Vector2 renderOffsetUnlock = Parent.BodilyPart.Position + new Vector2 (-unlockPriceWidth + 30f, 330f);
				float unlockMoneyRenderOffset = 30f;
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-unlockPriceWidth + unlockMoneyRenderOffset, 330f), sourceMoneyLeft, Layer);
				int widthRepetitionsUnlock = (int)Math.Floor (unlockPriceWidth / (float)sourceMoneyMiddle.Width);
				for (int i = 0; i < widthRepetitionsUnlock; i++) {
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-unlockPriceWidth + unlockMoneyRenderOffset + 8f + i * sourceMoneyMiddle.Width, 330f), sourceMoneyMiddle, Layer);
				}
				if (unlockPriceWidth > (float)sourceMoneyMiddle.Width * (float)widthRepetitionsUnlock) {
					// Unlike the reroll panel, this remainder is not reduced for the caps.
					int width = (int)unlockPriceWidth - sourceMoneyMiddle.Width * widthRepetitionsUnlock;
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-unlockPriceWidth + unlockMoneyRenderOffset + 8f + widthRepetitionsUnlock * sourceMoneyMiddle.Width, 330f), new Rectangle (sourceMoneyMiddle.X, sourceMoneyMiddle.Y, width, sourceMoneyMiddle.Height), Layer);
				}
				int extraOffset = 15;
				// The right end is fixed at x 50, regardless of price width. Its source is widened
				// 15 px to the left, so a 23 px piece of cap art is drawn.
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (50f, 330f), new Rectangle (sourceMoneyRight.X - extraOffset, sourceMoneyRight.Y, sourceMoneyRight.Width + extraOffset, sourceMoneyRight.Height), Layer);
				currentUnlockMoneyLayerSource = new Rectangle ((int)renderOffsetUnlock.X, (int)renderOffsetUnlock.Y, sourceMoneyLeft.Width + widthRepetitionsUnlock * sourceMoneyMiddle.Width + sourceMoneyRight.Width, sourceMoneyMiddle.Height);
				// The text starts 13 px right of the left cap, so it moves left together with the
				// panel.
				Manager.DrawManager.drawText (unlockPriceFont, unlockPriceText, Parent.BodilyPart.Position + new Vector2 (-unlockPriceWidth + 43f, 332f), new Color (255, 169, 33), Layer);
				// The hovered unlock button reads the atlas cell 58 px lower.
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (5f, 315f), Util.translateRectangle (sourceUnlock, IsHoverUnlock ? new Point (0, 58) : Point.Zero), Layer);

				// Ten inventory slots in 5 columns by 2 rows at 45 px spacing. Rarity rows here
				// step by 44 px to match the smaller frame.
				for (int i = 0; i < 10; i++) {
					int slotContentRarity = -1;
					if (roomState.Inventory.hasSlotContent(i)) {
						slotContentRarity = (int)(roomState.Inventory.getSlotContent (i).SkillRarity);
					}

					Vector2 offset = new Vector2 (31 + (i % 5) * 45, 465 + (i / 5) * 45);
					Rectangle source = sourceInventorySlot;
					if (slotContentRarity >= 0) {
						source = Util.translateRectangle (source, new Point (0, (slotContentRarity + 1) * 44));
					}
					Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + offset, source, Layer);
				}

				// The portrait is drawn after all the panels, just before the icons.
				Manager.DrawManager.drawSprite (Texture, Parent.BodilyPart.Position + new Vector2 (-150f, -30f), sourceHead, Layer);

				// Icons come last, above the slot frames drawn so far.
				drawSkills ();
			}
		}

		/// <summary>
		/// Returns all five hover flags to false, including the two tooltip flags that update
		/// reads.
		/// </summary>
		public void resetHover ()
		{
			this.IsHoverSkillRotation = false;
			this.IsHoverSell = false;
			this.IsHoverUnlock = false;
			this.IsHoverAccumulatedInfo = false;
			this.IsHoverPropertyExplanation = false;
		}

		/// <summary>
		/// Draws lottery, inventory and tree skill icons from the icon texture at the origins in
		/// GuiSkillMenu. Lottery and inventory icons get their level as white text offset by (25,
		/// 25).
		/// </summary>
		private void drawSkills ()
		{
			for (int i = 0; i < 3; i++) {
				if (roomState.Lottery.hasOffering(i)) {
					Manager.DrawManager.drawSprite (Manager.DrawManager.Textures.get (DrawManagerImpl.TextureName.Icons), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsLottery [i], Manager.DrawManager.getIconSource (roomState.Lottery.getOffering(i).IconId), Layer);
					Manager.DrawManager.drawText (Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.TooltipText), roomState.Lottery.getOffering (i).Level.ToString (), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsLottery [i] + new Vector2 (25f, 25f), Color.White, Layer);
				}
			}

			for (int i = 0; i < 10; i++) {
				if (roomState.Inventory.hasSlotContent (i)) {
					Manager.DrawManager.drawSprite (Manager.DrawManager.Textures.get (DrawManagerImpl.TextureName.Icons), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsInventory [i], Manager.DrawManager.getIconSource (roomState.Inventory.getSlotContent (i).IconId), Layer);
					Manager.DrawManager.drawText (Manager.DrawManager.Fonts.get (DrawManagerImpl.FontName.TooltipText), roomState.Inventory.getSlotContent (i).Level.ToString (), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsInventory [i] + new Vector2 (25f, 25f), Color.White, Layer);
				}
			}

			for (int i = 0; i < 15; i++) {
				if (roomState.SkillTree.hasSlotContent(i)) {
					Manager.DrawManager.drawSprite (Manager.DrawManager.Textures.get (DrawManagerImpl.TextureName.Icons), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsTree [i], Manager.DrawManager.getIconSource (roomState.SkillTree.getSlotContent (i).IconId), Layer);
					// A filled tree slot that is not available gets a 30 x 30 black overlay at 80
					// percent opacity, made by scaling the white pixel texture.
					if (!roomState.SkillTree.isAvailable (i)) {
						Manager.DrawManager.drawSpriteExt (Manager.DrawManager.Textures.get (DrawManagerImpl.TextureName.WhitePixel), Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsTree [i], null, new Color (0f, 0f, 0f, 0.8f), 0f, Vector2.Zero, new Vector2 (30f, 30f), SpriteEffects.None, Layer);
					}
				}
			}
		}

		/// <summary>
		/// Gives the room-name colour for rooms 0 to 4. Any other id falls back to the same brown
		/// used for allowed level labels.
		/// </summary>
		static Color roomIdToColor(int roomId) {
			switch (roomId) {
			case 0:
				return new Color(49, 63, 77);
			case 1:
				return new Color(79, 47, 61);
			case 2:
				return new Color(64, 77, 55);
            case 3:
                return new Color(117, 46, 39);
            case 4:
                return new Color(185, 135, 0);
			default:
				return new Color(113, 70, 63);
			}
		}

		private void slideSell (bool open)
		{
			// Acts only when the requested direction differs from the current one. Repeated
			// requests in the same direction neither restart nor reset the slide.
			if (openingInterpolationSell != open) {
				this.activeInterpolationSell = true;
				this.openingInterpolationSell = open;
				if (openingInterpolationSell) {
					// The chosen interpolation is reset so it replays from its start, and update
					// then advances it until it ends.
					this.interpolationSellOpen.reset ();
				} else {
					this.interpolationSellClose.reset ();
				}
			}
		}

        public void shakeMenu()
        {
            // Restarts the shake sequence, which update then advances frame by frame.
            shake.reset();
        }
	}
}
