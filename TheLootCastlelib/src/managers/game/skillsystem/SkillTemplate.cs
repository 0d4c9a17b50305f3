/*
 * Holds the descriptive, room and drop data of one skill kind together with the effect templates
 * its skills are built from. The public fields and the XmlIgnore on the computed count decide what
 * XML serialization reads and writes.
 */
using TheLootCastle.lib.managers.game.skillsystem;
using System.Xml.Serialization;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    /// <summary>
    /// SkillTemplates are used for Skill generation.
    /// </summary>
	public class SkillTemplate
	{
        public int UniqueSkillTemplateId;
        public string Name;
        public int IconId;
        public string AtmoText;
        public string Description; // optional
        public int SlotRoomId; // room where this skill should appear (only used for Room Skill slots)
        public bool[] TargetRooms;
        public int DropTokens;
        public Skill.Rarity MinRarity;
        public EffectTemplate[] EffectTemplates;

        /// <summary>
        /// XmlIgnore keeps this computed count out of the XML; it throws while EffectTemplates is
        /// null, which the id-only constructor leaves it.
        /// </summary>
        [XmlIgnore]
        public int EffectTemplateCount { get { return EffectTemplates.Length; } }

        protected SkillTemplate() 
        { }

        public SkillTemplate(int uniqueSkillTemplateId)
        {
            UniqueSkillTemplateId = uniqueSkillTemplateId;
            Name = "Unknown";
            IconId = 0;
            AtmoText = "A funny, atmospheric quote.";
            Description = "Describes the overall behavior.";
            SlotRoomId = 0;
            // The id-only constructor enables all five rooms and fills text fields with
            // placeholder values.
            this.TargetRooms = new bool[] { true, true, true, true, true };
            DropTokens = 1000;
            MinRarity = Skill.Rarity.White;
            EffectTemplates = null;
        }

        public SkillTemplate(int uniqueSkillTemplateId, string name, int iconId, string atmoText, string description, int slotRoomId, bool[] targetRooms, int dropTokens, Skill.Rarity minRarity, EffectTemplate[] effectTemplates)
        {
            this.UniqueSkillTemplateId = uniqueSkillTemplateId;
            this.Name = name;
            this.IconId = iconId;
            this.AtmoText = atmoText;
            this.Description = description;
            this.SlotRoomId = slotRoomId;
            // Arrays are stored by reference, so later changes by the caller show through.
            this.TargetRooms = targetRooms;
            this.DropTokens = dropTokens;
            this.MinRarity = minRarity;
            this.EffectTemplates = effectTemplates;
        }
    }
}
