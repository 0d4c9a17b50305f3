/*
 * Builds a randomly rolled, purchasable Skill for one of five castle rooms from a fixed catalogue
 * of templates plus any custom templates supplied by the content packs. The constructor runs once,
 * before any roll. It gathers all templates, sorts them into five per-room lists and builds
 * running totals of their drop tokens; after that these arrays are only read. generateSkill then
 * uses those totals for a weighted template pick and rolls a line level. It derives rarity from
 * quest ranks and room bonuses, prices the skill, splits effect points across the template's
 * effects and draws the rooms the skill applies to. Callers must check canGenerateSkill for a room
 * first, because generateSkill assumes that room's list is non-empty. generateEffect is separate:
 * it wraps one property modifier in a throwaway template to produce a lone EffectInstance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem.effects;
using TheLootCastle.lib.managers.game.skillsystem.effecttemplates;
using LORDELOR.managers.draw.particle;

namespace TheLootCastle.lib.managers.game.skillsystem {
	/// <summary>
	/// This class contains all skill templates. The skill template generator
	/// can create skill templates with calls to generate. The rooms from 
	/// the alchemy lab, trophy room, armory, training hall and library are supported.
	/// </summary>
	public class SkillGenerator {		
		//Load Option
		private bool loadOriginalsFromFile = false;

		//Serializing
		private bool serializeOriginals = false;	

		//Skill Templates
		private List<SkillTemplate>[] skillTemplates;		//Divided in different rooms
		/// <summary>
		/// Every template known to the generator, in load order: built-in templates first (when
		/// enabled), then the content packs' custom skills. It stays public and unchanged after
		/// construction; the per-room lists below hold the same objects, not copies.
		/// </summary>
		public List<SkillTemplate> tempSkillTemplates;		//Used for generating
		/// <summary>
		/// One list per room, index-aligned with skillTemplates: entry i is the sum of DropTokens
		/// for templates 0..i of that room. Because the values only ever grow, the first entry
		/// strictly greater than a random draw identifies a template in proportion to its token
		/// share.
		/// </summary>
		private List<int>[] summedDropTokens;				//Shortens about the heavy weight
		/// <summary>
		/// Per room, the last value of the matching summedDropTokens list, i.e. the room's total
		/// token weight; it is the exclusive upper bound for the random draw in generateSkill and
		/// stays 0 for a room without templates.
		/// </summary>
		private int[] dropTokenSums;						//Just sums of the arrays above
		


		/// <summary>
		/// The Constructor is used for
		/// the loading and calculation tasks.
		/// </summary>
		public SkillGenerator() {
			//Generate the Temporary Skill Template List
			this.tempSkillTemplates = new List<SkillTemplate>();
			
			//There Serializing and Loading in one block
			if( this.serializeOriginals )
				Manager.GameStateManager.ContentPacks.serializeOriginalSkills( this.getOriginals() );

			//Load the Original Skills, if the config demands it
			if( Manager.Opts.LoadOriginalSkills )
				if( this.loadOriginalsFromFile )
					this.tempSkillTemplates.AddRange( Manager.GameStateManager.ContentPacks.loadOriginalSkillTemplatesFromFile() );
				else
					this.tempSkillTemplates.AddRange( this.getOriginals() );
			else
				Manager.GameStateManager.ContentPacks.CustomContent = true;

			//Add the custom Skills
			this.tempSkillTemplates.AddRange( Manager.GameStateManager.ContentPacks.CurrentSkills );

			//Sum up the drop tokens
			this.skillTemplates = new List<SkillTemplate>[ 5 ];			
			// Allocated with the same length as skillTemplates so both arrays can be indexed by
			// the same room id; the fixed 5 must match the five-element room arrays used
			// elsewhere, such as targetRooms and the template room masks.
			this.summedDropTokens = new List<int>[ 5 ];
			// Every room gets an empty list even if no template will land in it, so
			// canGenerateSkill can read Count instead of hitting a null entry.
			for ( int a = 0; a < this.skillTemplates.Length; a++ ) {
				this.skillTemplates[ a ] = new List<SkillTemplate>();
				this.summedDropTokens[ a ] = new List<int>();
			}
			// Walks all templates once in load order, so within a room the templates keep their
			// relative order and the running totals grow in that same order.
			for ( int a = 0; a < this.tempSkillTemplates.Count; a++ ) {
				// SlotRoomId is used directly as an array index, so every template, built-in or
				// custom, must carry a room id from 0 to 4; anything else throws
				// IndexOutOfRangeException during construction.
				int current = this.tempSkillTemplates[ a ].SlotRoomId;
				// Appending here and to summedDropTokens in the same iteration keeps the two lists
				// index-aligned, which the template pick in generateSkill depends on.
				this.skillTemplates[ current ].Add( this.tempSkillTemplates[ a ] );
				// The running total for a room starts at 0 for its first template and otherwise
				// continues from the last stored total of that same room, not of the previous
				// template overall.
				int sum = 0;
				if ( this.summedDropTokens[ current ].Count > 0 )
					sum = this.summedDropTokens[ current ].Last();
				// Example: three templates land in room 0 with 1000, 1000 and 600 tokens, giving
				// the list [1000, 2000, 2600]. A template with 0 tokens just repeats the previous
				// total.
				this.summedDropTokens[ current ].Add( sum + this.tempSkillTemplates[ a ].DropTokens );
			}

			//Final sums
			this.dropTokenSums = new int[ 5 ];
			// Copies each room's grand total out of its running-total list; rooms with no
			// templates skip the assignment and keep the default 0.
			for ( int a = 0; a < this.dropTokenSums.Length; a++ )
				if ( this.summedDropTokens[ a ].Count > 0 )
					this.dropTokenSums[ a ] = this.summedDropTokens[ a ].Last();
		}


		/// <summary>
		/// Tests, if there are possible templates for a room.
		/// </summary>
		/// <param name="roomId">the slot room id</param>
		/// <returns>can a skill template be generated for that room?</returns>
		public bool canGenerateSkill( int roomId ) {
			// generateSkill calls First() on the room's template list, which throws
			// InvalidOperationException when the list is empty, so this check must pass before
			// asking for a skill. A roomId outside 0..4 throws here as well.
			return this.skillTemplates[ roomId ].Count > 0;
		}


		/// <summary>
		/// Creates a new skill template from the availables in the given room.
		/// The target room is not changed by the creating process.
		/// </summary>
		/// <param name="roomId">the slot room id</param>
		/// <param name="minLevel">the lowest possible skill line level ( inclusive )</param>
		/// <param name="maxLevel">the highest possible skill line level ( not inclusive )</param>
		/// <param name="maxAvailableLineLevel">max available line level minimizing database requests</param>
		/// <param name="maxAvailable">create max available skill templates</param>
		/// <returns>the new skill</returns>
		public Skill generateSkill( int roomId, int minLevel, int maxLevel, int maxAvailableLineLevel, bool maxAvailable ) {
			//Choose random available skill template
			SkillTemplate templ = this.skillTemplates[ roomId ].First();
			// Next(n) yields 0..n-1, so the draw always lies below the room's total. With totals
			// [1000, 2000, 2600] a draw of 1500 is in the second band. When the total is 0, Next
			// returns 0 and no band matches, leaving the First() default in place.
			int random = LORDELOR.common.UtilRandom.Generator.Next( this.dropTokenSums[ roomId ] );
			int index;
			// Linear scan over the running totals; the first position whose total exceeds the draw
			// wins, so each template is picked with probability DropTokens / room total (1000/2600
			// for the first one in the example above).
			for ( index = 0; index < this.summedDropTokens[ roomId ].Count; index++ )
				if ( random < this.summedDropTokens[ roomId ].ElementAt( index ) ) {
					// The same index selects from skillTemplates because both lists were filled
					// together in the constructor; on a List, ElementAt uses the indexer, so this
					// is a direct lookup.
					templ = this.skillTemplates[ roomId ].ElementAt( index );
					break;
				}
			
			//Level variety
			int lineLevel = minLevel;
			// The random range reaches two levels beyond maxLevel. Example: minLevel 3 and
			// maxLevel 5 give a range of 3..7. NextDouble() * 4 is rounded, so the two end levels
			// each cover half an interval (about 1/8 chance each) while 4, 5 and 6 get about 1/4
			// each.
			int maxLevelBuild = maxLevel + 2;
			// With maxAvailable set, no random level is drawn at all: the caller's precomputed
			// maxAvailableLineLevel becomes the line level, and minLevel and maxLevel are ignored.
			if ( maxAvailable ) {							//Create max available levels
				lineLevel = maxAvailableLineLevel;
				maxLevelBuild = maxAvailableLineLevel;
			} else
				lineLevel = minLevel + ( int ) Math.Round( ( LORDELOR.common.UtilRandom.Generator.NextDouble() * ( maxLevelBuild - minLevel ) ) );
			
			//Generate the skill corresponding to the following calculations
			#region Rarity
			//Define probabilities depending on the restrictions in the template
			//Chances and Priceing
			float[] priceLowerings = new float[ 6 ];
			// One multiplier per rarity tier, White through Red. Tier a reads quest 20 + a, so
			// quests 20..25 each boost exactly one tier. Despite the array's name, the values
			// multiply drop weights below and do not touch the price.
			for ( int a = 0; a < priceLowerings.Length; a++ ) {
				// A neutral 1 is the default, so a tier whose quest rank is negative or outside
				// 0..2 keeps its base weight unchanged.
				priceLowerings[ a ] = 1.0f;
				// activeRank is called twice with the same id, once for this guard and once for
				// the switch; only ranks 0, 1 and 2 have a case.
				if ( QuestManager.activeRank( 20 + a ) >= 0 )
					switch ( QuestManager.activeRank( 20 + a ) ) {
						case 0:
							// Rank 0 adds 10 for the Red tier (a == 5) and 1 for every other tier,
							// giving multipliers of 11 and 2.
							priceLowerings[ a ] += a == 5 ? 10.0f : 1.0f;
							break;
						case 1:
							// Rank 1 gives a Red multiplier of 101 and a multiplier of 3 for the
							// other tiers.
							priceLowerings[ a ] += a == 5 ? 100.0f : 2.0f;
							break;
						case 2:
							// Rank 2 gives a Red multiplier of 1001 and a multiplier of 11 for the
							// other tiers. Example: Red's base weight of 100 becomes 100100 before
							// any room bonus.
							priceLowerings[ a ] += a == 5 ? 1000.0f : 10.0f;
							break;
					}
			}
			// This initial White is always overwritten by the sampled rarity below; it only gives
			// the variable a definite value.
			Skill.Rarity rarity = Skill.Rarity.White;
			// Base weights per tier in the same White-to-Red order. With no quest multipliers and
			// neutral bonuses they total 820900, so White is picked about 60.9% of the time, Green
			// about 24.4%, Blue about 11%, Purple about 3.7%, Orange about 0.1% and Red about
			// 0.012%.
			float[] dropchances = new float[ 6 ] {
				500000,
				200000,
				90000,
				30000,
				800,
				100
			};
			// Room bonus types in the same tier order as dropchances; position a in both arrays
			// must describe the same rarity, or a room's bonus would scale the wrong tier.
			RoomState.BonusType[] bonuses = new RoomState.BonusType[ 6 ] {
				RoomState.BonusType.RarityWhite,
				RoomState.BonusType.RarityGreen,
				RoomState.BonusType.RarityBlue,
				RoomState.BonusType.RarityPurple,
				RoomState.BonusType.RarityOrange,
				RoomState.BonusType.RarityRed
			};
			// Final weight = quest multiplier × base weight × the room's bonus for that tier,
			// floored to a whole number. Example: Green with quest rank 1 (3) and a bonus of 1.1
			// gives floor(3 × 200000 × 1.1) = 660000. With a bonus of 0 the tier can no longer be
			// drawn.
			for ( int a = 0; a < dropchances.Length; a++ )
				dropchances[ a ] = (int)Math.Floor( priceLowerings[ a ] * dropchances[ a ] * Manager.GameStateManager.CurrentGameState.Rooms[ roomId ].getBonus( bonuses[ a ] ) );
			// Holds the normalised probabilities that are handed to the sampler; it has one slot
			// per tier, like dropchances.
			float[] dropvector = new float[ dropchances.Length ];
			// The divisor is accumulated as an int from the already floored weights. With all
			// multipliers and bonuses neutral it reaches 820900.
			int divisor = 0;
			for ( int a = 0; a < dropvector.Length; a++ )
				divisor += ( int ) dropchances[ a ];
			// Each weight is divided by the total, so the vector sums to 1. Example with neutral
			// factors: Blue gets 90000 / 820900 ≈ 0.1096.
			for ( int a = 0; a < dropvector.Length; a++ )
				dropvector[ a ] = dropchances[ a ] / ( float ) divisor;
			// UtilRandom.sample returns the index of a slot in the probability vector, which is
			// the tier position used in the arrays above.
			int rarityIndex = UtilRandom.sample( dropvector );
			// Enum.GetValues lists the enum's values sorted by their numeric value, so the tier
			// index is turned into a Skill.Rarity only if the enum's ascending order is the same
			// White-to-Red order used by dropchances and bonuses.
			rarity = ( Skill.Rarity ) Enum.GetValues( typeof( Skill.Rarity ) ).GetValue( rarityIndex );
			
			// Enum comparison uses the underlying numbers: a rarity below the template's minimum
			// is raised to that minimum, while higher rolls are kept. Every built-in template uses
			// White as its minimum, so only custom templates can trigger this.
			if ( rarity < templ.MinRarity )
				rarity = templ.MinRarity;

			// Runs after the minimum-rarity clamp, so while the GUI manager's tutorial is active
			// every generated skill is White, even for a template whose minimum is higher.
			if ( Manager.GuiManager.Tutorial.Active )
				rarity = Skill.Rarity.White;
			#endregion

			//Calculate cost of the skill
			int rarityBonus = 0;
			// Extra effect points per rarity: White 0, Green 2, Blue 8, Purple 20, Orange 40, Red
			// 60. They are added to the line level for each effect template, so rarer skills get
			// stronger effects as well as a higher price.
			switch ( rarity ) {
				case Skill.Rarity.White:
					rarityBonus = 0;			
					break;
				case Skill.Rarity.Green:
					rarityBonus = 2;
					break;
				case Skill.Rarity.Blue:
					rarityBonus = 8;
					break;
				case Skill.Rarity.Purple:
					rarityBonus = 20;
					break;
				case Skill.Rarity.Orange:
					rarityBonus = 40;
					break;
				case Skill.Rarity.Red:
					rarityBonus = 60;
					break;
			}
			// Total effect points = (lineLevel + rarityBonus) × number of effect templates.
			// Example: line level 5, Blue (8) and a two-effect template give (5 + 8) × 2 = 26
			// points, which are later split between the two effects and also drive the price.
			int effectSum = lineLevel * templ.EffectTemplateCount + rarityBonus * templ.EffectTemplateCount;
			
			// A price multiplier built from two quest ranks around a neutral 1; it is only applied
			// in the second cost step.
			float uniqueLowerer = 1.0f;
			// Quest 16 raises the price: rank 0 adds 0.5, rank 1 adds 1 and rank 2 adds 2, so the
			// multiplier can reach 3 on its own.
			switch ( QuestManager.activeRank( 16 ) ) {
				case 0:
					uniqueLowerer += 0.5f;
					break;
				case 1:
					uniqueLowerer += 1.0f;
					break;
				case 2:
					uniqueLowerer += 2.0f;
					break;
			}
			// Quest 17 lowers the same multiplier by 0.25, 0.5 or 1. Combined with quest 16 the
			// result ranges from 0 (quest 16 inactive, quest 17 at rank 2, making the skill free)
			// up to 3. Example: ranks 1 and 0 give 1 + 1 − 0.25 = 1.75.
			switch ( QuestManager.activeRank( 17 ) ) {
				case 0:
					uniqueLowerer -= 0.25f;
					break;
				case 1:
					uniqueLowerer -= 0.5f;
					break;
				case 2:
					uniqueLowerer -= 1.0f;
					break;
			}
			
			// Base price = effectSum × SkillBuyPriceFactor × (1 + rarity value) / 2 × 15 × 0.958.
			// The rounded term always comes out as 15, because 14.95 + [0, 0.201) stays within
			// [14.95, 15.151). Example: 26 points, factor 1 and a rarity value of 2 give 26 × 1.5
			// × 15 × 0.958 = 560.43, floored to 560.
			int cost = (int)Math.Floor( effectSum *  Manager.GameStateManager.GameParams.SkillBuyPriceFactor * ( ( 1 + ( int )rarity ) / 2.0f ) * ( int )Math.Round( 14.95 + UtilRandom.Generator.NextDouble() * 0.201 ) * 0.958f );
			// The second step scales the price by uniqueLowerer and removes the room's Buy bonus
			// as a fraction, flooring again. Example: 560 with multiplier 1 and a Buy bonus of 0.1
			// gives floor(560 × 0.9) = 504.
			cost = (int)Math.Floor( uniqueLowerer * cost * ( 1.0f - Manager.GameStateManager.CurrentGameState.Rooms[ roomId ].getBonus( RoomState.BonusType.Buy ) ) );

			//Create effects
			SkillEffect[] effects = new SkillEffect[ templ.EffectTemplateCount ];
			// Points still left to hand out; each effect except the last takes a random share, and
			// the last one receives whatever remains.
			int actualEffectSum = effectSum;
			// Stops one short of the last effect, so a single-effect template skips the loop
			// entirely and its one effect receives the full effectSum (for example (5 + 2) × 1 = 7
			// points at level 5, Green).
			for ( int a = 0; a < templ.EffectTemplateCount - 1; a++ ) {
				// The draw is Next(remaining) + 1 minus the number of effects still to come after
				// this one. For the effect just before the last, that count is 1, giving
				// 0..remaining−1, which leaves the last effect at least 1 point. Example with 26
				// points and two effects: the first gets 0..25, the last 1..26.
				int effectLevel = UtilRandom.Generator.Next( actualEffectSum ) + 1 - ( templ.EffectTemplateCount - ( a + 1 ) );
				// Effect templates are consumed by position, so template index a always produces
				// effect slot a; the effects array is sized from EffectTemplateCount, which must
				// match the length of EffectTemplates.
				effects[ a ] = new SkillEffect( templ.EffectTemplates[ a ], effectLevel );
				// Stamps the generating template's unique id onto the effect so the effect can be
				// traced back to its skill template.
				effects[ a ].SkillTemplateId = templ.UniqueSkillTemplateId;
				// Subtracting what was just given away keeps the invariant that the points handed
				// out plus the remaining points always equal effectSum.
				actualEffectSum -= effectLevel;
			}
			// The last effect takes the remainder, so the levels of all effects always add up to
			// exactly effectSum. Example: 26 points with a first draw of 10 leaves 16 for the
			// second effect.
			effects[ effects.Length - 1 ] = new SkillEffect( templ.EffectTemplates[ effects.Length - 1 ], actualEffectSum );

			//Roulette selection of room pseudotargets
			bool[] targetRooms = new bool[SkillGenerator.RarityCount - 1];
			// The number of rooms the skill should affect depends on rarity: one room for White,
			// up to every room for Orange and Red. The actual count can be lower when the template
			// forbids some rooms.
			int howManyToSelect = 0;
			switch ( rarity ) {
				case Skill.Rarity.White:		//1 Targets
					howManyToSelect = 1;
					break;
				case Skill.Rarity.Green:		//2 Targets
					howManyToSelect = 2;
					break;
				case Skill.Rarity.Blue:			//3 Targets
					howManyToSelect = 3;
					break;
				case Skill.Rarity.Purple:		//4 Targets
					howManyToSelect = 4;
					break;
				// Orange and Red both ask for 5, which equals the size of the room pool, so every
				// room the template allows is selected.
				case Skill.Rarity.Orange:		//All Targets
					howManyToSelect = 5;
					break;
				case Skill.Rarity.Red:			//All Targets
					howManyToSelect = 5;
					break;
			}

			// Tracks whether any room was marked; if none was, the skill falls back to the room it
			// was generated for.
			bool selected = false;
			// The pool of candidate rooms 0..4; rooms are removed as they are drawn, so each room
			// is considered at most once.
			List<int> targetChoose = new List<int>(){ 0, 1, 2, 3, 4 };
			// The loop runs at most five times, one draw per room, and ends early once enough
			// rooms are marked. Example for Blue (3) with only rooms 0, 2 and 4 allowed: draws 3
			// (skipped), 0, 4, 1 (skipped), 2 end with all three marked.
			for ( int a = 0; a < SkillGenerator.RarityCount - 1 && howManyToSelect > 0; a++ ) {
				// The index is drawn uniformly from the rooms still left, which makes this a
				// random ordering of the rooms without replacement.
				int rndNumber = LORDELOR.common.UtilRandom.Generator.Next( targetChoose.Count );
				int targetRoom = targetChoose.ElementAt( rndNumber );
				// Removing the drawn room from the pool keeps it from being drawn twice and
				// shrinks the range of the next Next call.
				targetChoose.RemoveAt( rndNumber );

				// A room the template does not allow still uses up its draw but does not count
				// toward howManyToSelect; if the template allows fewer rooms than requested, every
				// allowed room ends up marked.
				if ( templ.TargetRooms[ targetRoom ] == false )
					continue;
				
				// Only accepted rooms lower the remaining count, so the loop can stop as soon as
				// the rarity's quota is met.
				howManyToSelect--;
				targetRooms[ targetRoom ] = true;
				selected = true;
			}
			
			//Check if targetRooms are all false, not possible these are generated from NPCs!
			if ( !selected )
				targetRooms[ roomId ] = true;

			//Return the final skill
			return new Skill( templ, lineLevel, rarity, cost, effects, targetRooms );
		}
		
		
		/// <summary>
		/// The original skill templates are retrieved from this
		/// function.
		/// In the finish version, this function contains only 
		/// the definition of all skill templates specifed in the
		/// aspect document. There are no XML loadings and file
		/// copying operations.
		/// </summary>
		/// <returns>all original skill templates</returns>
		private List<SkillTemplate> getOriginals() {
			// The built-in catalogue. A new list and new template objects are created on every
			// call. Entries are grouped by their sixth argument, 0 through 4, the same five values
			// the constructor uses to bucket templates by room. Every entry passes an all-true
			// five-element bool array and White as its minimum rarity. Ids 118 and 119 are listed
			// among their room groups rather than at the end, so list position and id do not line
			// up.
			List<SkillTemplate> templates = new List<SkillTemplate>() {
				new SkillTemplate(0, "Sharpened Swords", 5, "These swords will pierce through the enemies' armor.", "Increases the damage done by the skeletons percentaged.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Damage Bonus", "+Damage", 5, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(0.01f,0.05f,0.45f,0.50f), EffectInstance.Percentage.Percentage )
				} ),
				new SkillTemplate(1, "Hardened Shields", 6, "A special method of hardening the wooden shields.", "Increases the blocked damage of the skeletons.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Blocking Reduction Bonus", "+Reduction", 6, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.01f,0.05f,0.50f,0.45f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(2, "Lightweight Metal", 7, "A lighter weapon will hit faster, but weaker.", "Increases attack speed statical, but decreases damage done by the skeletons percentaged.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Attack Speed Bonus", "+AttackSpeed", 7, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-100.0f,-120.0f,-450.0f,-500.0f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Damage Penalty", "-Damage", 7, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(-0.01f,-0.015f,-0.07f,-0.09f), EffectInstance.Percentage.Percentage )
				} ),
				new SkillTemplate(3, "Offensive Training", 8, "The skeletons are trained to spot the enemies' weak points, but at the cost of their defense.", "Increases critical hit chance, but decreases blocking chance of the skeletons (both statically).", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Critical Hit Chance Bonus", "+CritHitChance", 8, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.05f,0.075f,0.20f,0.25f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Blocking Chance Penalty", "-BlockChance", 8, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(-0.01f,-0.05f,-0.10f,-0.14f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(4, "Riposte", 20, "Every pain is repayed.", "Skeletons strike instantly back, if they block successfully.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Riposte", "Counterattack", 20, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(5.0f,15.0f,500.0f,550.0f), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Target, new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful), "on successful block" )
				} ),
				new SkillTemplate(5, "Offensive Lesson", 21, "A short lesson in spotting weak points.", "Increases the hit chance of the skeletons statically.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Hit Chance Bonus", "+HitChance", 21, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.01f,0.03f,0.10f,0.13f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(6, "Lightweight Wood", 22, "This special processing of wood used for the shields allow faster reactions.", "Increases attack speed and blocking chance, but decreases the blocked damage of the skeletons (all statically).", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Attack Speed Bonus", "+AttackSpeed", 22, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-50.0f,-60.0f,-120.0f,-150.0f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Blocking Chance Bonus", "+BlockChance", 22, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.01f,0.05f,0.15f,0.20f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Blocking Reduction Penalty", "-Reduction", 22, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(-0.05f,-0.065f,-0.45f,-0.55f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(7, "Defensive Lesson", 23, "Short instruction to use... this damn shield.", "Increases the blocking chance of the skeletons statically.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Blocking Chance Bonus", "+BlockChance", 23, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.02f,0.04f,0.13f,0.15f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(8, "Defensive Training", 24, "The skeletons got trained in many sessions to hide their weak spots.", "Increases blocking chance, but decreases hit chance of the skeletons (both statically).", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Blocking Chance Bonus", "+BlockChance", 24, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.01f,0.05f,0.16f,0.20f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 24, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.01f,-0.02f,-0.09f,-0.01f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(9, "Burning Shields", 25, "The wooden shields of the skeletons are burning which will hurt attacking enemies.", "Attackers get damage, if they hit a skeleton.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Burning Shields", "Counterattack", 25, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(1.0f,5.0f,200.0f,300.0f), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Target, new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlock), "on getting hit" )
				} ),
				new SkillTemplate(10, "Heavy-weight Wood", 26, "The shields get metal extensions, which makes them heavier.", "Increases blocking chance, but increases attack speed and decreases the blocked damage of the skeletons (all statically).", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Blocking Reduction Bonus", "+Reduction", 26, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.05f,0.09f,0.40f,0.45f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Attack Speed Penalty", "-AttackSpeed", 26, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(70.0f,80.0f,150.0f,200.0f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 26, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.01f,-0.03f,-0.45f,-0.50f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(11, "Heavy-weight Metal", 27, "Hits as hard as it is difficult to swing.", "Increases damage done by the skeletons percentaged, but decreases their attack speed.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Damage Bonus", "+Damage", 27, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(0.01f,0.05f,0.12f,0.16f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Attack Speed Penalty", "-AttackSpeed", 27, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(50.0f,70.0f,120.0f,140.0f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(12, "Fast Reflexes", 28, "With these fast reflexes, the skeletons can parry enemy attacks efficiently.", "Decreases the blocking cooldown of the skeletons.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Blocking Cooldown Bonus", "-BlockCooldown", 28, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingCooldown, new EffectTemplateBounds(-10.0f,-20.0f,-1000.0f,-1100.0f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(13, "Brute Force", 29, "Pure strength crushes the bones of the living.", "Increases the damage done by the skeletons.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Damage Bonus", "+Damage", 29, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(1.0f,5.0f,900.0f,930.0f), EffectInstance.Percentage.Static )
				} ),	
				new SkillTemplate(14, "Seven at One Blow", 30, "Lucky bastards.", "Increases the critical hit multiplier of the skeletons.", 0, new bool[5]{true,true,true,true,true}, 600, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Critical Hit Multiplier Bonus", "+CritMultiplier", 30, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(0.1f,0.5f,2.0f,3.0f), EffectInstance.Percentage.Static )
				} ),	
				new SkillTemplate(15, "Catalyst", 31, "If skeletons hit hard, with this extension they hit even harder.", "Increases the critical hit multiplier of the skeletons percentaged.", 0, new bool[5]{true,true,true,true,true}, 900, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Critical Hit Multiplier Bonus", "+CritMultiplier", 31, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(0.1f,0.2f,1.2f,1.4f), EffectInstance.Percentage.Percentage )
				} ),
				new SkillTemplate(16, "Encouraged", 32, "Courage through fight.", "Every successfull hit by a skeleton increases his critical hit chance statically. This is stackable.", 0, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Encouraged", "Hit=>+CritHitChance", 32, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(2000,4000,16000,20000), new PropertyModifierEffectTemplate( "Encourages", "+CritHitChance", 32, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.01f,0.015f,0.045f,0.05f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit) )
				} ),
				new SkillTemplate(17, "Fear of Death", 33, "No one should push a beast into a corner.", "If a skeleton gets damage while having less than 10% life, his attack speed increases for 3 seconds statically.", 0, new bool[5]{true,true,true,true,true}, 900, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Fear of Death", "LowHealth=>+AttackSpeed", 33, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(3000), new PropertyModifierEffectTemplate( "Fear of Death", "+AttackSpeed", 33, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-100.0f,-200.0f,-1100.0f,-1300.0f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetDamage), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsLessOrEqual, 0.1f, true, true)) )
				} ),
				new SkillTemplate(18, "Critical Breakdown", 34, "One successful, hard attack can break someones defense totally.", "If a skeleton performs a critical attack, his hit chance is increased statically for some seconds.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Critical Breakdown", "Crit=>+HitChance", 34, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(4000,6000,22000,25000), new PropertyModifierEffectTemplate( "Critical Breakdown", "+HitChance", 34, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.1f,0.12f,0.20f,0.22f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHitCritical) )
				} ),
				new SkillTemplate(19, "Critical Demoralization", 35, "The reliable shields of the skeletons will demoralize the attackers even more.", "If a skeleton performs a critical attack, his blocking chance is increased statically for some seconds.", 0, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Critical Demoralization", "Crit=>+BlockChance", 35, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(4000,6000,22000,25000), new PropertyModifierEffectTemplate( "Critical Demoralization", "+BlockChance", 35, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.20f,0.24f,0.40f,0.45f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHitCritical) )
				} ),
				new SkillTemplate(118, "Vendetta", 118, "Focused. Target.", "Knights get slowed percentaged for a short time on hit. This is not stackable.", 0, new bool[5]{true,true,true,true,true}, 1200, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vendetta", "Hit=>-MovingSpeed", 118, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(10000,12000,17000,20000), new PropertyModifierEffectTemplate( "Vendetta", "-MovingSpeed", 118, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.MovingSpeed, new EffectTemplateBounds(-0.05f,-0.10f,-0.45f,-0.52f), EffectInstance.Percentage.Percentage ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit) )
				} ),
				new SkillTemplate(20, "Appeasing Pork", 36, "This pig meat will appease your skeletons.", "Increases the health percentaged, but decreases the hit chance of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 36, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.25f,0.30f,2.5f,2.6f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 36, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.015f,-0.025f,-0.30f,-0.35f), EffectInstance.Percentage.Static )
				} ),	
				new SkillTemplate(21, "Drowsy Steak", 37, "Tasty but drowsy.", "Increases the health percentaged, but decreases the blocking chance of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 36, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.21f,0.322f,2.49f,2.51f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Blocking Chance Penalty", "-BlockChance", 37, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(-0.02f,-0.03f,-0.40f,-0.45f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(22, "Inattentive Chicken", 47, "Gorged skeletons will be satisfied, but also inattentive!", "Increases the health percentaged, but decreases the critical hit chance of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 47, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.215f,0.225f,2.495f,2.51f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Critical Hit Chance Penalty", "-CritHitChance", 47, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(-0.01f,-0.02f,-0.06f,-0.07f), EffectInstance.Percentage.Static )
				} ),	
				new SkillTemplate(23, "Lazy Rat Meat", 38, "Keeping of animals can get tedious. Rats are easy to get. Aren't they?", "Increases the health percentaged, but decreases the damage done of the skeletons (both percentaged).", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 38, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.215f,0.225f,2.495f,2.51f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Damage Penalty", "-Damage", 38, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(-0.05f,-0.075f,-0.15f,-0.16f), EffectInstance.Percentage.Percentage )
				} ),
				new SkillTemplate(24, "Thin-Skinned Fish", 39, "The small pool in the castle's garden still has some fishes. But they seem to be a bit brackish.", "Increases the health percentaged, but decreases the blocked damage of the skeletons (both percentaged).", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 39, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.22f,0.24f,2.44f,2.60f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Blocking Reduction Penalty", "-Reduction", 39, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(-0.06f,-0.12f,-0.18f,-0.21f), EffectInstance.Percentage.Percentage )
				} ),
				new SkillTemplate(25, "Heavy Mutton", 40, "No one will raise his sword while eating mutton.", "Increases the health percentaged, but also the respawn of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 40, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.22f,0.24f,2.54f,2.60f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Respawn Time Penalty", "+RespawnTime", 40, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.RespawnTime, new EffectTemplateBounds( 1000.0f, 2000.0f, 14000.0f, 15000.0f ), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(26, "Imbalanced Finger Food", 41, "They laughed, as I presented them my new recipe.", "Increases the health percentaged, but decreases the health regeneration of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 41, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.12f,0.14f,2.44f,2.5f), EffectInstance.Percentage.Percentage ),
					new PropertyModifierEffectTemplate( "Health Regeneration Penalty", "-HealthReg", 41, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(-1.0f,-2.0f,-100.0f,-120.0f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(27, "Imbalanced Hearty Food", 42, "It was really meant to be heartfelt.", "Increases the health regeneration statically, but decreases the health of the skeletons percentaged.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Regeneration Bonus", "+HealthReg", 42, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(2.0f,6.0f,500.0f,630.0f), EffectInstance.Percentage.Static ),
					new PropertyModifierEffectTemplate( "Health Penalty", "-Health", 42, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(-0.05f,-0.075f,-0.30f,-0.45f), EffectInstance.Percentage.Percentage )
				} ),	
				new SkillTemplate(28, "Tasty Soup", 43, "A good bloody soup and the skeletons will stay strong.", "Increases the health regeneration of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 900, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Regeneration Bonus", "+HealthReg", 43, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(1.0f,5.0f,200.0f,230.0f), EffectInstance.Percentage.Static )
				} ),	
				new SkillTemplate(29, "Meat Platter", 44, "Only a solid platter of meat can satiate a legion of the dead.", "Increases the health of the skeletons percentaged.", 1, new bool[5]{true,true,true,true,true}, 900, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 44, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.10f,0.15f,1.8f,2.0f), EffectInstance.Percentage.Percentage )
				} ),	
				new SkillTemplate(30, "Eye Soup", 45, "Eye Soup? Aye, Soup!", "Increases the health regeneration of the skeletons percentaged.", 1, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Regeneration Bonus", "+HealthReg", 45, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(0.25f,0.40f,290.0f,320.0f), EffectInstance.Percentage.Percentage )
				} ),	
				new SkillTemplate(31, "Flesh Puree", 46, "It might be easier to eat, but really?", "Increases the health of the skeletons statically.", 1, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Bonus", "+Health", 46, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(5.0f,10.0f,12000.0f,13000.0f), EffectInstance.Percentage.Static )
				} ),
				new SkillTemplate(32, "Fresh Supplies", 55, "New food packages arrived and they are ready if necessary.", "Every time a skeleton gets damage, his health regeneration is increased for some seconds statically. This is not stackable.", 1, new bool[5]{true,true,true,true,true}, 600, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Fresh Supplies", "GetDamage=>+HealthReg", 55, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(2000,3000,15000,20000), new PropertyModifierEffectTemplate( "Fresh Supplies", "+HealthReg", 55, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(1,3,200,300), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetDamage) )
				} ),
				new SkillTemplate(33, "Instant Fresh Supplies", 56, "A special kind of food packages, which can be delivered emergency situations.", "Every time a skeleton gets critical damage, his health regeneration is increased for some seconds statically. This is not stackable.", 1, new bool[5]{true,true,true,true,true}, 500, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Fresh Supplies", "GetCritDamage=>+HealthReg", 56, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(2200,3350,15100,21000), new PropertyModifierEffectTemplate( "Fresh Supplies", "+HealthReg", 56, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(3,6,800,900), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetDamageCritical) )
				} ),
				new SkillTemplate(34, "Greedy Cannibalism", 57, "Bones have a lot of calcium.", "Every time a skeleton dies in the relevant room, all the other skeletons heal some health instantly.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Greedy Cannibalism", "Death=>Heal", 57, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-3,-8,-650,-700), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons), "on death" )
				} ),
				new SkillTemplate(35, "Meatgrinder!", 58, "Eat everything and everyone as long as it is somehow useful.", "Every time a unit dies in the relevant room, all the skeletons in this room heal some health instantly.", 1, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Meatgrinder!", "Death=>Heal", 58, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-1,-4,-250,-300), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Both), "on death" )
				} ),
				new SkillTemplate(36, "Man Eater", 59, "The skeleton's supper. Freshly made.", "Every time a knight dies in the relevant room, all the skeletons heal some health instantly.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Greedy Cannibalism", "Death=>Heal", 59, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-2,-6,-500,-525), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Knights), "on death" )
				} ),
				new SkillTemplate(37, "Hustle Hustle Beer", 60, "They must zero in on the knights. Give them their time.", "Drunken skeletons have a lower hit chance, but if they hit, they get raged and their hit chance increases for some seconds statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 60, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.05f,-0.10f,-0.30f,-0.40f), EffectInstance.Percentage.Static ),
					new BoostPropertyTriggerEffectTemplate( "Hustle Hustle Beer", "Hit=>+HitChance", 60, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,25000), new PropertyModifierEffectTemplate( "Hustle Hustle Beer", "+HitChance", 60, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.2f,0.3f,0.80f,0.90f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit) )
				} ),
				new SkillTemplate(38, "Puncher's Beer", 61, "The big boys' favorite beer.", "Drunken skeletons have a lower hit chance, but if they hit, they get raged and their damage increases for some seconds statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 61, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.05f,-0.10f,-0.30f,-0.40f), EffectInstance.Percentage.Static ),
					new BoostPropertyTriggerEffectTemplate( "Puncher's Beer", "Hit=>+Damage", 61, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(3100,4200,21000,25500), new PropertyModifierEffectTemplate( "Puncher's Beer", "+Damage", 61, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.Damage, new EffectTemplateBounds(10f,15f,1110f,1230f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit) )
				} ),
				new SkillTemplate(39, "Dead Man's Beer", 62, "They come again, again and again. No one misses a free beer.", "Drunken skeletons have a lower hit chance, but if they hit, they get raged and their respawn time decreases for some seconds statically.", 1, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Hit Chance Penalty", "-HitChance", 62, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.05f,-0.075f,-0.15f,-0.20f), EffectInstance.Percentage.Static ),
					new BoostPropertyTriggerEffectTemplate( "Dead Man's Beer", "Hit=>-RespawnTime", 62, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(3050,4900,19000,21000), new PropertyModifierEffectTemplate( "Dead Man's Beer", "-RespawnTime", 62, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.RespawnTime, new EffectTemplateBounds(-100f,-200f,-2500f,-3000f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit) )
				} ),
				new SkillTemplate(40, "Painful Weapon Poison", 48, "A persistent poison which can get very... painful.", "Damaging attacks poison enemies. The poison does damage over time for some seconds.", 2, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new PoisonedTriggerEffectTemplate( "Painful Weapon Poison", "DirectDamagePoison", 48, new EffectTemplateBounds(1.0f,5.0f,300.0f,400.0f), new EffectTemplateBounds(1000.0f), new EffectTemplateBounds(30000.0f), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(105,208,30)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(41, "Preparation Potion of the Weasel", 63, "Fast as weasel. The attacks will fall down like a hailstorm.", "If a skeleton spawns, he takes a potion which increases his attack speed statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Weasel", "Respawn=>+AttackSpeed", 63, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Weasel", "+AttackSpeed", 63, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-80f,-150f,-850f,-950f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,135,30)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(42, "Preparation Potion of the Bear", 64, "Strong as a bear, pure rage.", "If a skeleton spawns, he takes a potion which increases his damage done statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Bear", "Respawn=>+Damage", 64, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Bear", "+Damage", 64, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.Damage, new EffectTemplateBounds(5f,15f,650f,700f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,34)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(43, "Preparation Potion of the Turtle", 65, "A wise fighter uses his defense, like a turtle.", "If a skeleton spawns, he takes a potion which increases his blocked damage statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Turtle", "Respawn=>+Reduction", 65, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Turtle", "+Reduction", 65, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.01f,0.05f,0.10f,0.20f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(44, "Preparation Potion of the Crab", 66, "Contains ingredients of crabs. One of the rare potions which doesn't taste that bad.", "If a skeleton spawns, he takes a potion which increases his blocking chance statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Crab", "Respawn=>+BlockChance", 66, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Crab", "+BlockChance", 66, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.04f,0.08f,0.25f,0.30f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(45, "Preparation Potion of the Armadillo", 67, "The potion will create a protecting skin.", "If a skeleton spawns, he takes a potion which decreases his blocking cooldown done statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Armadillo", "Respawn=>-BlockCooldown", 67, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Armadillo", "-BlockCooldown", 67, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingCooldown, new EffectTemplateBounds(-30f,-40f,-1500f,-1800f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(46, "Preparation Potion of the Lynx", 68, "The potion unleashes agility of a lynx.", "If a skeleton spawns, he takes a potion which increases his hit chance statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Lynx", "Respawn=>+HitChance", 68, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Lynx", "+HitChance", 68, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.2f,0.3f,0.5f,0.6f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(47, "Preparation Potion of the Viper", 69, "If a viper hits, it hits hard.", "If a skeleton spawns, he takes a potion which increases his critical hit chance done statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Viper", "Respawn=>+CritHitChance", 69, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(5000,8000,20000,30000), new PropertyModifierEffectTemplate( "Potion of the Viper", "+CritHitChance", 69, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.02f,0.04f,0.10f,0.15f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(48, "Preparation Potion of the Cobra", 70, "And if a cobra hits, it hits even harder.", "If a skeleton spawns, he takes a potion which increases his critical hit multiplier done statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Preparation Potion of the Cobra", "Respawn=>+CritMultiplier", 70, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(2000,4000,10000,15000), new PropertyModifierEffectTemplate( "Potion of the Cobra", "+CritMultiplier", 70, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(1f,1.5f,5f,6f), EffectInstance.Percentage.Static, 5, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30)))), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting) )
				} ),
				new SkillTemplate(49, "Confusing Weapon Poison", 71, "They look so helpless.", "Damaging attacks poison enemies. The poison decreases the hit chance statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Confusing Weapon Poison", "-HitChancePoison", 71, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Confusing Poison", "-HitChance", 71, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(-0.05f,-0.075f,-0.2f,-0.3f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(50, "Frightening Weapon Poison", 72, "Scared. Feared.", "Damaging attacks poison enemies. The poison decreases the critical hit chance statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Frightening Weapon Poison", "-CritHitChancePoison", 72, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Frightening Poison", "-CritHitChance", 72, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(-0.03f,-0.05f,-0.1f,-0.14f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(51, "Hesitating Weapon Poison", 73, "The poisons prevents the knights from overcoming themself and to show no mercy.", "Damaging attacks poison enemies. The poison decreases the critical hit multiplier statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Hesitating Weapon Poison", "-CritMultiplierPoison", 73, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Hesitating Poison", "-CritMultiplier", 73, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(-0.3f,-0.5f,-2f,-2.5f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,101)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(52, "Weakening Weapon Poison", 74, "The poison calms down the knight, so his attacks aren't that strong anymore.", "Damaging attacks poison enemies. The poison decreases the damage done statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Weakening Weapon Poison", "-DamagePoison", 74, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Weakening Poison", "-Damage", 74, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.Damage, new EffectTemplateBounds(-0.05f,-0.075f,-0.6f,-0.65f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(208,30,34)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(53, "Drowsy Weapon Poison", 75, "The strength to block attacks has left.", "Damaging attacks poison enemies. The poison decreases the blocking chance statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Drowsy Weapon Poison", "-BlockChancePoison", 75, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Drowsy Poison", "-BlockChance", 75, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(-0.05f,-0.09f,-0.16f,-0.22f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(54, "Slug Weapon Poison", 76, "Very slow reaction times and a fast death.", "Damaging attacks poison enemies. The poison increases the blocking cooldown statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Slug Weapon Poison", "+BlockCooldownPoison", 76, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Slug Poison", "+BlockCooldown", 76, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingCooldown, new EffectTemplateBounds(100f,200f,1100f,1200f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(55, "Wavering Weapon Poison", 77, "Poisoned knights will have a hard time defending the incoming attacks.", "Damaging attacks poison enemies. The poison decreases the blocked damage statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Wavering Weapon Poison", "-ReductionPoison", 77, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Wavering Poison", "-Reduction", 77, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(-0.05f,-0.075f,-0.10f,-0.20f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,131,208)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(56, "Decaying Weapon Poison", 78, "They don't feel it, until they recognize, that wounds don't heal anymore.", "Damaging attacks poison enemies. The poison decreases the health regeneration statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Decaying Weapon Poison", "-HealthRegPoison", 78, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Decaying Poison", "-HealthReg", 78, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(-1f,-3f,-300f,-350f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(28,87,76)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(57, "Crippling Weapon Poison", 79, "A nasty poison which cripples the knights arm used for attacking.", "Damaging attacks poison enemies. The poison decreases the attack speed statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Crippling Weapon Poison", "-AttackSpeedPoison", 79, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Crippling Poison", "-AttackSpeed", 79, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(100f,150f,900f,1000f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,208,122)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(58, "Provoking Weapon Poison", 80, "Provoked knights will get into the fight much earlier.", "Damaging attacks poison enemies. The poison increases the binding threshold statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Provoking Weapon Poison", "-BindingPoison", 80, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Provoking Poison", "-Binding", 80, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BindingThreshold, new EffectTemplateBounds(0.1f,0.15f,0.4f,0.5f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,208,43)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),				
				new SkillTemplate(59, "Aweing Weapon Poison", 81, "Hide and flight.", "Damaging attacks poison enemies. The poison decreases the binding threshold statically for some seconds. Not stackable.", 2, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Aweing Weapon Poison", "+BindingPoison", 81, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(5000,7500,20000,30000), new PropertyModifierEffectTemplate( "Aweing Poison", "+Binding", 81, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BindingThreshold, new EffectTemplateBounds(-0.1f,-0.15f,-0.4f,-0.5f), EffectInstance.Percentage.Static ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), 4, new EmitterType(new EmitterType.EmittingAmount(1),new EmitterType.EmittingTime(1000),new EmitterType.EmittingLifespan(3000,5000,true),new EmitterType.EmittingVelocity(new Vector2(0,-0.1f),new Vector2(0,-0.1f)),new EmitterType.EmittingAcceleration(),new EmitterType.EmittingColor(new Color(30,208,43)),new EmitterType.EmittingScale(0.8f),new EmitterType.EmittingRotation(),new EmitterType.EmittingDisplacement(new Vector2(-18,-30),new Vector2(18,30))) )
				} ),
				new SkillTemplate(119, "Sticky Paste", 119, "How far are you with researching sticky paste traps? Oh come on! Was this really necessary!?", "Hits have a chance of 10% to slow down knights percentaged for some time. This is stackable.", 2, new bool[5]{true,true,true,true,true}, 1100, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Sticky Paste", "Hit=>-MovingSpeed", 119, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Target, new EffectTemplateBounds(4000,5000,9500,11500), new PropertyModifierEffectTemplate( "Sticky Paste", "-MovingSpeed", 119, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.MovingSpeed, new EffectTemplateBounds(-0.04f,-0.09f,-0.40f,-0.44f), EffectInstance.Percentage.Percentage ), new TriggerEffect.AndTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit), new TriggerEffect.ChanceTrigger(0.1f)) )
				} ),
				new SkillTemplate(60, "Curse of Greed", 49, "Bloodlet. It weaks the fighters, but it gives a good return.", "Dying skeletons drop money, but their health is decreased statically.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Penalty", "-Health", 49, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(-10f,-20f,-1000f,-1400f), EffectInstance.Percentage.Static ),
					new PlayerBonusTriggerEffectTemplate( "Sacrifice", "Death=>+Money", 49, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Money, new EffectTemplateBounds(1,5,1000,1500), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Dies), "on death" )
				} ),
				new SkillTemplate(61, "Curse of Curiosity", 82, "See this cursed skeleton and learn from his death.", "Dying skeletons give experience, but their health is decreased statically.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Health Penalty", "-Health", 82, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(-15f,-25f,-1400f,-1600f), EffectInstance.Percentage.Static ),
					new PlayerBonusTriggerEffectTemplate( "Sacrifice", "Death=>+Exp", 82, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(10,50,900,1050), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Dies), "on death" )
				} ),
				new SkillTemplate(62, "Bloodletting", 83, "Their own blood will empower their attacks.", "Skeletons have statically increased damage, but there is a chance, that they hurt themselves.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Bloodletting", "+Damage", 83, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(1f,5f,1900f,2050f), EffectInstance.Percentage.Static ),
					new DamageTriggerEffectTemplate( "Bloodletting", "Hit=>SelfDamage", 83, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(50,70,1000,1200), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.AndTrigger( new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoHit), new TriggerEffect.ChanceTrigger(0.1f)), "self-induced with a "+EffectTemplate.colorValue("10%")+" chance" )
				} ),
				new SkillTemplate(63, "Original Sin", 84, "The students improved the magical resurrection, but with a price to pay.", "Skeletons have a statically decreased respawn time, but they can get instant damage after respawn on chance.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PropertyModifierEffectTemplate( "Original Sin", "-RespawnTime", 84, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.RespawnTime, new EffectTemplateBounds(-100.0f,-200.0f,-1700.0f,-2000.0f), EffectInstance.Percentage.Static ),
					new DamageTriggerEffectTemplate( "Original Sin", "Respawn=>Death", 84, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(200,300,9000,9999), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.AndTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting), new TriggerEffect.ChanceTrigger(0.1f)), "on respawn with "+EffectTemplate.colorValue("10%")+" chance" )
				} ),
				new SkillTemplate(64, "Vital Spark of Strength", 85, "Verse 1: Dead bones, dead bones.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable damage boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Strength", "Death=>+Damage", 85, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Strength", "+Damage", 85, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.Damage, new EffectTemplateBounds(5f,10f,140f,150f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(65, "Vital Spark of Hurry", 86, "Verse 2: Don't be so sad.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable attack speed boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Hurry", "Death=>+AttackSpeed", 86, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Hurry", "+AttackSpeed", 86, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-10f,-50f,-130f,-150f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(66, "Vital Spark of Prevention", 87, "Verse 3: A king on a throne.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable blocking chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Prevention", "Death=>+BlockChance", 87, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Prevention", "+BlockChance", 87, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.01f,0.02f,0.08f,0.10f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(67, "Vital Spark of Hardness", 88, "Verse 4: A castle so mad.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable blocked damage reduction boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Hardness", "Death=>+Reduction", 88, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Hardness", "+Reduction", 88, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.02f,0.05f,0.25f,0.29f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(68, "Vital Spark of Destruction", 89, "Verse 5: He payed a price once ago.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable critical hit chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Destruction", "Death=>+CritHitChance", 89, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Destruction", "+CritHitChance", 89, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.01f,0.05f,0.10f,0.15f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(69, "Vital Spark of Evisceration", 90, "Verse 6: For princess we have to know.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable critical hit multiplier boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Evisceration", "Death=>+CritMultiplier", 90, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Evisceration", "+CritMultiplier", 90, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(0.5f,1f,4f,5f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(70, "Vital Spark of Practice", 91, "Verse 7: Dead bones, dead bones.", "If a skeleton dies in one of the relevant rooms, every skeleton in these rooms gets a statically and stackable hit chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Vital Spark of Practice", "Death=>+HitChance", 91, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Vital Spark of Practice", "+HitChance", 91, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.01f,0.05f,0.11f,0.15f), EffectInstance.Percentage.Static ), new TriggerEffect.MultiUnitEventTrigger(UnitEvent.EventName.Dies, TriggerEffect.MultiUnitEventTrigger.Target.Skeletons) )
				} ),
				new SkillTemplate(71, "Blessing of Strength", 92, "Verse 1: Crush the bones.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable damage boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Strength", "GetHit/HealthHigh=>+Damage", 92, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Strength", "+Damage", 92, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.Damage, new EffectTemplateBounds(10f,20f,500f,550f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(72, "Blessing of Hurry", 93, "Verse 2: Crush them often.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable attack speed boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Hurry", "GetHit/HealthHigh=>+AttackSpeed", 93, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Hurry", "+AttackSpeed", 93, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-50f,-350f,-1100f,-1250f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(73, "Blessing of Prevention", 94, "Verse 3: Don't get crushed.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable blocking chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Prevention", "GetHit/HealthHigh=>+BlockChance", 94, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Prevention", "+BlockChance", 94, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.005f,0.015f,0.045f,0.6f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(74, "Blessing of Hardness", 95, "Verse 4: Don't get broken.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable blocked damage reduction boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Hardness", "GetHit/HealthHigh=>+Reduction", 95, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Hardness", "+Reduction", 95, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.01f,0.035f,0.175f,0.20f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(75, "Blessing of Destruction", 96, "Verse 5: And if you crush.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable critical hit chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Destruction", "GetHit/HealthHigh=>+CritHitChance", 96, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Destruction", "+CritHitChance", 96, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.005f,0.025f,0.075f,0.085f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(76, "Blessing of Evisceration", 97, "Verse 6: Crush them to death.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable critical hit multiplier boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Evisceration", "GetHit/HealthHigh=>+CritMultiplier", 97, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Evisceration", "+CritMultiplier", 97, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(0.25f,0.5f,2f,2.5f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(77, "Blessing of Practice", 98, "Verse 7: Crush and crush and take no breath.", "If a skeleton gets a hit or blocks and stays with 90% of his health or more, he gets a statically and stackable hit chance boost for some seconds.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Blessing of Practice", "GetHit/HealthHigh=>+HitChance", 98, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.NotUnique, EffectInstance.ApplyOnSelf.Self, new EffectTemplateBounds(500.0f,1000.0f,6000.0f,7000.0f), new PropertyModifierEffectTemplate( "Blessing of Practice", "+HitChance", 98, EffectInstance.VisibleInEffectBar.Visible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.008f,0.04f,0.09f,0.1f), EffectInstance.Percentage.Static ), new TriggerEffect.AndTrigger(new TriggerEffect.OrTrigger(new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.GetHit), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful)), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.9f, true, true)) )
				} ),
				new SkillTemplate(78, "Bloodsucker", 99, "Why do we need a kitchen, if he have the meals walking right into the castle.", "If a skeleton does damage, he heals a bit statically.", 3, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Bloodsucker", "Lifeleech", 99, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-5,-10,-450,-500), DamageEffect.DamageType.Static, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), "on doing damage" )
				} ),
				new SkillTemplate(79, "Bloodthirstiness", 100, "Skeleton vampires.", "If a skeleton kills a knight, he heals percentaged.", 3, new bool[5]{true,true,true,true,true}, 900, Skill.Rarity.White, new EffectTemplate[] {
					new DamageTriggerEffectTemplate( "Bloodthirstiness", "KillLifeleech", 100, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-0.01f,-0.04f,-0.50f,-0.60f), DamageEffect.DamageType.RelativeMaxHealth, EffectInstance.ApplyOnSelf.Self, new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Kills), "on kill" )
				} ),
				new SkillTemplate(80, "Edict of Plundering", 50, "The king has spoken: Loot this knight, get the gold!", "Attacked knights will give more money on death. This is not stackable.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Edict of Plundering", "+KnightMoney", 50, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new PropertyModifierEffectTemplate( "Edict of Plundering", "+Money", 50, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.DropMoney, new EffectTemplateBounds(0.01f,0.05f,1.0f,1.1f), EffectInstance.Percentage.Percentage ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoAttack) )
				} ),
				new SkillTemplate(81, "Edict of Humiliation", 51, "The king has spoken: Fight with glory and learn from your enemies!", "Attacked knights will give more experience on death. This is not stackable.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new BoostPropertyTriggerEffectTemplate( "Edict of Humiliation", "+KnightExp", 51, EffectInstance.VisibleInEffectBar.NotVisible, EffectInstance.UniqueEffect.Unique, EffectInstance.ApplyOnSelf.Target, new PropertyModifierEffectTemplate( "Edict of Humiliation", "+Exp", 51, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.DropExperience, new EffectTemplateBounds(0.015f,0.06f,1.5f,1.7f), EffectInstance.Percentage.Percentage ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoAttack) )
				} ),
				new SkillTemplate(82, "Trained Focus", 52, "The skeletons are instructed to observe the movement and fighting of the knights - and to learn from it.", "Every knight which gets in range of a skeleton offers instantly experience points.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Trained Focus", "InRange=>+Exp", 52, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(1,5,100,150), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.IsInRangeNow), "by a knight entering the attack range" )
				} ),
				new SkillTemplate(83, "Moneybag Perforation", 53, "Skeletons, eager for golden coins.", "Every knight which gets in range of a skeleton offers instantly money.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Moneybag Perforation", "InRange=>+Money", 53, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Money, new EffectTemplateBounds(1,5,100,150), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.IsInRangeNow), "by a knight entering the attack range" )
				} ),
				new SkillTemplate(84, "Exploitation", 54, "The skeletons try to hit the knights without damaging they valuable gear.", "Every attack adds an exploitation effect to the knight. If the knight dies, every exploitation effect on him is rewarded with money.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PayoffTriggerEffectTemplate( "Exploitation", "Hit=>Payoff=>Death=>Money", 54, EffectInstance.VisibleInEffectBar.NotVisible, new PlayerBonusEffectTemplate( "Payoff", "Death=>Money", 54, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(1,5,90,110), PlayerBonusEffect.PlayerBonusType.Money, "on death" ), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Dies), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoAttack), EffectInstance.ApplyOnSelf.Target, "on attack" )
				} ),
				new SkillTemplate(85, "Variegated Treasure Chest", 101, "Mucking out the crap, there is more room for valuable treasures.", "Decreases the likelihood of white skills.", 4, new bool[5]{true,true,true,true,true}, 500, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Variegated Treasure Chest", "-WhiteSkills", 101, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(-0.005f,-0.015f,-0.040f,-0.5f), RoomState.BonusType.RarityWhite )
				} ),
				new SkillTemplate(86, "Green Treasure Chest", 102, "Better than the white ones, but still... somehow normal.", "Increases the likelihood of green skills.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Green Treasure Chest", "+GreenSkills", 102, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.005f,0.01f,0.09f,0.12f), RoomState.BonusType.RarityGreen )
				} ),
				new SkillTemplate(87, "Blue Treasure Chest", 103, "Better skills are referred to blue treasures.", "Increases the likelihood of blue skills.", 4, new bool[5]{true,true,true,true,true}, 800, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Blue Treasure Chest", "+BlueSkills", 103, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.005f,0.01f,0.08f,0.11f), RoomState.BonusType.RarityBlue )
				} ),
				new SkillTemplate(88, "Purple Treasure Chest", 104, "True epic treasures.", "Increases the likelihood of purple skills.", 4, new bool[5]{true,true,true,true,true}, 400, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Purple Treasure Chest", "+PurpleSkills", 104, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.005f,0.01f,0.07f,0.10f), RoomState.BonusType.RarityPurple )
				} ),
				new SkillTemplate(89, "Orange Treasure Chest", 105, "Gear of heroes.", "Increases the likelihood of orange skills.", 4, new bool[5]{true,true,true,true,true}, 200, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Orange Treasure Chest", "+OrangeSkills", 105, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.005f,0.01f,0.06f,0.09f), RoomState.BonusType.RarityOrange )
				} ),
				new SkillTemplate(90, "Red Treasure Chest", 106, "Unbelievable, but there are red treasures!", "Increases the likelihood of red skills.", 4, new bool[5]{true,true,true,true,true}, 100, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Red Treasure Chest", "+RedSkills", 106, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.005f,0.01f,0.05f,0.08f), RoomState.BonusType.RarityRed )
				} ),
				new SkillTemplate(91, "Key to the Hockshop", 107, "The keeper still wants to be payed. And our king has to.", "Decreases the cost of buying skills generated in the future.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Key to the Hockshop", "-BuyCost", 107, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.01f,0.02f,0.055f,0.065f), RoomState.BonusType.Buy )
				} ),
				new SkillTemplate(92, "Key to the Library", 108, "The castle's students need to be payed. Their research will be helpful in estimating the prices of treasures.", "Decreases the cost of unlocking the next skill tree level.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Key to the Hockshop", "-UnlockCost", 108, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.015f,0.025f,0.060f,0.075f), RoomState.BonusType.Unlock )
				} ),
				new SkillTemplate(93, "Key to the Treasure Chamber", 109, "A secret path leads to the treasure chamber. The keeper doesn't know it, but his disloyal assistant is greedy enough to reveal the passage.", "Decreases the cost of generating new skills.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new SkillTreeBonusEffectTemplate( "Key to the Hockshop", "-SkillGenerationCost", 109, EffectInstance.VisibleInEffectBar.NotVisible, new EffectTemplateBounds(0.100f,0.150f,0.600f,0.700f), RoomState.BonusType.Lottery )
				} ),
				new SkillTemplate(94, "Slaughterman's Practice", 110, "Attack early. Attack often.", "Everytime a skeleton does damage while staying with more than 50% health, some experience is generated.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Slaughterman's Practice", "Damage/HealthHigh=>+Exp", 110, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(1,10,300,400), new TriggerEffect.AndTrigger( new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamage), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.5f, true, true)), "on doing damage" )
				} ),
				new SkillTemplate(95, "Executioner's Practice", 111, "And he slayed through the invaders.", "Everytime a skeleton does critical damage while staying with more than 50% health, some experience is generated.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Executioner's Practice", "CritDamage/HealthHigh=>+Exp", 111, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(5,50,900,1100), new TriggerEffect.AndTrigger( new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoDamageCritical), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.5f, true, true)), "on doing critical damage" )
				} ),
				new SkillTemplate(96, "Defender's Practice", 112, "A good handling of the shield.", "Everytime a skeleton blocks successfully while staying with more than 50% health, some experience is generated.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Defender's Practice", "Block/HealthHigh=>+Exp", 112, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(3,6,250,320), new TriggerEffect.AndTrigger( new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.DoBlockSuccessful), new TriggerEffect.UnitPropertyTrigger(Property.PropertyName.Health, TriggerEffect.OperatorTrigger.Operator.IsGreaterOrEqual, 0.5f, true, true)), "on blocking successfully" )
				} ),
				new SkillTemplate(97, "Survivor's Practice", 113, "It hurts, but no lesson is remembered better.", "Everytime a skeleton gets full health, some experience is generated.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Survivor's Practice", "RegFull=>+Exp", 113, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(5,12,400,450), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.FullHealthNow), "on getting full health" )
				} ),
				new SkillTemplate(98, "Bounty", 114, "The king rewards very brutal kills with a high bounty.", "Everytime a skeleton kills an enemy with a critical attack, money is generated.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Bounty", "CritKill=>+Money", 114, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Money, new EffectTemplateBounds(10,50,4900,5000), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.KillsCritical), "on critical kill" )
				} ),
				new SkillTemplate(99, "Hard Lessons", 115, "Lessons, need to be learned.", "Everytime a skeleton respawns, experience is lost but money is gained.", 4, new bool[5]{true,true,true,true,true}, 1000, Skill.Rarity.White, new EffectTemplate[] {
					new PlayerBonusTriggerEffectTemplate( "Experience Loss", "Respawn=>-Exp", 115, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Experience, new EffectTemplateBounds(-20,-60,-1500,-1750), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting), "on respawn" ),
					new PlayerBonusTriggerEffectTemplate( "Money Reward", "Respawn=>+Money", 115, EffectInstance.VisibleInEffectBar.NotVisible, PlayerBonusEffect.PlayerBonusType.Money, new EffectTemplateBounds(50,70,580,630), new TriggerEffect.UnitEventTrigger(UnitEvent.EventName.Resurrecting), "on respawn" )
				} )
			};
			// Because the list is rebuilt on every call, serializing the originals and then
			// loading them in the constructor uses two independent sets of template objects.
			return templates;
		}
		
		
		/// <summary>
		/// The generateEffect function is used for creating
		/// pseudo effect instances which can be used for
		/// Disenchanting Skills and Skill Packs.
		/// </summary>
		/// <param name="property">the modified skill</param>
		/// <param name="value">the effect value</param>
		/// <param name="percentaged">percentaged type</param>
		/// <returns>the dummy effect instance</returns>
		public EffectInstance generateEffect( Property.PropertyName property, float value, EffectInstance.Percentage percentaged ) {
			// A one-off template with id −1, no drop weight and a single property modifier whose
			// bounds are built from the given value alone; the template exists only to produce the
			// effect and is never added to the per-room lists, so it never appears in
			// generateSkill.
			SkillTemplate template = new SkillTemplate(
				-1, "Dummy Effect", 0, "", "", 0,
				new bool[] { true, true, true, true, true}, 0, Skill.Rarity.White,
				new EffectTemplate[] {
					new PropertyModifierEffectTemplate(
						"Bonus", "", 0, EffectInstance.VisibleInEffectBar.NotVisible,
						property, new EffectTemplateBounds(value), percentaged
					)
				}
			);
			// Asks the single effect template to generate at level 0 and returns the first
			// instance; whatever strength comes out depends on the bounds made from value, not on
			// a rolled level.
			return template.EffectTemplates[ 0 ].generate( 0 )[ 0 ];
		}
		
		/// <summary>
		/// The rarity count is used for knowing
		/// which count the Skill.Rarity ID spans.
		/// </summary>
		public static int RarityCount = 6;
	}
}
