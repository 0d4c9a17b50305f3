/*
 * Draws one room's skill panel from the current game state and runs the small animations attached
 * to it. update() watches the GUI manager's drag state to open or close the sell button. It also
 * advances that slide and the shake, and asks for the accumulated-info tooltip while that area is
 * hovered. doDraw() runs only when the parent GuiSkillMenu and the interface are visible. It lays
 * out every sprite and text relative to Parent.BodilyPart.Position, then overlays skill icons
 * through drawSkills(). The price tag rectangles it records and the hover flags other code sets
 * are the state it shares with the outside.
 */
using System;
using LORDELOR.agent;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;

namespace TheLootCastle.lib.agent.gui.skillmenu {
    public class VisualSkillMenu : Visual {
        /// <summary>
        /// Looked up again on every access, so each draw shows the room as it stands in the current
        /// game state; roomId must be a valid index into Rooms.
        /// </summary>
        private RoomState roomState {
            get {
                return Manager.GameStateManager.CurrentGameState.Rooms [roomId];
            }
        }
        
        /// <summary>
        /// Horizontal travel of the sell button and its title in pixels: the slide's Current value
        /// scales it, so a Current of 1 shifts them 100 px right and 0 leaves them in place.
        /// </summary>
        const float slidingSellOffsetX = 100;
        
        /// <summary>
        /// Static source regions in the Interface texture; several are shifted at draw time with
        /// Util.translateRectangle to pick hover, rarity, rank or locked variants.
        /// </summary>
        private static Rectangle sourceBackground = new Rectangle (218, 0, 286, 576);
        private static Rectangle sourceOverlay = new Rectangle (505, 0, 311, 462);
        private static Rectangle sourceHeadBackground = new Rectangle (0, 232, 187, 87);
        /// <summary>
        /// Per instance rather than static because its row depends on roomId, set in the
        /// constructor.
        /// </summary>
        private Rectangle sourceHead;
        private static Rectangle sourceTitle = new Rectangle (0, 319, 208, 28);
        private static Rectangle sourceLevel = new Rectangle (0, 347, 68, 30);
        private static Rectangle sourceMoneyLeft = new Rectangle (68, 347, 8, 28);
        private static Rectangle sourceMoneyMiddle = new Rectangle (76, 347, 77, 28);
        private static Rectangle sourceMoneyRight = new Rectangle (153, 347, 8, 28);
        private static Rectangle sourceLottery = new Rectangle (44, 0, 58, 58);
        private static Rectangle sourceUnlock = new Rectangle (44, 116, 58, 58);
        private static Rectangle sourceSell = new Rectangle (102, 174, 58, 58);
        private static Rectangle sourceRank = new Rectangle (0, 1, 44, 30);
        private static Rectangle sourceSlot = new Rectangle (0, 694, 58, 58);
        private static Rectangle sourceInventorySlot = new Rectangle (116, 694, 44, 44);
        private static Rectangle sourceSkeleton = new Rectangle (146, 58, 51, 73);
        private static Rectangle sourceProgress = new Rectangle (0, 377, 13, 309);
        private static Rectangle sourceProgressInner = new Rectangle (13, 377, 13, 309);
        
        /// <summary>
        /// Hover flags are public and are set from outside; doDraw reads them to choose the hovered
        /// sprite variant, and resetHover clears them all.
        /// </summary>
        public bool IsHoverSkillRotation = false;
        public bool IsHoverSell = false;
        public bool IsHoverUnlock = false;
        public bool IsHoverAccumulatedInfo = false;

        private int roomId;
        /// <summary>
        /// Screen rectangles of the two price tags, rebuilt on every visible draw, so they reflect
        /// the last frame drawn and keep their old value while the panel is hidden.
        /// </summary>
        private Rectangle currentUnlockMoneyLayerSource;
        private Rectangle currentLotteryMoneyLayerSource;
        public Rectangle CurrentUnlockMoneyLayerSource { get {
            return currentUnlockMoneyLayerSource;
        } }
        public Rectangle CurrentLotteryMoneyLayerSource { get {
            return currentLotteryMoneyLayerSource;
        } }

