/*
 * Builds the text sections and framed tooltips that TooltipManager shows. Each generate method
 * reads current game state: the active wave modifiers, the skills of every room, a unit's own
 * effects, or a single effect. It collapses those effects into accumulated rows through the skill
 * tree or wave modifier managers. Each row becomes colour markup, with the value in a light colour
 * and the name placed at a 120-pixel offset in a dark colour. The property explanations are built
 * once in the constructor and reused by every explanation tooltip.
 */
using TheLootCastle.lib.managers.game;
using LORDELOR.managers.gui;
using LORDELOR.agent;
using static LORDELOR.agent.Visual;
using LORDELOR.common;
using LORDELOR.managers.gui.textbox;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem;
using TheLootCastle.lib.managers.game.wavemodifiers;
namespace TheLootCastle.lib.managers.gui
{
    public class TooltipGenerator
    {
        /// <summary>
        /// The initializer's list is replaced at once by the constructor. TooltipManager hands this
        /// same list instance to every explanation tooltip.
        /// </summary>
        public List<TextSection> PropertyExplanationSections = new List<TextSection>();
        
        public TooltipGenerator()
        {
            PropertyExplanationSections = this.generateToolTipTextForPropertyExplanations();
        }

        /// <summary>
        /// Wraps sections in the tooltip frame. TooltipManager builds the same frame settings
        /// inline for skill and effect tooltips, so a change to the look must be made in both
        /// places.
        /// </summary>
        public Tooltip generateTooltip(string tooltipName, List<TextSection> text)
        {
            return new Tooltip(tooltipName,text, new VisualFill3x3(new Visual.BasicProperties(DrawManagerImpl.TextureName.Interface, DrawManagerImpl.Layer.Interface_Tooltip_1),
                new Visual.EffectProperties(Color.White),
                new VisualFill3x3.FillProperties(new Vector2(121.0f, 377.0f), new Point(16, 16), Color.Black, 1f)),
                new Vector2(100, 100), /* initial offset sizes */
                new Point(15, 12), (int)DrawManagerImpl.Layer.Interface_Tooltip_0, new Vector2(25, -5));
        }

        public List<TextSection> generateTooltipTextForAccumulateKnightsdInfo()
        {
            int width = 300;
            List<TextSection> sections = new List<TextSection>();

            List<EffectInstance> effects = new List<EffectInstance>();
            // Gathers the effect prototypes of every active wave modifier into one list, so the
            // knights' bonuses are summed across all modifiers.
            foreach (WaveModifier mod in Manager.GameStateManager.CurrentGameState.WaveModifiers.ActiveModifiers)
            {
                effects.AddRange(mod.ActiveEffectPrototypes);
            }

            AccumulatedInfo[] machteFort = WaveModifierManager.getAccumulatedInfo(effects);

            for (int i = 0; i < machteFort.Length; i++)
            {
                // The value is shown in the light colour. The cr tag with offset 120 puts the
                // name, in the dark colour, into a second column.
                sections.Add(new TextSection("[color=" + Util.colorToHCodeString(machteFort[i].LightColor) + "]"
                    + machteFort[i].FormattedValue
                    + "[cr;offset=120,0;color=" + Util.colorToHCodeString(machteFort[i].DarkColor) + "]" + machteFort[i].Name, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));
            }

            // A fixed note appended after the rows whatever modifiers are active; these
            // percentages are text only and are not computed here.
            sections.Add(new TextSection("[br]Health, regeneration and damage done as well as experience dropped are increased from wave to wave by 5%, money dropped by 3%.", new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));     

            return sections;
        }

