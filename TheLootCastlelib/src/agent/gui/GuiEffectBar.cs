/*
 * Shows a row of hoverable icons for one chosen unit: a first icon for its accumulated info, then
 * one icon per effect the unit lists for the bar. show binds the unit and registers a hover input
 * for each icon. Each update re-centres the row and rebuilds those inputs whenever the icon count
 * changes, and it hides the bar once the unit dies. handleInputs turns a hovered icon into the
 * matching tooltip. hide must run before the unit is dropped, because input removal is skipped
 * while no unit is set.
 */
using System.Collections.Generic;
using System.Linq;
using LORDELOR.agent;
using LORDELOR.managers.gui;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.agent.gui {
    public class GuiEffectBar : InterfaceElement {


        /// <summary>
        /// Anchor the row is centred on: half the screen width, 100 pixels down. It is fixed at
        /// construction.
        /// </summary>
        private Vector2 originalPosition;

        protected LogicalUnit unit;
        /// <summary>
        /// Icon count the current hover inputs were registered for. hide does not clear it, so it
        /// can carry over to the next unit shown.
        /// </summary>
        private int lastEffectCount;


        public bool IsSkeleton {
            get { return unit.UnitType == LogicalUnit.BasicUnitType.Skeleton; }
        }

        public List<LogicalUnit.EffectWrapper> VisibleEffects {
            get { return unit.EffectsVisibleInEffectBar; }
        }

        /// <summary>
        /// One more than the effect count: icon 0 is the accumulated info icon, and icon i from 1
        /// up maps to VisibleEffects[i - 1].
        /// </summary>
        public int IconCount {
            get { return VisibleEffects.Count + 1; }
        }

        /// <summary>
        /// Starts hidden with an empty body; the real position is set by updatePositionAndInputs
        /// once a unit is shown.
        /// </summary>
        public GuiEffectBar()
            : base("effect_bar", null, new BodilyInterface(Vector2.Zero, Point.Zero),
                new VisualEffectBar()) {
            originalPosition = new Vector2(Manager.ScreenManager.RealScreenSize.X/2, 100);

            visible = false;
            lastEffectCount = 0;
        }


        public override void reset() {
            base.reset();
            visible = false;
            lastEffectCount = 0;
        }

        public override void update(GameTime gameTime) {
            base.update(gameTime);
            updatePositionAndInputs();

            // A dead unit hides the bar, which also removes its hover inputs.
            if (unit != null && !unit.IsAlive) {
                hide();
            }
        }

        private void updatePositionAndInputs() {
            // Acts only when the icon count differs from the one the inputs were built for, so an
            // unchanged effect list costs nothing per frame.
            if (unit != null && IconCount != lastEffectCount) {
                BodilyPart.Position = originalPosition;
                if (unit != null) {
                    // The offset of the slot after the last icon, minus one gap, is taken as the
                    // row width; shifting left by half of it centres the row on originalPosition.
                    float totalWidth = VisualEffectBar.getIconPositionOffsetX(IconCount) -
                                       VisualEffectBar.IconGap;
                    float posX = -totalWidth/2;
                    BodilyPart.Position += new Vector2(posX, 0);
                }
                // Unregistering must come before lastEffectCount is updated, because it uses the
                // old count to remove inputs left over when the row shrinks.
                unregisterInputs();
                registerInputs();

                lastEffectCount = IconCount;
            }
        }

        public void show(Agent unit) {
            // Clears the previous unit's inputs first, while that unit is still set.
            hide();
            visible = true;
            this.unit = (LogicalUnit) unit.LogicalPart;
            updatePositionAndInputs();
            // This call is needed because updatePositionAndInputs does nothing when the new unit's
            // icon count equals the count left over from the previous unit.
            registerInputs();
            ((VisualEffectBar) VisualPart).pop();
        }

        public override void hide() {
            visible = false;
            // Must come before clearing unit, since unregisterInputs does nothing without a unit.
            unregisterInputs();
            unit = null;
        }

        public override void handleInputs(GameTime gameTime) {
            base.handleInputs(gameTime);
            // Hover tooltips are suppressed while a skill menu is open.
            if (unit != null && !Manager.GuiManager.IsOneSkillMenuVisible) {
                if (Manager.InputManager.isTemporaryInputActive(getInputName(0))) {
                    Manager.GuiManager.Tooltips.showSingleAccumulatedInfoTooltip(unit.Parent);
                }
                for (int i = 1; i < IconCount; i++) {
                    if (Manager.InputManager.isTemporaryInputActive(getInputName(i))) {
                        // Hovering icon i shows the newest instance of effect i - 1. A wrapper
                        // with no instances shows nothing, and for timed effects the tooltip is
                        // also refreshed.
                        LogicalUnit.EffectWrapper wrapper = VisibleEffects.ElementAt(i - 1);
                        if (wrapper.Instances.Count > 0) {
                            Manager.GuiManager.Tooltips.showEffectTooltip(wrapper.Instances.Last());
                            if (wrapper.Instances.Last().LimitedDuration) {
                                Manager.GuiManager.Tooltips.updateEffectTooltip(wrapper.Instances.Last());
                            }
                        }
                    }
                }
            }
        }


        private void registerInputs() {
            if (unit != null) {
                // One hover-only region per icon, sized to DrawManagerImpl.IconBounds at the
                // icon's drawn position and named by its index.
                for (int i = 0; i < IconCount; i++) {
                    Vector2 position = ((VisualEffectBar) VisualPart).getIconPosition(i);
                    Manager.InputManager.registerTemporaryInput(new PlayerInput(0, getInputName(i),
                        new InputMouse(PlayerInput.UsePressLock.No,
                            new RegionBox((int) position.X, (int) position.Y,
                                DrawManagerImpl.IconBounds.X, DrawManagerImpl.IconBounds.Y), true,
                            InputMouse.MouseEvent.Hovering)));
                }
            }
        }

        private void unregisterInputs() {
            if (unit != null) {
                // Uses the larger of the current and last counts so that names from a longer
                // previous row are removed too.
                int count = IconCount > lastEffectCount ? IconCount : lastEffectCount;
                for (int i = 0; i < count; i++) {
                    Manager.InputManager.unregisterTemporaryInput(getInputName(i));
                }
            }
        }

        private static string getInputName(int number) {
            // Icon 2, for example, gets the hover action name followed by _2, so each index has
            // its own name.
            return InputManagerImpl.ActionName.EffectBar_Hover_ + "_" + number;
        }
    }
}