        /// <summary>
        /// Two separate stacks for the sell slide; openingInterpolationSell picks which one is
        /// current, and activeInterpolationSell says whether update() should still advance it.
        /// </summary>
        private InterpolationStack interpolationSellOpen;
        private InterpolationStack interpolationSellClose;
        private bool activeInterpolationSell;
        private bool openingInterpolationSell;
        /// <summary>
        /// Starts true so the first non-lottery drag seen in update() opens the sell button; it is
        /// cleared while that drag lasts so the open is triggered once, not every frame.
        /// </summary>
        private bool dragEnded = true;
        /// <summary>
        /// Drives ShakePositionOffset; shakeMenu restarts it from the start of its value list.
        /// </summary>
        private InterpolationStack shake;

        public VisualSkillMenu(int roomId): base(new BasicProperties(DrawManagerImpl.TextureName.Interface,
                                                                     DrawManagerImpl.Layer.Interface_SkillMenu_0)) {
            this.roomId = roomId;

            // Opening runs 0 towards the values 1.1, 0.95, 1.05, 1, and closing runs 1 towards
            // 1.1, 0, so the button settles fully out and fully back in after its overshoots.
            interpolationSellOpen = new InterpolationStack(0, new float[]{ 0.05F, 0.01F, 0.005F, 0.001F }, 16, new float[]{ 1.1F, 0.95F, 1.05F, 1 });
            interpolationSellClose = new InterpolationStack(1, new float[]{ 0.02F, 0.1F }, 16, new float[]{ 1.1F, 0 });
            activeInterpolationSell = false;
            openingInterpolationSell = false;

            // The values alternate in sign and shrink towards 0, giving a damped side-to-side
            // wobble.
            shake = new InterpolationStack(0, 0.4F, new float[]{ 1, -1, 0.8f, -0.8f, 0.4f, -0.4f, 0.1f, -0.1f, 0});
            // Moved to its end at once so a new panel does not shake until shakeMenu is called.
            shake.setToEnd();

            // Picks the head image by room, counting rows upward: roomId 4 reads y 0 and roomId 0
            // reads y 4 * 208 = 832.
            sourceHead = new Rectangle (813, (4 - roomId) * 208, 258, 208);
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);

            // Opens only at the start of a drag of a skill that did not come from the lottery;
            // dragEnded then stays false for the rest of that drag.
            if (Manager.GuiManager.IsDraggingSkill && !Manager.GuiManager.DraggedReferenceWasLottery && dragEnded) {
                slideSell(true);
                dragEnded = false;
            } else if (!Manager.GuiManager.IsDraggingSkill || Manager.GuiManager.DraggedReferenceWasLottery) {
                if (!dragEnded) {
                    slideSell(false);
                }
                dragEnded = true;
            }
            
            // Only the stack matching the current direction advances, and it stops being stepped
            // once it reports IsEnded.
            if (activeInterpolationSell) {
                // Prefetch
                InterpolationStack stack = openingInterpolationSell ? interpolationSellOpen : interpolationSellClose;
                stack.update(gameTime);
                if (stack.IsEnded) {
                    activeInterpolationSell = false;
                }
            }

            // Requested on every update while the flag holds, so the tooltip follows the hover
            // state each frame.
            if (IsHoverAccumulatedInfo) {
                Manager.GuiManager.Tooltips.showAccumulatedInfoTooltip(this.roomId);
            }

            // Stepped every frame even when the panel is hidden, so a shake started while hidden
            // still runs out.
            shake.update(gameTime);
        }
        
