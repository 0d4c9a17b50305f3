/*
 * Drives the vertical slide of a room's skill menu and tracks its stacking layer among open menus.
 * show and hide set the layer and call slide, which starts the open or close interpolation. update
 * then moves the body between its start and target Y, and once open it pins the body to the target
 * plus the visual's shake offset. Static positions and skill-slot origin tables are rebuilt by
 * each constructor call and shared by all instances.
 */
using Microsoft.Xna.Framework;
using LORDELOR.managers.gui;
using LORDELOR.agent;
using LORDELOR.common;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.agent.gui.skillmenu
{
    public class GuiSkillMenu : InterfaceElement
    {
        private int roomId;
        private int subLayer;

        private InterpolationStack interpolationOpen;
        private InterpolationStack interpolationClose;
        private bool active;
        private bool isVisible;
        private bool opening;

        /// <summary>
        /// Static, so the latest constructed menu sets these values for every instance.
        /// </summary>
        public static Vector2 TargetPosition;
        private static Vector2 originalPosition;
        public static Vector2[] SkillOriginsTree;
        public static Vector2[] SkillOriginsLottery;
        public static Vector2[] SkillOriginsInventory;

        /// <summary>
        /// Recomputed on each read, so a change to GuiSkillMenuManager.AdditionalOffset also shifts
        /// where the animated slide ends, while TargetPosition keeps the value from construction.
        /// </summary>
        private static float slidingOffsetY
        {
            get { return -680 + GuiSkillMenuManager.AdditionalOffset; }
        }

        public bool IsFullyShown
        {
            // True only after an opening slide finishes; a finished close clears isVisible.
            get { return !active && isVisible; }
        }

        public bool IsVisible
        {
            get { return isVisible; }
        }

        public bool IsOpening
        {
            get { return opening; }
        }

        public int SubLayer
        {
            get { return subLayer; }
        }

        public GuiSkillMenu(int startLayer, int roomId)
            : base("skill_menu", null, new BodilyInterface(238, 772, 287 - 1, 575 + 1), new VisualSkillMenu(roomId))
        {
            originalPosition = BodilyPart.Position;
            TargetPosition = new Vector2(BodilyPart.Position.X, BodilyPart.Position.Y + slidingOffsetY);

            this.roomId = roomId;
            this.subLayer = startLayer;

            interpolationOpen = new InterpolationStack(0f, new float[] { 0.06f, 0.04f, 0.03f, 0.02f, 0.01f, 0.005f }, 16, new float[] { 0.5f, 0.6f, 0.7f, 0.9f, 1.01f, 1f });
            interpolationClose = new InterpolationStack(1f, new float[] { 0.02f, 0.05f }, 16, new float[] { 1.05f, 0f });

            active = false;
            opening = false;
            isVisible = false;

            //SKILLS ORIGINS
            SkillOriginsTree = new Vector2[15];
            for (int i = 0; i < SkillOriginsTree.Length; ++i)
            {
                // Tree slots form 5 rows of 3: i = 7 gives (97 + 65, 21 + 150) = (162, 171).
                SkillOriginsTree[i] = new Vector2(97 + i % 3 * 65, 21 + i / 3 * 75);
            }

            SkillOriginsInventory = new Vector2[10];
            for (int i = 0; i < SkillOriginsInventory.Length; ++i)
            {
                // Inventory slots form 2 rows of 5 on a 45-pixel grid: i = 6 gives (83, 516).
                SkillOriginsInventory[i] = new Vector2((38 + i % 5 * 45), (471 + i / 5 * 45));
            }

            SkillOriginsLottery = new Vector2[]{ new Vector2(34, 410), new Vector2(97, 410), new Vector2(160, 410) };
        }

        public override void reset()
        {
            base.reset();

            active = false;
            opening = false;
            isVisible = false;
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);

            if (active)
            {
                InterpolationStack interpolation = opening ? interpolationOpen : interpolationClose;
                interpolation.update(gameTime);

                // Y starts at 772 and, with AdditionalOffset 0, reaches 772 - 680 = 92 when the
                // interpolated value is 1.
                BodilyPart.Position = new Vector2(BodilyPart.Position.X, originalPosition.Y + slidingOffsetY * interpolation.Current);

                if (interpolation.IsEnded)
                {
                    active = false;
                    if (!opening) isVisible = false;
                }
            }
            else
            {
                if (isVisible)
                {
                    // While idle and visible, the position is set absolutely each frame, so the
                    // shake offset does not build up.
                    BodilyPart.Position = TargetPosition + ((VisualSkillMenu)VisualPart).ShakePositionOffset;
                }
            }
        }

        public void show(int maxWindowCount)
        {
            // A shown menu takes the top layer, maxWindowCount - 1.
            this.subLayer = maxWindowCount - 1;
            slide(true);
        }

        public void hide(int maxWindowCount)
        {
            hide(maxWindowCount, maxWindowCount);
        }

        public void hide(int maxWindowCount, int movedLayer)
        {
            // Only menus above the moved layer step down by one, wrapped by Util.rotateInt over 0
            // to maxWindowCount - 1. The one-argument overload passes maxWindowCount, which leaves
            // any layer below it unchanged.
            if (subLayer > movedLayer)
            {
                subLayer = Util.rotateInt(subLayer, -1, 0, maxWindowCount - 1);
            }

            slide(false);
        }

        private void slide(bool open)
        {
            if (open != opening)
            {
                active = true;
                // Set even when closing, so the menu stays visible until the close interpolation
                // ends.
                isVisible = true;
                opening = open;
                if (opening) interpolationOpen.reset();
                else interpolationClose.reset();
            }
        }
    }
}
