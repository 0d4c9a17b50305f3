/*
 * Describes a skill content pack with its title, author, version and skill templates, and writes
 * itself as XML through the shared ContentPackManager serializer.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    public class ContentPack
    {

        /// <summary>
        /// Excluded from the XML, so a loaded pack gets no Identifier from the file.
        /// </summary>
        [XmlIgnore]
        public string Identifier;
        public string Title;
        public string Author;
        public int Version;

        public SkillTemplate[] Skills;

        protected ContentPack()
        {

        }
        public ContentPack(string identifier, string title, string author, int version)
        {
            Identifier = identifier;
            Title = title;
            Author = author;
            Version = version;
        }

        public void serialize()
        {
            // Identifier serves as the file path, and any existing file at that path is
            // overwritten.
            StreamWriter w = new StreamWriter(Identifier);
            ContentPackManager.Serializer.Serialize(w, this);
            w.Close();
        }
    }
}
