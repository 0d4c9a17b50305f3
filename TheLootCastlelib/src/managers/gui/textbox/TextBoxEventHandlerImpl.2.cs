/*
 * Implements TextBoxEventHandler with a parameterless constructor and testMethod, which takes a
 * conversation, a text box and an option id and returns without acting on them.
 */
using LORDELOR;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using LORDELOR.managers.gui;
using LORDELOR.managers.gui.textbox;
using LORDELOR.managers;

namespace TheLootCastle.lib.managers.gui.textbox
{
    public class TextBoxEventHandlerImpl :TextBoxEventHandler
    {
        public TextBoxEventHandlerImpl() { }

        public void testMethod(TextConversation conversation, TextBox textBox, int optionId)  { }
    }
}
