/*
 * Tracks the XML content pack files in FormMain.SkillPath, the pack loaded from the selected file
 * and the skill selected in it. Packs and skills are picked by list index, with -1 meaning none.
 * Loading and saving use the game library's shared pack serializer. After select, selectSkill,
 * addContentPack and deleteCurrentContentPack, it calls back into FormMain.Instance so the form's
 * lists follow, so a form must exist first.
 */
using SkillEditor;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TheLootCastle.lib.managers.game.skillsystem;

namespace SkillEditor
{
    public class ContentPackManager
    {
        /// <summary>
        /// Full paths, in Directory.GetFiles order; FileNames is rebuilt from this list on each
        /// read, so indexes in both lists match.
        /// </summary>
        public List<string> Files = new List<string>();

        public ContentPack Pack;

        public SkillTemplate SelectedSkill;

        private int selectedContentPackIndex = -1;

        private int selectedSkillIndex = -1;

        public List<string> FileNames
        {
            get
            {
                List<string> list = new List<string>();
                foreach (string current in this.Files)
                {
                    list.Add(Path.GetFileNameWithoutExtension(current));
                }
                return list;
            }
        }

        public int SelectedContentPackIndex
        {
            get
            {
                return this.selectedContentPackIndex;
            }
        }

        public bool ContentPackSelected
        {
            get
            {
                return this.SelectedContentPackIndex >= 0;
            }
        }

        /// <summary>
        /// Needs a selected pack: with index -1 the list indexer throws.
        /// </summary>
        public string SelectedContentPackFileName
        {
            get
            {
                return this.FileNames[this.SelectedContentPackIndex];
            }
        }

        public string SelectedContentPackFile
        {
            get
            {
                return this.Files[this.SelectedContentPackIndex];
            }
        }

        public int SelectedSkillIndex
        {
            get
            {
                return this.selectedSkillIndex;
            }
        }

        public bool SkillSelected
        {
            get
            {
                return this.selectedSkillIndex >= 0;
            }
        }

        public void select(int index)
        {
            // Set before opening the file, since SelectedContentPackFile reads the file at this
            // index.
            this.selectedContentPackIndex = index;
            using (StreamReader streamReader = new StreamReader(this.SelectedContentPackFile))
            {
                this.Pack = (ContentPack)TheLootCastle.lib.managers.game.skillsystem.ContentPackManager.Serializer.Deserialize(streamReader);
                streamReader.Close();
            }
            FormMain.Instance.refreshSkillList();
        }

        public void selectSkill(int index)
        {
            this.selectedSkillIndex = index;
            // Holds the same object as the list entry until the form replaces both after an edit.
            this.SelectedSkill = this.Pack.Skills[index];
            FormMain.Instance.refreshSkillInfo();
        }

        public void save()
        {
            // With no pack loaded nothing is written; otherwise the selected file is overwritten
            // with the whole pack.
            if (this.Pack != null)
            {
                using (StreamWriter streamWriter = new StreamWriter(this.SelectedContentPackFile))
                {
                    TheLootCastle.lib.managers.game.skillsystem.ContentPackManager.Serializer.Serialize(streamWriter, this.Pack);
                    streamWriter.Close();
                }
            }
        }

        public void refresh()
        {
            this.Files.Clear();
            string[] files = Directory.GetFiles(FormMain.SkillPath);
            for (int i = 0; i < files.Length; i++)
            {
                string text = files[i];
                // Case-sensitive suffix test: a file named pack.XML is not listed.
                if (text.EndsWith(".xml"))
                {
                    this.Files.Add(text);
                }
            }
        }

        public bool contentPackExists(string name)
        {
            // Compared without the folder or extension, so name is the bare pack name.
            return this.FileNames.Contains(name);
        }

        public void addContentPack(string name)
        {
            // An existing name does nothing, so no file is overwritten.
            if (!this.FileNames.Contains(name))
            {
                StreamWriter streamWriter = File.CreateText(FormMain.SkillPath + Path.DirectorySeparatorChar + name + ".xml");
                streamWriter.Write(ContentPackManager.getEmptyContentPackCode());
                streamWriter.Close();
                FormMain.Instance.refreshContentPackList();
            }
        }

        public void deleteCurrentContentPack()
        {
            if (this.ContentPackSelected)
            {
                File.Delete(this.SelectedContentPackFile);
                // Cleared before the form refreshes, so refreshContentPackList finds no open pack
                // to reselect.
                this.selectedContentPackIndex = -1;
                this.Pack = null;
                FormMain.Instance.refreshContentPackList();
            }
        }

        /// <summary>
        /// A pack titled Empty with an empty Skills element, which select can load like any other
        /// pack.
        /// </summary>
        public static string getEmptyContentPackCode()
        {
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<ContentPack xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\r\n  <Title>Empty</Title>\r\n  <Author>Unknown</Author>\r\n  <Version>0</Version>\r\n  <Skills>\r\n  </Skills>\r\n</ContentPack>\r\n";
        }
    }
}
