/*
 * Declares an empty class whose only member is a constructor that takes no arguments.
 */
namespace LORDELOR.managers.gui.textbox
{    
    public class TextBoxEventHandler
    {
        public TextBoxEventHandler()
        {

        }
    }
}
