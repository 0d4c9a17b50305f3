/*
 * Adapts the LORDELOR profile manager. It passes "save" to the base constructor, enables hidden
 * serialization, creates an XmlSerializer for ProfileImpl along with a fresh profile, and narrows
 * which profile names are valid.
 */
using LORDELOR.managers.player;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Media;
using LORDELOR.common;
using System.Text.RegularExpressions;

namespace TheLootCastle.lib.managers.player
{
    public class ProfileManagerImpl : ProfileManager
    {
        private ProfileImpl profileImpl
        {
            get
            {
                // Throws InvalidCastException if profile holds anything other than a ProfileImpl.
                return (ProfileImpl)profile;
            }
        }


        public ProfileManagerImpl()
            : base("save")
        {
            hiddenSerialization = true;
        }
        public override void initialize()
        {
            base.initialize();

            profileSerializer = new XmlSerializer(typeof(ProfileImpl));

            profile = new ProfileImpl();
        }

        public override void update(GameTime gameTime)
        {
            base.update(gameTime);
        }

        




        public override bool nameIsValid(string name)
        {
            // A name must pass the base check and consist of at least one character from the
            // pattern's class, so names containing spaces fail.
            Regex rg = new System.Text.RegularExpressions.Regex(@"^[a-z,A-Z,0-9]+$");
            return base.nameIsValid(name) && rg.IsMatch(name);
        }
    }
}
