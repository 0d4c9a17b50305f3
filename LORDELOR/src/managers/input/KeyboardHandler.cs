/*
 * Tracks press state for a registered set of keyboard keys in static parallel arrays: whether each
 * key is down, whether it went down this frame, and how long it has been held. registerKeys and
 * unregisterKeys rebuild the arrays and a key-to-index map, and update, called once per frame,
 * refreshes them. The query methods look keys up through the map and return false for unregistered
 * keys or before any registration. initialize must run before registerKeys or unregisterKeys.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Microsoft.Xna.Framework; 
using Microsoft.Xna.Framework.Graphics; 
using Microsoft.Xna.Framework.Input; 
using Microsoft.Xna.Framework.Content; 

using LORDELOR.common;
using LORDELOR.agent;
using LORDELOR.managers.input.regions;

namespace LORDELOR.managers.input
{
    public class KeyboardHandler
    {
        /// <summary>
        /// Registered keys in registration order; index i here matches index i in every press
        /// array.
        /// </summary>
        static private Keys[] keys;
        static private List<Keys> relevantKeys;

        /// <summary>
        /// Maps a key's integer value to its index in keys.
        /// </summary>
        static private Dictionary<int, int> map;

        static private bool[] pressActive;
        static private bool[] pressStarted;
        /// <summary>
        /// Down state from the previous update, used to detect the first frame of a press.
        /// </summary>
        static private bool[] pressWasActive;
        /// <summary>
        /// Milliseconds the key has been held; it goes back to 0 on the first update the key is up.
        /// </summary>
        static private int[] pressedTime;

        private KeyboardHandler()
        {
            
        }

        static public void initialize()
        {
            KeyboardHandler.relevantKeys = new List<Keys>();
            map = new Dictionary<int,int>();
        }

        static public void registerKeys(Microsoft.Xna.Framework.Input.Keys[] relevant)
        {
            foreach (Keys ek in relevant)
            {
                // Duplicates are skipped, so each key appears at most once.
                if (!relevantKeys.Contains(ek))
                {
                    relevantKeys.Add(ek);
                }
            }
            setupArrays();
        }

        static public void unregisterKeys(Keys[] relevant)
        {
            foreach (Keys ek in relevant)
            {
                if (relevantKeys.Contains(ek))
                {
                    relevantKeys.Remove(ek);
                }
            }
            setupArrays();
        }

        /// <summary>
        /// Recreates all arrays at the new size and rebuilds the map, so held times and start flags
        /// restart for every key, not just the added or removed ones.
        /// </summary>
        static private void setupArrays()
        {
            keys = relevantKeys.ToArray();

            pressActive = new bool[keys.Length];
            pressStarted = new bool[keys.Length];
            pressWasActive = new bool[keys.Length];
            pressedTime = new int[keys.Length];
            // a key held while the keys change was seen already: it does not start again
            for (int i = 0; i < keys.Length; i++)
                pressWasActive[i] = Keyboard.GetState().IsKeyDown(keys[i]);

            map.Clear();
            Keys[] allKeys = (Keys[])Enum.GetValues(typeof(Keys));
            foreach (Keys ek in allKeys)
            {
                int ekInt = (int)ek;

                int index = -1;
                map.TryGetValue(ekInt, out index);

                // After Clear, TryGetValue sets index to 0 for any key not yet in the map, so
                // every enum value goes through the search below, and the ContainsKey check keeps
                // one entry per key value.
                if (index == 0)
                {
                    for (int i = 0; i < keys.Length; i++)
                    {
                        if (ekInt == (int)keys[i] && !map.ContainsKey((int)keys[i]))
                        {
                            // For example, if keys is [Enter, Space], Space maps to 1.
                            map.Add(ekInt, i);
                        }
                    }
                }
            }
        }

        static public void update(GameTime gameTime)
        {
            KeyboardState keyState = Keyboard.GetState();
            Keys[] pressedKeys = keyState.GetPressedKeys();

            // Nothing is tracked until keys are registered.
            if (keys != null)
            {
                for (int i = 0; i < keys.Length; i++)
                {
                    bool pressed = Keyboard.GetState().IsKeyDown(keys[i]);

                    pressActive[i] = pressed;

                    // True only on the first update in which the key is down.
                    pressStarted[i] = !pressWasActive[i] && pressActive[i];

                    if (pressed)
                    {
                        // Elapsed time is truncated to whole milliseconds and added each frame
                        // while the key is held.
                        pressedTime[i] += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
                    }
                    else
                    {
                        pressedTime[i] = 0;
                    }

                    pressWasActive[i] = pressActive[i];
                }
            }
        }

        static public bool isActive(Keys key)
        {
            if (pressActive == null)
            {
                return false;
            }

            // Unregistered keys get -1, which the bounds check turns into false.
            int index = 0;
            if (!map.TryGetValue((int)key, out index))
            {
                index = -1;
            }

            return index >= 0 && index < pressActive.Length && pressActive[index];
        }

        static public bool isStarted(Keys key)
        {
            if (pressStarted == null)
            {
                return false;
            }

            int index = 0;
            if (!map.TryGetValue((int)key, out index))
            {
                index = -1;
            }

            return index >= 0 && index < pressStarted.Length && pressStarted[index];
        }

        /// <summary>
        /// True on updates where the key has been held at least delay ms and the held time is an
        /// exact multiple of msTick.
        /// </summary>
        static public bool isActiveTicked(Keys key, int delay, int msTick)
        {
            if (pressedTime == null)
            {
                return false;
            }

            int index = 0;
            if (!map.TryGetValue((int)key, out index))
            {
                index = -1;
            }

            if (index >= 0 && index < pressedTime.Length)
            {
                // msTick is rounded up to a multiple of 16: 50 becomes 64, while 48 stays 48.
                if (msTick % 16 != 0)
                {
                    msTick = (int)Math.Ceiling((double)msTick/(double)16)*16;
                }

                // With 16 ms added per frame, the pair (500, 48) first fires at 528 ms and then
                // every 48 ms.
                return pressedTime[index] >= delay && pressedTime[index] % msTick == 0;
            }
            return false;
        }

        /// <summary>
        /// toggle + keyboardticker
        /// </summary>
        static public bool isActiveSmart(Keys key)
        {
            // True on the first frame of a press and then, once held 500 ms, on the repeat ticks
            // worked out in isActiveTicked.
            return isStarted(key) || isActiveTicked(key, 500, 48);
        }

        /// <summary>
        /// Strips the leading D from two-character names such as D7, which formats as 7; other
        /// names are returned unchanged.
        /// </summary>
        static public string formatKey(Keys key)
        {
            string strKey = key.ToString();
            if (strKey.Length == 2 && strKey[0] == 'D')
            {
                return strKey[1].ToString();
            }
            return strKey;
        }
    }
}
