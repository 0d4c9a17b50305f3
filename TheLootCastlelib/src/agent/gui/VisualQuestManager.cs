/*
 * Draws the quest menu panel for a GuiQuestManager parent, which supplies visibility, the active
 * tab, page numbers, and hover and focus state, while quest data comes from the game state's quest
 * lists. Each frame doDraw paints the background and then one of two tabs. The story tab shows an
 * illustration strip, eight lines of story text, and three story quest icons with stars and a
 * hover tooltip. The stat tab shows a 4 by 4 page of skull buttons with marks and rating stars,
 * plus a tooltip for the focused skull; both tabs show the headline, the two tab buttons and the
 * page arrows. Buttons and skulls scale through pop effects that pop starts and update advances,
 * indexed 0 stat button, 1 story button, 2 left arrow, 3 right arrow, and 4 plus the slot number
 * for skulls.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.agent.visual;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game;
using Microsoft.Xna.Framework.Graphics;

namespace TheLootCastle.lib.agent.gui
{
    public class VisualQuestManager : Visual
    {
        // Source
        public Rectangle SourceQuestManager = new Rectangle(457, 604, 340, 625);
        /// <summary>
        /// The three arrow states lie side by side in the interface texture, 33 px apart.
        /// </summary>
        public Rectangle SourceArrowButton = new Rectangle(457, 1229, 33, 34);
        public Rectangle SourceArrowButtonHighlight = new Rectangle(490, 1229, 33, 34);
        public Rectangle SourceArrowButtonDeactive = new Rectangle(523, 1229, 33, 34);
        public Rectangle SourceStatisticalButton = new Rectangle(537, 546, 56, 58);
        public Rectangle SourceStatisticalButtonHighlight = new Rectangle(593, 546, 56, 58);
        public Rectangle SourceStoryButton = new Rectangle(649, 546, 56, 58);
        public Rectangle SourceStoryButtonHighlight = new Rectangle(705, 546, 56, 58);
        public Rectangle SourceStarEmpty = new Rectangle(537, 519, 27, 27);
        public Rectangle SourceStarFull = new Rectangle(564, 519, 27, 27);
        public Rectangle SourceSkull = new Rectangle(591, 491, 49, 55);
        public Rectangle SourceSkullHighlighted = new Rectangle(640, 491, 49, 55);
        /// <summary>
        /// Top-left cell of a grid of skull marks, five per row; getSkullMarkIndex picks the cell
        /// from the quest number.
        /// </summary>
        public Rectangle SourceSkullMark = new Rectangle(797, 1047, 49, 55);
        /// <summary>
        /// Top strip of a column of story illustrations, one 300 px tall strip per story page.
        /// </summary>
        public Rectangle SourceStoryBackground = new Rectangle(1080, 0, 325, 300);
        public Rectangle SourceIconBackground = new Rectangle(0, 753, 58, 58);


        // Area
        public Vector2[] AreaSkullOffset = new Vector2[16];
        public Vector2 AreaStatQuestOffset = new Vector2(175, 102);
        public Vector2 AreaStoryQuestOffset = new Vector2(240, 102);
        public Vector2 AreaPageLeftOffset = new Vector2(-12, 308);
        public Vector2 AreaPageRightOffset = new Vector2(318, 308);
        public Vector2 AreaIconOffset = new Vector2(299, 403);
        public Vector2 AreaIconOffsetOffset = new Vector2(297 - 227, 403 - 403);

        // Special Effects
        private VisualPopEffect[] popEffects;

        // Stage labels for the progression-aware tooltip ("<next star number> Star: ")
        private string[] stageLabels = { "1st", "2nd", "3rd" };

        private bool showsStoryQuests { get { return (Parent as GuiQuestManager).ShowsStoryQuests; } }
        /// <summary>
        /// Reads the page of whichever tab is shown, because the parent keeps separate story and
        /// stat page numbers.
        /// </summary>
        private int page { get { return showsStoryQuests ? (Parent as GuiQuestManager).StoryPage : (Parent as GuiQuestManager).StatPage; } }
        private QuestManager.Quest[] statQuests { get { return Manager.GameStateManager.Quests.NonStoryQuests; } }
        private QuestManager.Quest[] storyQuests { get { return Manager.GameStateManager.Quests.StoryQuests; } }

        /// <summary>
        /// Registers on the interface texture at the quest-menu layer.
        /// </summary>
        public VisualQuestManager() : base(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_QuestMenu))
        {
            for (int j = 0; j < 4; j++)
            {
                for (int i = 0; i < 4; i++)
                {
                    int index = j * 4 + i;
                    // Slots step 70 px in both directions from (40, 187), so slot 5 (row 1, column
                    // 1) lands at (110, 257).
                    AreaSkullOffset[index] = new Vector2(40 + i * 70, 187 + j * 70);
                }
            }

            // Sized from the stat quest count, so the quest lists must already be loaded when this
            // is constructed: four button effects plus one per stat quest, while skull drawing
            // reads only indices 4 plus the slot (0 to 15).
            popEffects = new VisualPopEffect[(4 + statQuests.Length)];
            for (int i = 0; i < popEffects.Length; i++)
            {
                this.popEffects[i] = new VisualPopEffect(1.15f, 0.04f);
            }
        }

        public void pop(int index)
        {
            // Uses the index scheme of the effect array; an index past its length throws.
            this.popEffects[index].showEffect();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            // There is no visibility check here, so effects keep advancing whenever update is
            // called, even while the panel is not drawn.
            foreach (VisualEffect popEffect in this.popEffects)
            {
                popEffect.update(gameTime);
            }
        }

        public override void doDraw(GameTime gameTime)
        {
            // Nothing is drawn unless the parent panel is open and the whole interface is shown.
            if ((Parent as GuiQuestManager).IsVisible && Manager.GuiManager.InterfaceVisible)
            {
                var questManager = Parent as GuiQuestManager;


                // Intialize offsets
                var pos = Parent.BodilyPart.Position;
                // Half sizes serve as the draw origin and are also added to the position, so
                // sprites scale around their centre while their unscaled top-left stays at the
                // area offset.
                var halfArrowSourceSize = new Vector2(SourceArrowButton.Width / 2f, SourceArrowButton.Height / 2f);
                // Integer halves are exact here (28 and 29); the story button reuses this value
                // because it has the same 56 by 58 size.
                var halfStatButtonSourceSize = new Vector2(SourceStatisticalButton.Width / 2, SourceStatisticalButton.Height / 2);
                var halfSkullSourceSize = new Vector2(SourceSkull.Width / 2f, SourceSkull.Height / 2f); ;

                // Draw quest manager background
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                  pos, new Rectangle?(this.SourceQuestManager), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);

                /* draw story text area and story quest icons on the story tab */
                if (showsStoryQuests)
                {
                    // Story text area
                    Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                      pos + new Vector2(7, 177),
                                                      new Rectangle?(Util.translateRectangle(SourceStoryBackground, new Point(0, SourceStoryBackground.Height * this.page))),
                                                      Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);

                    // Story text
                    const int offset = 25;
                    var currentOffset = new Vector2(8, 170);
                    for (int i = 0; i < 8; i++)
                    {
                        var font = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.Story);
                        // Story texts are stored eight per page in one flat array.
                        string text = Manager.GameStateManager.Quests.StoryTexts[page * 8 + i];
                        var size = font.MeasureString(text);

                        currentOffset += new Vector2(0, offset + ((i == 4) ? 70 : 0));

                        // 162 minus half the text width plus the x offset of 8 centres each line
                        // on x 170, the middle of the 340 px wide panel.
                        Manager.DrawManager.drawText(font,
                                                    text,
                                                    pos + new Vector2(162 - size.X / 2f, 0) + currentOffset,
                                                    new Color(255, 210, 122), this.Layer);
                    }

                    // Story Progress
                    int progess = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        // Icons step 70 px (58 px background plus a 12 px gap) from x 70, so they
                        // sit at 70, 140 and 210.
                        Vector2 offsetPos = this.Parent.BodilyPart.Position + new Vector2((SourceIconBackground.Width + 12) * i + 70, 296);

                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                          offsetPos, new Rectangle?(SourceIconBackground), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);

                        // Three story quests per page, taken in order from the flat list.
                        var currentQuest = Manager.GameStateManager.Quests.StoryQuests[page * 3 + i];
                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Icons),
                                                          offsetPos + new Vector2(14, 13),
                                                          new Rectangle?(Manager.DrawManager.getIconSource(currentQuest.IconId)), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);
       
                        // A stage of 0 or higher counts as reached; this count drives the two side
                        // stars below.
                        if (currentQuest.CurrentStage >= 0)
                            progess += 1;

                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                          offsetPos + new Vector2(16, 35), new Rectangle?(currentQuest.CurrentStage >= 0 ? SourceStarFull : SourceStarEmpty), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);
                    }

                    // Story Stars
                    if (!questManager.IsLastPage)
                    {
                        // Two stars stacked 24 px apart: the first fills once one of the page's
                        // three quests is reached, the second once two are.
                        Vector2 offsetPos = this.Parent.BodilyPart.Position + new Vector2(290, 298);

                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                          offsetPos, new Rectangle?(progess >= 1 ? SourceStarFull : SourceStarEmpty), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);
                        Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                          offsetPos + new Vector2(0, 24), new Rectangle?(progess >= 2 ? SourceStarFull : SourceStarEmpty), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);
                    }

                    // Draw quest tooltip on umlock section
                    if (questManager.HoveredStoryQuest >= 0 && questManager.HoveredStoryQuest < 3)
                    {
                        // The hovered value is the slot 0 to 2 on the current page, offset by
                        // three quests per page like the icons; with showReward left false, no
                        // reward line is drawn.
                        this.drawQuestText(Manager.GameStateManager.Quests.StoryQuests[page * 3 + questManager.HoveredStoryQuest], "Progress: ", "Reward: ");
                    }
                }

                /* writes section name : "Unlock Quests", "Story Quests" */
                var titleFont = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.SkillMenu);
                string headline = showsStoryQuests ? "Story Quests" : "Unlock Quests";
                var headlineOffset = new Vector2(145, 70);
                Manager.DrawManager.drawText(titleFont, headline, pos + headlineOffset, new Color(119, 83, 80), this.Layer);


                // Stat Quests Button
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                  pos + AreaStatQuestOffset + halfStatButtonSourceSize, new Rectangle?(!Manager.GuiManager.MenuOrDialogVisible && Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_StatQuests_Hover) ? SourceStatisticalButtonHighlight : SourceStatisticalButton),
                                                  Color.White, 0, halfStatButtonSourceSize, new Vector2(this.popEffects[0].Current), SpriteEffects.None, this.Layer);

                // Story Quests Button
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                  pos + AreaStoryQuestOffset + halfStatButtonSourceSize, new Rectangle?(!Manager.GuiManager.MenuOrDialogVisible && Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_StoryQuests_Hover) ? SourceStoryButtonHighlight : SourceStoryButton),
                                                  Color.White, 0, halfStatButtonSourceSize, new Vector2(this.popEffects[1].Current), SpriteEffects.None, this.Layer);

                // Page Arrows
                Rectangle source = SourceArrowButton;
                // The left arrow is greyed on the first page, and hover highlighting is suppressed
                // while a menu or dialog is visible.
                if (questManager.IsFirstPage)
                    source = SourceArrowButtonDeactive;
                else if (!Manager.GuiManager.MenuOrDialogVisible && Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_PageLeft_Hover))
                    source = SourceArrowButtonHighlight;

                // The same arrow sprite serves both arrows, mirrored for the left one.
                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface), pos + AreaPageLeftOffset + halfArrowSourceSize, new Rectangle?(source), Color.White,
                                                  0, halfArrowSourceSize, new Vector2(this.popEffects[2].Current), SpriteEffects.FlipHorizontally, this.Layer);


                source = SourceArrowButton;
                // The right arrow is also greyed when the parent reports no next page available,
                // not only on the last page.
                if (questManager.IsLastPage || !questManager.NextPageAvailable)
                    source = SourceArrowButtonDeactive;
                else if (!Manager.GuiManager.MenuOrDialogVisible && Manager.InputManager.isActive(InputManagerImpl.ActionName.QuestManager_PageRight_Hover))
                    source = SourceArrowButtonHighlight;

                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface), pos + AreaPageRightOffset + halfArrowSourceSize, new Rectangle?(source), Color.White, 
                                                  0, halfArrowSourceSize, new Vector2(this.popEffects[3].Current), SpriteEffects.None, this.Layer);


                // Stat Quests
                if (!showsStoryQuests)
                {

                    // Draw Skulls
                    int baseIndex = page * 16;

                    for (int j = 0; j < 4; j++)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            // index is the slot on the page (0 to 15) and questIndex the position
                            // in the full stat list; for example, slot 3 on page 2 is quest 35.
                            int index = j * 4 + i;
                            // The break below leaves only the current row, but every later row has
                            // higher indices and stops at once too.
                            int questIndex = baseIndex + index;

                            // Skip quest, if missing
                            if (questIndex >= statQuests.Length)
                                break;


                            // Highlight the skull, if focused or activated for showcase tooltip
                            bool showHighlighed = (questManager.FocusedSkull == index) || (questManager.Activated[questIndex]);
                            // Precedence groups this as (hovered with no menu or dialog) or
                            // highlighted, so a focused or activated skull stays highlighted even
                            // while a menu is open.
                            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                              pos + AreaSkullOffset[index] + halfSkullSourceSize, new Rectangle?(!Manager.GuiManager.MenuOrDialogVisible && Manager.InputManager.isActive(questManager.SkullHoverActionNames[index]) || showHighlighed ? SourceSkullHighlighted : SourceSkull),
                                                              Color.White, 0, halfSkullSourceSize, new Vector2(this.popEffects[4 + index].Current), SpriteEffects.None, this.Layer);


                            // Draw Skull Mark
                            var i2 = getSkullMarkIndex(questIndex);

                            // Marks are drawn at the slot's top-left with no centre origin and
                            // unit scale, so they do not follow the skull's pop effect.
                            Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                              pos + AreaSkullOffset[index], new Rectangle?(Util.translateRectangle(SourceSkullMark, new Point(SourceSkullMark.Width * i2.X, SourceSkullMark.Height * i2.Y))), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);

                            // Draw rating stars
                            int progress = questManager.getQuestProgress(questIndex);
                            // A star is full when progress is at least its index, so progress 0
                            // fills the first star, 2 fills all three, and a negative value leaves
                            // all of them empty.
                            for (int k = 0; k < 3; k++)
                            {
                                Manager.DrawManager.drawSpriteExt(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.Interface),
                                                  pos + AreaSkullOffset[index] + new Vector2(-7 + k * 20, 40), new Rectangle?(progress >= k ? SourceStarFull : SourceStarEmpty), Color.White, 0, Vector2.Zero, Vector2.One, SpriteEffects.None, this.Layer);
                            }
                        }
                    }


                    // Quest Tooltip of PlayerQuest Skulls
                    int tooltip_index = questManager.StatPage * 16 + questManager.FocusedSkull;
                    // The focused slot is mapped through the stat page to a quest number and
                    // bounds-checked against the stat quest count before any tooltip is drawn.
                    if (questManager.FocusedSkull >= 0 && tooltip_index >= 0 && tooltip_index < questManager.StatQuestCount)
                    {
                        // Progression-aware label: "<n> Star: " showing the next
                        // star requirement; left empty when all stars are reached.
                        string conditionLabel = "";
                        // Stage -1 gives "1st Star: ", stage 1 gives "3rd Star: ", and from stage
                        // 2 on no label is shown.
                        if (questManager.CurrentQuest.CurrentStage + 1 < this.stageLabels.Length)
                        {
                            conditionLabel = this.stageLabels[questManager.CurrentQuest.CurrentStage + 1] + " Star: ";
                        }
                        this.drawQuestText(questManager.CurrentQuest,
                                           conditionLabel, "Cheat: ", true);
                    }
                }
            }
        }

        private void drawQuestText(QuestManager.Quest quest, string conditionLabel, string rewardLabel, bool showReward = false)
        {
            /* draw skull showcase pupup on tooltip */

            var descriptionTitleFont = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipTitle);
            string descTitle = quest.Name;
            var descTitleOffset = new Vector2(15, 508 + (!showReward ? 10 : 0));

            Manager.DrawManager.drawText(descriptionTitleFont, descTitle, Parent.BodilyPart.Position + descTitleOffset, new Color(219, 183, 180), this.Layer);

            var descriptionFont = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText);
            string desc = quest.Description;
            var descOffset = descTitleOffset + new Vector2(0, 25);

            Manager.DrawManager.drawText(descriptionFont, desc, Parent.BodilyPart.Position + descOffset, new Color(255, 233, 230), this.Layer);


            // Draw cheat and reward
            var cheatFont = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText);
            // Progress and target get digit grouping, and for quests that reset each session the
            // best value is appended without grouping.
            string cheat = conditionLabel + formatThousands(quest.Progress.ToString()) + " / " + formatThousands(quest.NextTarget.ToString()) + (quest.ResetPerSession ? " (best: " + quest.Best + ")" : "");
            var cheatOffset = descOffset + new Vector2(0, 20);

            Manager.DrawManager.drawText(cheatFont, cheat, this.Parent.BodilyPart.Position + cheatOffset, new Color(255, 233, 230), this.Layer);


            if (showReward)
            {
                var rewardFont = Manager.DrawManager.Fonts.get(DrawManagerImpl.FontName.TooltipText);
                string reward = rewardLabel + quest.NextReward;
                var rewardOffset = cheatOffset + new Vector2(0, 20);

                Manager.DrawManager.drawText(rewardFont, reward, this.Parent.BodilyPart.Position + rewardOffset, new Color(227, 85, 70), this.Layer);
            }
        }

        /// <summary>
        /// Walks the characters from the right and puts a space before every group of three, so
        /// "1234567" becomes "1 234 567"; an empty string returns empty.
        /// </summary>
        private static string formatThousands(string value)
        {
            string newString = "";
            int index = 0;

            for (int i = value.Length - 1; i >= 0; i--)
            {
                // index counts the characters added since the last separator.
                if (index == 3)
                {
                    index = 0;
                    newString = " " + newString;
                }

                newString = value.ElementAt(i) + newString;
                index++;
            }

            return newString;
        }

        /// <summary>
        /// Maps a quest number to a cell of the five-column mark grid: quest 7 gives row 1, column
        /// 2, which doDraw multiplies by the mark size to offset the source rectangle.
        /// </summary>
        private Point getSkullMarkIndex(int skullNumber)
        {
            // For non-negative quest numbers this floor matches plain integer division by 5.
            int row = (int)Math.Floor(skullNumber / 5.0f);
            return new Point(skullNumber - (row * 5), row);
        }
    }
}
