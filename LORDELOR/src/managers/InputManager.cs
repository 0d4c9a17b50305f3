/*
 * Abstract base that gathers per-action PlayerInput objects and polls them each frame. initialize
 * resets the keyboard, mouse and touch handlers, lets the subclass register inputs into a staging
 * list, then initializeInputList moves them into an array ordered like getActionNames, so isActive
 * and the other lookups take a value cast to that position. Temporary inputs sit in a separate
 * list addressed by name. update runs only while the game window is active: handlers refresh
 * first, then each input checks for a press, then the subclass reacts in handleInput.
 */
using LORDELOR.common;
using LORDELOR.managers.input;
using LORDELOR.managers.input.regions;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace LORDELOR.managers
{
    public abstract class InputManager
    {
        protected PlayerInput[] inputs;
        protected List<PlayerInput> tempInputs;
        private List<PlayerInput> initInputs;

        /// <summary>
        /// Use this method to register your input objects.
        /// Either use registerInput(PlayerInput input) or registerInputs(List<PlayerInput> inputs) which gives you the option
        /// to create the inputs through a function.
        /// Inputs must be registered before being accessed through isActive() and the others!
        /// </summary>
        /// 
        public abstract void registerGameDependentInputs();
        protected abstract String[] getActionNames();
        protected abstract void handleInput(GameTime gameTime);

        protected float deadzone = 0.3f;
        public virtual void initialize()
        {
            tempInputs = new List<PlayerInput>();
            initInputs = new List<PlayerInput>();
            KeyboardHandler.initialize();
            MouseHandler.initialize();
            TouchHandler.initialize();
            registerGameDependentInputs();
            initializeInputList();
        }

        public void initializeInputList()
        {
            // The array is sized by the registered count but filled by action-name position, so
            // action names must not outnumber registered inputs; a name with no matching input
            // leaves its slot null, and only the first input per name is kept.
            inputs = new PlayerInput[initInputs.Count];
            String[] actionNames = getActionNames();
            for (int i = 0; i < actionNames.Length; i++)
            {
                foreach (PlayerInput input in initInputs)
                {
                    if (actionNames[i] == input.ActionName)
                    {
                        inputs[i] = input;
                        break;
                    }
                }
            }
            // Clearing the staging list means a later call rebuilds the array from inputs
            // registered after this point only.
            initInputs.Clear();
        }
        public void registerInputs(List<PlayerInput> inputs)
        {
            initInputs.AddRange(inputs);
        }
        public void registerInput(PlayerInput input)
        {
            initInputs.Add(input);
        }

        public void registerTemporaryInputs(List<PlayerInput> inputs) {
            tempInputs.AddRange(inputs);
        }

        public void registerTemporaryInput(PlayerInput input) {
			tempInputs.Add (input);
		}

        public void unregisterTemporaryInput(string actionName) {
            // Walks backwards so RemoveAt does not skip the element that shifts into the removed
            // slot; every input with that name is removed.
            for (int i = (tempInputs.Count-1); i >= 0; i--) {
                if (tempInputs[i].ActionName == actionName) {
                    tempInputs.RemoveAt(i);
                }
            }
        }
        public virtual void update(GameTime gameTime)
        {
            if (Game2D.Instance.IsActive)
            {
                //before checking for action
                KeyboardHandler.update(gameTime);
                MouseHandler.update();
                TouchHandler.update();
                // Inputs are checked after the device handlers refresh, so presses reflect this
                // frame's device state before handleInput acts on them.
                updateInput(gameTime);
                handleInput(gameTime);
            }
            
        }

        private void updateInput(GameTime gameTime)
        {
            foreach (PlayerInput input in inputs)
            {
                input.checkForPress(gameTime);
            }
            foreach (PlayerInput input in tempInputs)
            {
                input.checkForPress(gameTime);
            }
        }

        public bool isActive(Object actionName)
        {
            // actionName is unboxed to int, so it must be a boxed int or int-based enum value
            // whose number is the position in getActionNames.
            return inputs[(int)actionName].Active;
        }

        /// <summary>
        /// Returns the state of the first temporary input with that name, or false when none
        /// exists.
        /// </summary>
        public bool isTemporaryInputActive(string actionName) {
            foreach (PlayerInput input in tempInputs)
            {
                if (input.ActionName == actionName)
                {
                    return input.Active;
                }
            }

            return false;
        }

        public void interruptKeyByActionName(Object actionName)
        {
            inputs[(int)actionName].interrupt();
        }

        public void pressKeyByAction(Object actionName) {
            inputs[(int)actionName].press();
        }

        public void updateAreaDataOfMouseInput(Object actionName, Region area)
        {
            inputs[(int)actionName].updateAreaData(area);
        }
        public virtual void onExit(GameTime gameTime) { }
    }
}
