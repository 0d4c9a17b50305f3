/*
 * Finds skill content packs as .xml files in the skills content folder and deserializes each into
 * a ContentPack when the manager is constructed. It exposes the skills of all packs as one merged
 * list. The constructor scans the folder first, creating it if absent, and then loads each file
 * found. Loading packs and reading back the copy of the original skills both go through the same
 * deserialize helper. A file that fails to parse adds its message to the debug text and is
 * skipped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using TheLootCastle.lib.managers.game.skillsystem.effects;
using LORDELOR.managers.draw.particle;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    public class ContentPackManager
    {
        /// <summary>
        /// Static so that every manager shares one serializer for the ContentPack type, since
        /// building an XmlSerializer is costly.
        /// </summary>
        public static XmlSerializer Serializer = new XmlSerializer(typeof(ContentPack));
        private static string skillFolder = "Content/skills/";
        /// <summary>
        /// Path of the original-skill copy, under the skill folder; the same path is given to the
        /// pack when writing and to deserialize when reading.
        /// </summary>
        private static string originalCopyIdentifier = skillFolder + "original_copy";
        // if the game uses custom content then we copy the original skill list to a file
        public bool CustomContent = false;
        /// <summary>
        /// Paths exactly as Directory.GetFiles returns them, for example "Content/skills/fire.xml",
        /// used directly as StreamReader paths.
        /// </summary>
        private List<string> identifiers;

        public List<ContentPack> CurrentContentPacks;

        /// <summary>
        /// Builds a new list on every read by concatenating each loaded pack's Skills in load
        /// order; skills repeated across packs stay in the list.
        /// </summary>
        public List<SkillTemplate> CurrentSkills
        {
            get
            {
                var result = new List<SkillTemplate>();

                foreach (var contentPack in CurrentContentPacks)
                {
                    if (contentPack.Skills != null)
                    {
                        result.AddRange(contentPack.Skills);
                    }
                }

                return result;
            }
        }

        public ContentPackManager()
        {
            // Must run before the loop below, because it rebuilds the identifier list from disk.
            readIdentifiersFromDirectory();

            CurrentContentPacks = new List<ContentPack>();

            if (identifiers != null)
            {
                foreach (var identifier in identifiers)
                {
                    loadContentPack(identifier);
                }
            }
        }

        /// <summary>
        /// Sets CustomContent even when deserialization returns null and no pack is added, so any
        /// .xml file in the folder sets the flag.
        /// </summary>
        public void loadContentPack(string identifier)
        {
            CustomContent = true;
            var contentPack = deserialize(identifier);

            if (contentPack != null)
            {
                CurrentContentPacks.Add(contentPack);
            }
        }

        /// <summary>
        /// Returns null after an InvalidOperationException, which is how XmlSerializer reports
        /// malformed XML; other exceptions, such as the StreamReader constructor failing on a
        /// missing file, reach the caller.
        /// </summary>
        private static ContentPack deserialize(string identifier)
        {
            ContentPack contentPack = null;

            var reader = new StreamReader(identifier);
            try
            {
                contentPack = (ContentPack)Serializer.Deserialize(reader);
            }
            catch (InvalidOperationException e)
            {
                Manager.DebugManager.DebugText += e.Message;
            }
            finally
            {
                reader.Close();
            }

            return contentPack;
        }

        /// <summary>
        /// Reads the pack written by serializeOriginalSkills and returns its Skills array.
        /// </summary>
        public SkillTemplate[] loadOriginalSkillTemplatesFromFile()
        {
            var originalContentPack = deserialize(originalCopyIdentifier);
            return originalContentPack.Skills;
        }

        public void serializeOriginalSkills(List<SkillTemplate> skills)
        {
            // The pack's identifier is the copy path, which is where it is written.
            var contentPack = new ContentPack(originalCopyIdentifier, "Copy of Originals", "Sam Rivers", 0);

            contentPack.Skills = skills.ToArray();

            contentPack.serialize();
        }

        private void readIdentifiersFromDirectory()
        {
            try
            {
                identifiers = new List<string>();

                // Creating the folder on first run keeps GetFiles from throwing
                // DirectoryNotFoundException.
                if (!Directory.Exists(skillFolder))
                {
                    Directory.CreateDirectory(skillFolder);
                }

                var files = Directory.GetFiles(skillFolder);

                foreach (var file in files)
                {
                    // Case-sensitive suffix test: "fire.xml" is loaded, while "fire_.xml" and
                    // "FIRE.XML" are skipped.
                    if (file.EndsWith(".xml") && !file.EndsWith("_.xml"))
                    {
                        identifiers.Add(file);
                    }
                }
            }
            catch (IOException e)
            {
                Manager.DebugManager.DebugText += e.Message;
            }
            catch (UnauthorizedAccessException e)
            {
                Manager.DebugManager.DebugText += e.Message;
            }
        }
    }
}
