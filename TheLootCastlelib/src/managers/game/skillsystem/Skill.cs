/*
 * Represents one owned skill built from a SkillTemplate: a unique id from a static counter, level,
 * rarity, price, its SkillEffects, and a per-room flag array of target rooms. Name, description
 * and other identity text come straight from the template. The constructor stamps each effect with
 * the skill's id and tells it which rooms are affected. activate and deactivate then walk every
 * flagged room and forward the rank to each effect, which does the room and map work.
 * getHighscoreData flattens the skill and the rank texts of all its effects into one
 * underscore-separated string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers.game.skillsystem.effects;
using LORDELOR.managers.gui.textbox;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    public class Skill
    {
        /// <summary>
        /// The trigger and poison templates size their per-rank arrays with this value.
        /// </summary>
        public static int RankCount = 5;
        /// <summary>
        /// Starts at -1 so the first skill gets id 0; shared by all skills.
        /// </summary>
        private static int lastSkillId = -1;

        public enum Rarity
        {
            White,
            Green,
            Blue,
            Purple,
            Orange,
            Red
        }

       	private int id;
       	public int Id { get { return id; } }

       	public string Name { get { return skillTemplate.Name; } }

       	public string Description { get { return skillTemplate.Description; } }

       	public int IconId { get { return skillTemplate.IconId; } }

       	public string AtmoText { get {return skillTemplate.AtmoText; } }

       	public int SlotRoomId { get { return skillTemplate.SlotRoomId; } }

		private bool[] finalTargetRooms;
	    /// <summary>
	    /// Returns the list of rooms this skill has influence on.
	    /// </summary>
	    public bool[] TargetRooms { get { return finalTargetRooms; } }

        /// <summary>
        /// Gets a value indicating whether this instance affects only the slotroom-itself.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance affects only itself; otherwise, <c>false</c>.
        /// </value>
        public bool AffectsOnlyItself
        {
            get
            {
                // True when no flagged room differs from SlotRoomId, which also covers an array
                // with no flags at all.
                for (int i = 0; i < TargetRooms.Count(); ++i)
                {
                    if (TargetRooms[i] && (i != SlotRoomId))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// Gets a value indicating whether this instance affects all rooms.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance affects all rooms; otherwise, <c>false</c>.
        /// </value>
        public bool AffectsAllRooms
        {
			get {
				bool result = true;
				// An empty array yields true.
				foreach (bool toCheck in TargetRooms)
					result = result && toCheck;
				return result;
			}
        }

       	public int Rank;

        private int level;
        public int Level { get { return level; } }

        private Rarity skillRarity;
        public Rarity SkillRarity { get { return skillRarity; } }

        private int buyPrice;

        /// <summary>
        /// Gets the sell price for this skill
        /// </summary>
        /// <returns>SellPrice for this Skill</returns>
        public int SellPrice { get { return (int)Math.Floor(buyPrice * (float)Manager.GameStateManager.GameParams.SkillSellFactor); } }

        public int BuyPrice { get { return buyPrice; } }

        private SkillEffect[] effects;

        public SkillEffect[] Effects
        {
            get
            {
                return effects;
            }
        }

        /// <summary>
        /// Picks each effect's prototype at the current Rank. getPrototype indexes rank - 1, so
        /// Rank must lie between 1 and the prototype count when this is read; the initial 0 would
        /// be out of range.
        /// </summary>
        public EffectInstance[] ActiveEffectPrototypes
        {
            get
            {
                List<EffectInstance> prototypes = new List<EffectInstance>();
                foreach (SkillEffect effect in effects)
                {
                    prototypes.Add(effect.getPrototype(Rank));
                }
                return prototypes.ToArray();
            }
        }


        private SkillTemplate skillTemplate;

        public Skill(SkillTemplate skillTemplate, int level, Rarity rarity, int buyPrice, SkillEffect[] skillEffects, bool[] finalTargetRooms)
        {
            // Increment then read, so ids are consecutive in construction order.
            lastSkillId++;
            id = lastSkillId;

            this.skillTemplate = skillTemplate;
            this.level = level;
            skillRarity = rarity;
            this.buyPrice = buyPrice;

            this.effects = skillEffects;
            this.finalTargetRooms = finalTargetRooms;

            Rank = 0;

            foreach (SkillEffect skillEffect in skillEffects)
            {
                // SkillTemplateId receives this skill's Id.
                skillEffect.SkillTemplateId = id;
                // Prototypes learn the target rooms once, at construction.
                skillEffect.notifyAffectedRooms(finalTargetRooms);
            }
        }

        public void activate(bool skeletonRelated, int rank, GameTime gameTime)
        {
            // Effects are applied room by room; for each flagged room, every effect runs in array
            // order.
            for (int i = 0; i < TargetRooms.Length; ++i)
            {
                if (TargetRooms[i])
                {
                	foreach(SkillEffect effect in effects)
                	{
                   		effect.activate(skeletonRelated, rank, i, gameTime);
                	}
				}
			}
        }

       	public void deactivate(bool skeletonRelated, int rank, GameTime gameTime)
       	{
			for (int i = 0; i < TargetRooms.Length; ++i)
			{
				if (TargetRooms[i])
                {
                    foreach (SkillEffect effect in effects)
                    {
                        // Argument order differs from activate: room comes before rank here,
                        // matching SkillEffect.deactivate.
                        effect.deactivate(skeletonRelated, i, rank, gameTime);
                    }
                }
			}
       	}

		public static Color rarityToColor(Rarity rarity)
		{
			// Any value outside the six rarities falls back to white.
			switch (rarity) {
                case Rarity.White:
                    return new Color(255, 255, 255);
                case Rarity.Green:
                    return new Color(45, 215, 28);
                case Rarity.Blue:
                    return new Color(46, 76, 255);
		        case Rarity.Purple:
		            return new Color(152, 69, 255);
                case Rarity.Orange:
                    return new Color(255, 141, 30);
                case Rarity.Red:
		            return new Color(255, 43, 43);
                default:
                    return Color.White;
			}
		}

        public virtual string getHighscoreData(string sep)
        {
            // Every field, including the last, is followed by an underscore; booleans print as
            // True or False and SkillRarity as its enum name. The order is template id, name,
            // description, icon, atmo text, one flag per room, rank, level, rarity, buy and sell
            // price, effect count, then the rank texts of each effect.
            string sefData = "";
            string d = "_";
            sefData += skillTemplate.UniqueSkillTemplateId + d;
            sefData += Name + d;
            sefData += Description + d;
            sefData += IconId + d;
            sefData += AtmoText + d;
            foreach (bool bo in TargetRooms)
            {
                sefData += bo + d;
            }
            sefData += Rank + d;
            sefData += Level + d;
            sefData += SkillRarity + d;
            sefData += buyPrice + d;
            sefData += SellPrice + d;

            if (effects.Length > 0)
            {
                sefData += effects.Length + d;
                foreach (SkillEffect eff in effects)
                {
                    // Always five rank texts per effect, for ranks 1 to 5, with text codes
                    // stripped.
                    for (int j = 1; j <= 5; j++)
                    {
                        sefData += TextSection.removeCodes(eff.getRankDescription(j))  + d;
                    }
                }
            }
            else
            {
                // With no effects, only the count 0 follows.
                sefData += "0" + d;
            }

            return sefData;
        }

    }
}
