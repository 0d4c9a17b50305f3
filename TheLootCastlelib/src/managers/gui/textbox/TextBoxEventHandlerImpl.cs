/*
 * Implements the text box event handler with an empty constructor and a method that takes a
 * conversation, a text box and an option id but does nothing.
 */
using LORDELOR.managers.gui.textbox;

namespace TheLootCastle.lib.managers.gui.textbox
{
    public class TextBoxEventHandlerImpl : TextBoxEventHandler
    {

        public TextBoxEventHandlerImpl()
        {
        }

        public void testMethod(TextConversation conversation, TextBox textBox, int optionId)
        {
        }
    }
}
