/*
 * Holds no settings; clone returns a new, empty configuration instance.
 */
namespace LORDELOR.managers.gui.textbox
{
    public class TextConversationConfiguration
    {
        public TextConversationConfiguration() {
        }

        public TextConversationConfiguration clone() 
        {
            return new TextConversationConfiguration();
        }
    }
}