        public override void doDraw(GameTime gameTime) {
            // Parent must be a GuiSkillMenu or this cast throws; nothing is drawn while the menu
            // or the whole interface is hidden.
            if (((GuiSkillMenu)Parent).IsVisible && Manager.GuiManager.InterfaceVisible) {
                // Prefetch
                InterpolationStack stack = openingInterpolationSell ? interpolationSellOpen : interpolationSellClose;
            
                // Sell button:
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(30, 497) + new Vector2(slidingSellOffsetX * stack.Current, 0), sourceTitle, Layer);
                // Hovering swaps in the sprite 58 px to the right in the texture.
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(200, 481) + new Vector2(slidingSellOffsetX * stack.Current, 0), Util.translateRectangle(sourceSell, IsHoverSell ? new Point(58, 0) : Point.Zero), Layer);

                // Background slide:
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position, sourceBackground, Layer);
            
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-105, 50), sourceHeadBackground, Layer);

                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-125, 165), sourceTitle, Layer);
                SpriteFont font = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.SkillMenu);
                string text = roomState.RoomName;
                // Centres the room name in a 204 px wide field: a name measuring 100 px gets
                // offsetX 52 and starts at x -73.
                float offsetX = (204 - font.MeasureString(text).X) / 2;
                Manager.DrawManager.drawText(font, text,
                                             Parent.BodilyPart.Position + new Vector2(-125 + offsetX, 167),
                                             roomIdToColor(roomId), Layer);

                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(15, 212), sourceSkeleton, Layer);

                // Levels
                for (int i = 0; i < 5; i++) {
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(270, 22 + i * 75), sourceLevel, Layer);

                    SpriteFont font0 = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.SkillMenu);
                    string text0 = (roomState.SkillTree.RangeMin + i).ToString();
                    // Subtracting the measured width right-aligns the number at x 332, so labels
                    // of one or two digits end at the same edge.
                    float offsetX0 = font0.MeasureString(text0).X;
                    // Red when a skill is being dragged and skillLevelAllowedInLine rejects its
                    // level for row i; brown when nothing is dragged or the row accepts it.
                    Manager.DrawManager.drawText(font0, text0,
                                                 Parent.BodilyPart.Position + new Vector2(332 - offsetX0, 25 + i * 75), 
                                                 Manager.GuiManager.DraggedSkill == null || (Manager.GuiManager.DraggedSkill != null && roomState.SkillTree.skillLevelAllowedInLine(Manager.GuiManager.DraggedSkill.Level, i)) ? new Color(113, 70, 63) : new Color(144, 10, 0), Layer);
                }

                // Overlay:
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-9, -5), sourceOverlay, Layer);

                // Skills
                for (int i = 0; i < 15; i++) {
                    // A rarity of -1 marks an empty slot, which keeps the plain slot sprite.
                    int rarity = -1;
                    if (roomState.SkillTree.hasSlotContent(i)) {
                        rarity = (int) roomState.SkillTree.getSlotContent(i).SkillRarity;
                    }

                    // Column is i % 3 and row is i / 3: slot 7 sits in column 1, row 2, at (148,
                    // 158).
                    Vector2 slotPosition = new Vector2(83 + i % 3 * 65, 8 + i / 3 * 75);
                    Rectangle source = sourceSlot;
                    if (rarity >= 0) {
                        // Each rarity takes a 58 px high row below the empty sprite, so rarity 0
                        // moves the source down 58 px and rarity 2 down 174 px.
                        source = Util.translateRectangle(source, new Point(0, (rarity + 1) * 58));
                    }
                    if (!roomState.SkillTree.isAvailable(i)) {
                        // Locked slots use the variant 58 px to the right, whether empty or
                        // filled.
                        source = Util.translateRectangle(source, new Point(58, 0));
                    }
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + slotPosition, source, Layer);

                    // Rank badges appear only on available slots, one 30 px high row per rank
                    // value.
                    if (roomState.SkillTree.isAvailable(i)) {
                        Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + slotPosition + new Vector2(7, 40), Util.translateRectangle(sourceRank, new Point(0, roomState.SkillTree.getSlotRank(i) * 30)), Layer);
                    }
                }

                // Progess
                Vector2 sProgressPosition = new Vector2(273, 16);
                // Height is 301 px times the fraction RankSum / 20 passed through Util.forceFloat
                // with bounds 0 and 1, plus 3: RankSum 10 gives (int)150.5 + 3 = 153 px. The frame
                // sprite is drawn after it on top.
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + sProgressPosition, 
                                               new Rectangle(sourceProgressInner.X, sourceProgressInner.Y, sourceProgressInner.Width, (int)(301 * Util.forceFloat(roomState.SkillTree.RankSum / 20f, 0, 1)) + 3 /* force higer value to keep rounded 3D stile */), 
                                               Layer);
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + sProgressPosition, sourceProgress, Layer);


                // Lotery draws
                for (int i = 0; i < 3; i++) {
                    int rarity = -1;
                    if (roomState.Lottery.hasOffering(i)) {
                        rarity = (int) roomState.Lottery.getOffering(i).SkillRarity;
                    }
                    
                    Rectangle source = sourceSlot;
                    if (rarity >= 0) {
                        source = Util.translateRectangle(source, new Point(0, (rarity + 1) * 58));
                    }
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2( 20 + i * 63, 397), source, Layer);
                }

                // Skill rotation button:
                SpriteFont font1 = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.SkillMenu);
                string price = roomState.Lottery.SkillRotationCost.ToString();
                // The tag is the price width plus 40 px of padding.
                float tWidth = font1.MeasureString(price).X + 40;
                // The reroll tag grows rightward from x 250: an 8 px left cap, whole 77 px middle
                // tiles, a cut middle piece for the rest, then an 8 px right cap.
                Vector2 htlWholeOrigin = Parent.BodilyPart.Position + new Vector2(250, 412);

                // Background:
                Manager.DrawManager.drawSprite(Texture, htlWholeOrigin,
                                               sourceMoneyLeft, Layer);
                // Number of whole middle tiles that fit: a tWidth of 140 gives 1.
                int htln = (int) Math.Floor(tWidth / sourceMoneyMiddle.Width);
                for (int i = 0; i < htln; i++) {
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(258 + i * sourceMoneyMiddle.Width, 412),
                                                   sourceMoneyMiddle, Layer);
                }
                if (tWidth - 8 - 8 > sourceMoneyMiddle.Width * htln) {
                    // The cut piece takes what is left after whole tiles and both 8 px caps: with
                    // tWidth 140 that is 140 - 77 - 16 = 47 px. The right cap then starts at 250 +
                    // 140 - 8 = 382, so the tag spans exactly 140 px.
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(258 + htln * sourceMoneyMiddle.Width, 412),
                                                   new Rectangle(sourceMoneyMiddle.X, sourceMoneyMiddle.Y, ((int) tWidth) - sourceMoneyMiddle.Width * htln - 8 - 8, sourceMoneyMiddle.Height), Layer);
                }
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(250 + tWidth - 8, 412),
                                               sourceMoneyRight, Layer);
                
                // Layer region:
                currentLotteryMoneyLayerSource = new Rectangle((int) htlWholeOrigin.X, (int) htlWholeOrigin.Y, sourceMoneyLeft.Width + htln * sourceMoneyMiddle.Width + sourceMoneyRight.Width, sourceMoneyMiddle.Height);

                // Text:
                Manager.DrawManager.drawText(font1, price, Parent.BodilyPart.Position  + new Vector2(275, 414), new Color(255, 169, 33), Layer);

                // Button:
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(215, 397 ),
                                               Util.translateRectangle(sourceLottery, IsHoverSkillRotation ? new Point(0, 58) : Point.Zero), Layer);

                // Unlock button:
                SpriteFont font2 = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.SkillMenu);
                string price2 = roomState.SkillTree.UnlockBuyPrice.ToString();
                // Measured with font1, fetched from the same font name as font2.
                float tWidth1 = font1.MeasureString(price2).X + 40;
                // The unlock tag is anchored on its right: its left edge sits at 30 - tWidth1, so
                // a price 10 px wider moves the left cap and text 10 px left.
                Vector2 htlWholeOrigin1 = Parent.BodilyPart.Position + new Vector2(-tWidth1 + 30, 330);

                // Background:
                float leftOffsetA = 30;
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-tWidth1 + leftOffsetA, 330),
                                               sourceMoneyLeft, Layer);
                // Same whole-tile count as the reroll tag. Here the leftover middle piece spans
                // the full remainder, with no cap widths subtracted.
                int htln1 = (int) Math.Floor(tWidth1 / sourceMoneyMiddle.Width);
                for (int i = 0; i < htln1; i++) {
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-tWidth1 + leftOffsetA + 8 + i * sourceMoneyMiddle.Width, 330),
                                                   sourceMoneyMiddle, Layer);
                }
                if (tWidth1 > sourceMoneyMiddle.Width * htln1) {
                    int width0 = ((int) tWidth1) - sourceMoneyMiddle.Width * htln1;
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-tWidth1 + leftOffsetA + 8 + htln1 * sourceMoneyMiddle.Width, 330),
                                                   new Rectangle(sourceMoneyMiddle.X, sourceMoneyMiddle.Y, width0, sourceMoneyMiddle.Height), Layer);
                }
                // The right cap stays at x 50 whatever the price width, and its source is widened
                // 15 px to the left in the texture to draw a longer end piece.
                int rightOffset = 15; 
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(50, 330),
                                               new Rectangle(sourceMoneyRight.X - rightOffset, sourceMoneyRight.Y, sourceMoneyRight.Width + rightOffset, sourceMoneyRight.Height), Layer);
                
                // Layer region:
                currentUnlockMoneyLayerSource = new Rectangle((int) htlWholeOrigin1.X, (int) htlWholeOrigin1.Y, sourceMoneyLeft.Width + htln1 * sourceMoneyMiddle.Width + sourceMoneyRight.Width, sourceMoneyMiddle.Height);

                // Text:
                Manager.DrawManager.drawText(font2, price2, Parent.BodilyPart.Position + new Vector2(-tWidth1 + 30 + 13, 332), new Color(255, 169, 33), Layer);
            
                // Button:
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(5, 315),
                                               Util.translateRectangle(sourceUnlock, IsHoverUnlock ? new Point(0, 58) : Point.Zero), Layer);

                // Inventory draws
                for (int i = 0; i < 10; i++) {
                    int rarity = -1;
                    if (roomState.Inventory.hasSlotContent(i)) {
                        rarity = (int) roomState.Inventory.getSlotContent(i).SkillRarity;
                    }
                    
                    Rectangle source = sourceInventorySlot;
                    if (rarity >= 0) {
                        // Inventory slot sprites are 44 px high, so rarity rows step by 44 instead
                        // of 58.
                        source = Util.translateRectangle(source, new Point(0, (rarity + 1) * 44));
                    }
                    Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2( 31 + (i % 5) * 45, 465 + (i / 5) * 45), source, Layer);
                }

                // Head
                Manager.DrawManager.drawSprite(Texture, Parent.BodilyPart.Position + new Vector2(-150, -30), sourceHead, Layer);

                // Draw skills
                drawSkills();
            }
        }

        /// <summary>
        /// Clears every hover flag at once, so a hover stays false until outside code sets it
        /// again.
        /// </summary>
        public void resetHover() {
            IsHoverSkillRotation = false;
            IsHoverSell = false;
            IsHoverUnlock = false;
            IsHoverAccumulatedInfo = false;
        }
        
        /// <summary>
        /// Draws icons from the Icons texture at positions from GuiSkillMenu's static origin
        /// tables, which must hold at least 3, 10 and 15 entries. A skill's level goes 25 px down
        /// and right of its icon's origin.
        /// </summary>
        void drawSkills() {
            // Lottery
            for (int i = 0; i < 3; i++) {
                // Empty lottery, inventory and tree slots are skipped, leaving only the frame
                // drawn in doDraw.
                if (roomState.Lottery.hasOffering(i)) {
                    Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Icons),
                                                   Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsLottery[i], 
                                                   Manager.DrawManager.getIconSource(roomState.Lottery.getOffering(i).IconId), Layer);
                    Manager.DrawManager.drawText(Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), 
                                                 roomState.Lottery.getOffering(i).Level.ToString(),
                                                 Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsLottery[i] + new Vector2(25 , 25),
                                                 Color.White, Layer
                                                );
                }
            }

            // Inventory
            for (int i = 0; i < 10; i++) {
                if (roomState.Inventory.hasSlotContent(i)) {
                    Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Icons),
                                                   Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsInventory[i], 
                                                   Manager.DrawManager.getIconSource(roomState.Inventory.getSlotContent(i).IconId), Layer);
                    Manager.DrawManager.drawText(Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText), 
                                                 roomState.Inventory.getSlotContent(i).Level.ToString(),
                                                 Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsInventory[i] + new Vector2(25 , 25),
                                                 Color.White, Layer
                                                );
                }
            }

            // Tree
            for (int i = 0; i < 15; i++) {
                if (roomState.SkillTree.hasSlotContent(i)) {
                    Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Icons),
                                                   Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsTree[i], 
                                                   Manager.DrawManager.getIconSource(roomState.SkillTree.getSlotContent(i).IconId), Layer);
                    // Locked tree slots that hold a skill get the WhitePixel texture scaled by 30
                    // on each axis, drawn black at 80% alpha to dim the icon.
                    if (!roomState.SkillTree.isAvailable(i)) {
                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.WhitePixel), 
                                                          Parent.BodilyPart.Position + GuiSkillMenu.SkillOriginsTree[i],
                                                          null,
                                                          new Color(0, 0, 0, 0.8f), 0, Vector2.Zero, new Vector2(30, 30), SpriteEffects.None, Layer);
                    }
                }
            }
        }

        /// <summary>
        /// Title colour per room; ids outside 0 to 4 fall back to the brown also used for the level
        /// numbers.
        /// </summary>
        private static Color roomIdToColor(int roomId) {
            switch (roomId) {
            case 0: return new Color(49, 63, 77);
            case 1: return new Color(79, 47, 61);
            case 2: return new Color(64, 77, 55);
            case 3: return new Color(117, 46, 39);
            case 4: return new Color(185, 135, 0);
            default: return new Color(113, 70, 63);
            }
        }

        /// <summary>
        /// Does nothing when asked for the direction already set, so repeated calls do not restart
        /// the slide. A change of direction restarts the new stack from its start value rather than
        /// from where the other stopped.
        /// </summary>
        private void slideSell(bool open) {
            if (openingInterpolationSell != open) {
                activeInterpolationSell = true;
                openingInterpolationSell = open;
                if (openingInterpolationSell) {
                    interpolationSellOpen.reset();
                } else {
                    interpolationSellClose.reset();
                }
            }
        }

        /// <summary>
        /// Restarts the damped wobble from its first value; calling again mid-shake starts it over.
        /// </summary>
        public void shakeMenu() {
            shake.reset();
        }

        /// <summary>
        /// Horizontal offset of up to 5 px in either direction, scaled from the shake's Current
        /// value; it is 0 once the shake has run out.
        /// </summary>
        public Vector2 ShakePositionOffset { get {
            return new Vector2(5 * shake.Current, 0);
        } }
    }
}