        /// <summary>
        /// Collects every active skill, from any room, whose TargetRooms flag for roomId is set. It
        /// then appends the effect texts that each room reports for that room.
        /// </summary>
        public List<TextSection> generateTooltipTextForAccumulatedInfo(int roomId)
        {
            int width = 300;
            List<TextSection> sections = new List<TextSection>();

            List<EffectInstance> effects = new List<EffectInstance>();
            for (int k = 0; k < Manager.GameStateManager.CurrentGameState.Rooms.Length; k++)
            {
                
                foreach (Skill skill in Manager.GameStateManager.CurrentGameState.Rooms[k].SkillTree.ActiveSkills)
                {
                    // TargetRooms is indexed by room id, so roomId must be a valid index into it.
                    if (skill.TargetRooms[roomId])
                    {
                        effects.AddRange(skill.ActiveEffectPrototypes);
                    }
                }
            }

            // Called with true and no unit, unlike the single-unit tooltip, which passes whether
            // the unit is a skeleton and the unit itself.
            AccumulatedInfo[] machteFort = SkillTreeState.getAccumulatedInfo(effects, true, null);

            for (int i = 0; i < machteFort.Length; i++)
            {
                sections.Add(new TextSection("[color=" + Util.colorToHCodeString(machteFort[i].LightColor) + "]"
                    + machteFort[i].FormattedValue
                    + "[cr;offset=120,0;color=" + Util.colorToHCodeString(machteFort[i].DarkColor) + "]" + machteFort[i].Name, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));
            }

            List<string> applicationInfo = new List<string>();

            // Reads rooms 0 to 4, so at least five rooms must exist.
            for (int i = 0; i < 5; i++)
            {
                applicationInfo.AddRange(Manager.GameStateManager.CurrentGameState.Rooms[i].getEffectTextsForRoom(roomId));
            }

            if (applicationInfo.Count > 0)
            {
                string appList = "";
                string space = "[br]";
                // Estimates 25 pixels per line. On a screen 720 high, 29 texts (725 px) trigger
                // deduplication. If the distinct texts still exceed the height, they are joined by
                // commas instead of line breaks.
                if (applicationInfo.Count * 25 > Manager.ScreenManager.RealScreenSize.Y) //calculates roughly if these effects do not fit in one text width
                {
                    // Order-preserving deduplication in which the first occurrence of each text is
                    // kept.
                    List<string> newApplicationInfo = new List<string>();
                    foreach (string app in applicationInfo)
                    {
                        if (!newApplicationInfo.Contains(app))
                        {
                            newApplicationInfo.Add(app);
                        }
                    }
                    applicationInfo = newApplicationInfo;
                    if (applicationInfo.Count * 25 > Manager.ScreenManager.RealScreenSize.Y)
                    {
                        space = ", ";
                    }
                }

                foreach (string app in applicationInfo)
                {
                    // The separator is also appended after the last item, so the list ends with a
                    // trailing [br] or comma.
                    appList += app + space;
                }

                sections.Add(new TextSection(appList, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 10, 0));
            }            

            return sections;
        }

        /// <summary>
        /// Builds the stats tooltip for one unit from that unit's own effects. The Health row
        /// additionally shows current health ahead of the accumulated value.
        /// </summary>
        public List<TextSection> generateTooltipTextForSingleAccumulatedInfo(Agent unit)
        {
            // unit.LogicalPart must be a LogicalUnit, or the cast throws InvalidCastException.
            LogicalUnit logicalUnit = (LogicalUnit)unit.LogicalPart;

            int width = 300;
            List<TextSection> sections = new List<TextSection>();

            AccumulatedInfo[] machteFort = SkillTreeState.getAccumulatedInfo(((LogicalUnit)unit.LogicalPart).Effects, logicalUnit.UnitType == LogicalUnit.BasicUnitType.Skeleton, unit);

            for (int i = 0; i < machteFort.Length; i++)
            {
                string text = "";
                string separator = "";
                // The Health row is found by comparing RealPropertyName with the enum member's
                // name as a string.
                if (machteFort[i].RealPropertyName == Property.PropertyName.Health.ToString())
                {
                    // The fraction is current health divided by the Health property value. It
                    // selects a colour between red and the row's light colour for the
                    // current-health number.
                    var percent = logicalUnit.Health / logicalUnit.getPropertyValue(Property.PropertyName.Health);
                    text = "[color=" + Util.colorToHCodeString(Util.interpolateColor(percent, new Color(210, 42, 42), machteFort[i].LightColor)) + "]" 
                        + Property.format(Property.PropertyName.Health, logicalUnit.Health);
                    // The Health row reads current health, then " / ", then the accumulated value.
                    // In every other row, text and separator stay empty.
                    separator = " / ";
                }
                
                sections.Add(new TextSection(text + "[color=" + Util.colorToHCodeString(machteFort[i].LightColor) + "]" + separator +
                    machteFort[i].FormattedValue
                    + "[cr;offset=120,0;color=" + Util.colorToHCodeString(machteFort[i].DarkColor) + "]" + machteFort[i].Name, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));
            }

            return sections;
        }

