/*
 * Part is a base for named pieces attached to an Agent; only subclasses can create one, and each
 * supplies its base name.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace LORDELOR.agent
{
    public class Part
    {
        public Agent Parent;
        private String name;
        private String baseName;

        public String Name
        {
            get { return name; }
        }

        public String BaseName
        {
            get { return baseName; }
        }

        protected Part(String baseName)
        {
            // Name is taken from the runtime type, so it is the concrete subclass's
            // namespace-qualified name.
            name = this.GetType().ToString();
            this.baseName = baseName;
        }

        /// <summary>
        /// Does nothing unless a subclass overrides it.
        /// </summary>
        public virtual void initialize()
        {
        }
    }
}
