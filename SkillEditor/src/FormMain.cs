/*
 * Builds the skill editor window in code and routes its events to a ContentPackManager. Picking a
 * pack loads it and lists its skill names, and picking a skill shows that skill as XML in the text
 * box. Leaving the box after an edit parses the text back into the pack, and Save writes the pack
 * file. The manager reaches back into this form through the static Instance to refresh lists, so
 * selection changes flow from manager to form and back.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using TheLootCastle.lib.managers.game.skillsystem;

namespace SkillEditor
{
    public class FormMain : Form
    {
        public static FormMain Instance;

        /// <summary>
        /// A relative path, resolved against the process's working directory.
        /// </summary>
        public static string SkillPath = "Content" + Path.DirectorySeparatorChar + "skills";

        private ContentPackManager contentPackManager = new ContentPackManager();

        /// <summary>
        /// Serializes single skills for the text box, separate from the pack serializer the manager
        /// uses.
        /// </summary>
        private XmlSerializer skillSerializer = new XmlSerializer(typeof(SkillTemplate));

        private ListBox contentPackList = new ListBox();

        private ListBox skillList = new ListBox();

        private TextBox skillInfo = new TextBox();

        private TextBox nameBox = new TextBox();

        private Button addButton = new Button();

        private Button deleteButton = new Button();

        private Button saveButton = new Button();

        public FormMain()
        {
            // Set before anything else, because manager calls made from the event handlers refresh
            // the form through Instance.
            FormMain.Instance = this;
            this.Text = "Skill Editor";
            this.ClientSize = new System.Drawing.Size(800, 500);
            // Anchors keep the left column and skill list stretching vertically, the bottom
            // controls pinned to the bottom left, and the XML box stretching with the window on
            // every side.
            this.contentPackList.SetBounds(8, 8, 160, 390);
            this.contentPackList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.nameBox.SetBounds(8, 404, 160, 24);
            this.nameBox.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.SetBounds(8, 434, 78, 26);
            this.addButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.addButton.Text = "Add";
            this.deleteButton.SetBounds(90, 434, 78, 26);
            this.deleteButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.deleteButton.Text = "Delete";
            this.saveButton.SetBounds(8, 466, 160, 26);
            this.saveButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.saveButton.Text = "Save";
            this.skillList.SetBounds(176, 8, 180, 484);
            this.skillList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.skillInfo.SetBounds(364, 8, 428, 484);
            this.skillInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // Multiline without word wrap, so each XML line of a skill stays on one row.
            this.skillInfo.Multiline = true;
            this.skillInfo.ScrollBars = ScrollBars.Both;
            this.skillInfo.WordWrap = false;
            this.Controls.AddRange(new Control[] { this.contentPackList, this.nameBox, this.addButton, this.deleteButton, this.saveButton, this.skillList, this.skillInfo });

            this.contentPackList.SelectedIndexChanged += this.contentPackListSelectedIndexChanged;
            this.skillList.SelectedIndexChanged += this.skillListSelectedIndexChanged;
            this.skillInfo.Validated += this.skillInfoValidated;
            this.addButton.Click += this.addButtonClick;
            this.deleteButton.Click += this.deleteButtonClick;
            this.saveButton.Click += this.saveButtonClick;

            // refresh() lists the folder, which throws when the game has not created it yet
            Directory.CreateDirectory(FormMain.SkillPath);
            this.refreshContentPackList();
        }

        public void refreshContentPackList()
        {
            // add shifts the indexes, so the pack that was open is opened again by its name
            string openName = this.contentPackManager.ContentPackSelected ? this.contentPackManager.SelectedContentPackFileName : null;
            this.contentPackManager.refresh();
            this.contentPackList.Items.Clear();
            this.skillList.Items.Clear();
            this.skillInfo.Clear();
            this.contentPackList.Items.AddRange(this.contentPackManager.FileNames.ToArray());
            // IndexOf(null) is -1 and leaves nothing selected; a valid index fires
            // SelectedIndexChanged, which reloads that pack from its file through select.
            this.contentPackList.SelectedIndex = this.contentPackManager.FileNames.IndexOf(openName);
        }

        public void refreshSkillList()
        {
            this.skillList.Items.Clear();
            this.skillInfo.Clear();
            // Items are added in Pack.Skills order, so a list index is also the skill's index in
            // the pack.
            foreach (SkillTemplate skill in this.contentPackManager.Pack.Skills)
            {
                this.skillList.Items.Add(skill.Name);
            }
        }

        public void refreshSkillInfo()
        {
            StringWriter writer = new StringWriter();
            this.skillSerializer.Serialize(writer, this.contentPackManager.SelectedSkill);
            this.skillInfo.Text = writer.ToString();
        }

        private void contentPackListSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex can be -1, as after the lists are cleared; only a real row opens a
            // pack.
            if (this.contentPackList.SelectedIndex >= 0)
            {
                this.contentPackManager.select(this.contentPackList.SelectedIndex);
            }
        }

        private void skillListSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.skillList.SelectedIndex >= 0)
            {
                this.contentPackManager.selectSkill(this.skillList.SelectedIndex);
            }
        }

        // puts the edited skill into the open pack, so that save() writes it
        private void skillInfoValidated(object sender, EventArgs e)
        {
            // The text box only maps to a skill while one is selected in the list.
            if (this.skillList.SelectedIndex >= 0)
            {
                try
                {
                    // XmlSerializer reports malformed or mismatched text as
                    // InvalidOperationException with the cause in InnerException; on that path the
                    // pack keeps its previous skill.
                    this.contentPackManager.SelectedSkill = (SkillTemplate)this.skillSerializer.Deserialize(new StringReader(this.skillInfo.Text));
                    this.contentPackManager.Pack.Skills[this.contentPackManager.SelectedSkillIndex] = this.contentPackManager.SelectedSkill;
                }
                catch (InvalidOperationException ex)
                {
                    MessageBox.Show(ex.Message + " " + ex.InnerException?.Message, "Skill not taken");
                }
            }
        }

        private void addButtonClick(object sender, EventArgs e)
        {
            string name = this.nameBox.Text;
            // Names are checked without extension, so typing an existing pack name shows the
            // message instead of adding a pack.
            if (name.Length == 0 || this.contentPackManager.contentPackExists(name))
            {
                MessageBox.Show("Enter a name that no content pack has yet.", "Add");
            }
            else
            {
                this.contentPackManager.addContentPack(name);
            }
        }

        private void deleteButtonClick(object sender, EventArgs e)
        {
            // Without a selected pack, the manager does nothing.
            this.contentPackManager.deleteCurrentContentPack();
        }

        private void saveButtonClick(object sender, EventArgs e)
        {
            // Writes the pack as held in memory, including skills taken in by skillInfoValidated.
            this.contentPackManager.save();
        }
    }
}