        /// <summary>
        /// Both binding lines use the BindingThreshold property, so both take its colour.
        /// </summary>
        public List<TextSection> generateToolTipTextForPropertyExplanations()
        {

            return new List<TextSection>
            {
                createExplanationTextSection("Health: If zero, the unit dies.", Property.PropertyName.Health), 
                createExplanationTextSection("Health Regeneration: How many health points are regenerated per second.", Property.PropertyName.HealthRegeneration),
                createExplanationTextSection("Binding Threshold (Knights only): If the knight's health falls below this percentage, he stops walking and starts to fight back.", Property.PropertyName.BindingThreshold),
                createExplanationTextSection("Binding Health (Knight only): The binding threshold applied to the knight's health.", Property.PropertyName.BindingThreshold),
                createExplanationTextSection("Attack Cooldown: The amount of time between two attacks (min 20 ms).", Property.PropertyName.AttackSpeed), 
                createExplanationTextSection("Hit Chance: The chance that an attack is successful (min 5%).", Property.PropertyName.HitChance), 
                createExplanationTextSection("Critical Hit Chance: The chance that a hit is a critical hit.", Property.PropertyName.CriticalHitChance), 
                createExplanationTextSection("Critical Hit Multiplier: The factor applied to the damage done if the hit was critical.", Property.PropertyName.CriticalMultiplier), 
                createExplanationTextSection("Damage Done: How many damage the unit does with a successful hit.", Property.PropertyName.Damage), 
                createExplanationTextSection("Block Chance: The chance that an incoming hit is blocked.", Property.PropertyName.BlockingChance), 
                createExplanationTextSection("Block Damage Reduction: The percentage of damage which is ignored if an incoming hit is blocked (max 90%).", Property.PropertyName.BlockingDamage),
                createExplanationTextSection("Block Cooldown: The amount of time until the unit can perform another successful block (min 20 ms).", Property.PropertyName.BlockingCooldown), 
                createExplanationTextSection("Moving Speed: How fast the unit moves (min 1).", Property.PropertyName.MovingSpeed),
                createExplanationTextSection("Respawn Time (Skeletons only): The amount of time until a dead skeleton is revived.", Property.PropertyName.RespawnTime), 
                createExplanationTextSection("Experience Given (Knights only): The amount of experience a knight drops on death.", Property.PropertyName.DropExperience), 
                createExplanationTextSection("Money Given (Knight only): The amount of money a knight drops on death.", Property.PropertyName.DropMoney)
                
           };
        }

        /// <summary>
        /// Wraps the text in its property's light colour and closes it with [/]. These sections are
        /// 400 wide, against 300 for the stat rows.
        /// </summary>
        private TextSection createExplanationTextSection(string text, Property.PropertyName property)
        {
            return new TextSection("[color=" + Util.colorToHCodeString(Property.getFormatLightColor(property)) + "]"
                    + text + "[/]" , Property.getFormatLightColor(property),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], 400);
        }

        /// <summary>
        /// Builds a title, a description and, for effects with a limited duration, the remaining
        /// whole seconds rounded up, so 1200 ms left becomes 2 seconds.
        /// </summary>
        public List<TextSection> generateTooltipTextForEffect(EffectInstance effect)
        {
            int width = 250;
            List<TextSection> sections = new List<TextSection>();
            sections.Add(new TextSection(effect.Name, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipTitle], width));
            sections.Add(new TextSection(effect.EffectDescription, new Color(162, 139, 130),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 0));
            if (effect.LimitedDuration)
            {
                sections.Add(new TextSection(Util.formatFloat((float) Math.Ceiling(effect.DurationLeft/1000f),0) + " seconds", new Color(242, 159, 110),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 0));
            }
                
            return sections;
        }

        /// <summary>
        /// Builds the name in the rarity colour, the level, description and atmosphere text, then
        /// every rank description of each effect with highlightedRank in a light colour (-1 or 0
        /// highlights none), the target rooms and the prices. Wave modifiers show only their own
        /// rank and neither rooms nor prices.
        /// </summary>
        public List<TextSection> generateTooltipTextForSkill(Skill skill, int highlightedRank, bool isWaveModifier)
        {
            int width = 300;
            List<TextSection> sections = new List<TextSection>();
            sections.Add(new TextSection(skill.Name, Skill.rarityToColor(skill.SkillRarity),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipTitle], width));
            sections.Add(new TextSection("Level " + skill.Level, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));
            sections.Add(new TextSection(skill.Description, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 0));
            sections.Add(new TextSection(skill.AtmoText, new Color(162, 139, 130),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 0));

            foreach (SkillEffect effect in skill.Effects)
            {
                // A wave modifier's Rank is fixed at the last rank, so only that line is shown.
                for (int rank = isWaveModifier ? skill.Rank : 1; rank <= Skill.RankCount; rank++)
                {
                    sections.Add(new TextSection((isWaveModifier ? "" : "Rank " + rank + ": ") + effect.getRankDescription(rank),
                        rank == highlightedRank ? new Color(242, 159, 110) : new Color(162, 139, 130),
                        Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, rank == 1 || isWaveModifier ? 6 : 0, 0));
                }
            }

            if (!isWaveModifier)
            {
                string[] roomNames = { "Barracks", "Kitchen", "Laboratory", "Altar", "Throne" };
                string rooms = "";
                for (int i = 0; i < skill.TargetRooms.Length; i++)
                {
                    if (skill.TargetRooms[i])
                    {
                        rooms += (rooms.Length > 0 ? ", " : "") + roomNames[i];
                    }
                }
                sections.Add(new TextSection("Affects: " + rooms, new Color(210, 177, 165),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width, 6, 0));
                sections.Add(new TextSection("Price: " + skill.BuyPrice + ", sells for " + skill.SellPrice, new Color(255, 169, 33),
                    Manager.DrawManager.Fonts[DrawManagerImpl.FontName.TooltipText], width));
            }

            return sections;
        }
    }
}
