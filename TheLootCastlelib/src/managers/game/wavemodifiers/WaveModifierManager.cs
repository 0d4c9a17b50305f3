/*
 * Keeps the knights' wave modifiers: a fixed table of templates, three randomly rolled candidates
 * for the coming wave, and up to ten active modifiers whose effects are pushed onto knights. The
 * constructor builds the templates, precomputes cumulative drop weights with prepareTokens, then
 * rolls the first candidates; drawing depends on those weights, so that order matters. On each new
 * wave, notifyNextWave moves the selected candidate into the active list, drops the oldest past
 * ten, and rolls fresh candidates scaled by the map's wave number. applyModifierEffects activates
 * every active effect on a target through the map manager. The static getAccumulatedInfo turns
 * knight base properties plus a list of effects into display rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TheLootCastle.lib.managers.game;
using TheLootCastle.lib.managers.game.skillsystem;
using LORDELOR.agent;
using Microsoft.Xna.Framework;
using LORDELOR.common;
using TheLootCastle.lib.agent.map;
using TheLootCastle.lib.managers.game.skillsystem.effecttemplates;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.wavemodifiers
{
	public class WaveModifierManager
	{   
	    /// <summary>
	    /// Modifiers in force, oldest first; notifyNextWave keeps this at ten entries at most.
	    /// </summary>
	    public List<WaveModifier> ActiveModifiers;
		/// <summary>
		/// The candidates for the coming wave; generateNewIncomings refills it with three after
		/// each wave and on reset.
		/// </summary>
		public List<WaveModifier> IncomingModifiers;
        private WaveModifierTemplate[] modifierTemplates;
		/// <summary>
		/// Index into IncomingModifiers picked for the next wave; it starts at 1, the middle of
		/// three candidates.
		/// </summary>
		private int incomingModifierSelection;
	    /// <summary>
	    /// Sum of every template's DropTokens; it is the exclusive upper bound of the random draw
	    /// in generateModifier.
	    /// </summary>
	    private int dropTokenSum;
	    /// <summary>
	    /// Running totals of DropTokens in template order; eleven templates at 1000 each give 1000,
	    /// 2000, up to 11000.
	    /// </summary>
	    private int[] summedDropTokens;

        #region Properties

	    public int IncomingModifierCount
	    {
            get { return IncomingModifiers.Count; }
	    }

	    public int ActiveModifierCount
	    {
            get { return ActiveModifiers.Count; }
	    }

	    public int IncomingModifierSelection
	    {
            get { return incomingModifierSelection; }
	    }

	    #endregion

        public WaveModifierManager()
        {
            IncomingModifiers = new List<WaveModifier>();
            ActiveModifiers = new List<WaveModifier>();

            incomingModifierSelection = 1;

            this.modifierTemplates = new WaveModifierTemplate[]
            {
                new WaveModifierTemplate("Fury", 9, "Knights in rage. In search of revenge.", "Increases the attack speed of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Attack Speed Bonus", "Increases attack speed.", 9, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.AttackSpeed, new EffectTemplateBounds(-100, -500), EffectInstance.Percentage.Static)}),
            	new WaveModifierTemplate("Courage", 10, "Glory for couraged. Glory for the dead.", "Increases the binding threshold of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Binding Threshold Bonus", "Increases binding threshold.", 10, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BindingThreshold, new EffectTemplateBounds(0.01F, 0.2F), EffectInstance.Percentage.Static)}),
                new WaveModifierTemplate("Unshaken", 11, "Shields of steel. Lancing through the halls.", "Increases the blocking chance of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Blocking Chance Bonus", "Increases blocking chance.", 11, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingChance, new EffectTemplateBounds(0.01F, 0.1F), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Unrelenting", 12, "Every defense costs. They can afford it.", "Decreasing the blocking cooldown of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Blocking Cooldown Bonus", "Decreases blocking cooldown.", 12, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingCooldown, new EffectTemplateBounds(-50, -1500), EffectInstance.Percentage.Static)}),
                new WaveModifierTemplate("Stronghold", 13, "Chest of titans. No blood will spill.", "Increases the damage blocked by the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Blocking Damage Bonus", "Increases blocked damage.", 13, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.BlockingDamage, new EffectTemplateBounds(0.01F, 0.12F), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Eviscerate", 14, "Guided buy swordsmen. Hurts like hell.", "Increases the critical hit chance of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Critical Hit Chance Bonus", "Increases critical hit chance.", 14, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalHitChance, new EffectTemplateBounds(0.01F, 0.2F), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Bestiality", 15, "Flesh out enemies. No grace, no mercy.", "Increases the critical hit multiplier of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Critical Hit Multiplier Bonus", "Increases critical hit multiplier.", 15, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.CriticalMultiplier, new EffectTemplateBounds(1, 5), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Smashing", 16, "Brute, brute force. Smashing all the skeletons.", "Increases the damage done by the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Damage Bonus", "Increases damage.", 16, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Damage, new EffectTemplateBounds(0.01F, 0.15F), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Lifeblood", 17, "Vitality handed down. Veins of strong blood.", "Increases the health of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Health Bonus", "Increases health.", 17, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.Health, new EffectTemplateBounds(0.01F, 0.1F), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Satiated", 18, "A good meal. A far better fight.", "Increases the health regeneration of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Health Regeneration Bonus", "Increases health regeneration.", 18, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HealthRegeneration, new EffectTemplateBounds(0.1F, 1f), EffectInstance.Percentage.Percentage)}),
                new WaveModifierTemplate("Agility", 19, "Strength is important. Accuracy is the key.", "Increases the hit chance of the knights.", 1000, Skill.Rarity.White, new EffectTemplate[] { 
            	new PropertyModifierEffectTemplate("Hit Chance Bonus", "Increases hit chance.", 19, EffectInstance.VisibleInEffectBar.NotVisible, Property.PropertyName.HitChance, new EffectTemplateBounds(0.01F, 0.2F), EffectInstance.Percentage.Percentage)})
            };

            // Must come after the template array is built and before any modifier is rolled,
            // because generateModifier reads dropTokenSum and summedDropTokens.
            prepareTokens();
            generateNewIncomings(1);
        }
        
        /// <summary>
        /// Clears active modifiers and rerolls candidates as for wave 1; the stored selection index
        /// keeps its last value.
        /// </summary>
        public void reset()
		{
			ActiveModifiers.Clear();
			generateNewIncomings(1);
		}

		public void notifyNextWave()
		{
            // Removing the oldest entry at index 0 before adding keeps the list at ten or fewer.
            if (ActiveModifiers.Count >= 10)
			{
				ActiveModifiers.RemoveAt(0);
			}
			// ElementAt throws if the stored selection lies outside the three candidates.
			this.ActiveModifiers.Add(this.IncomingModifiers.ElementAt(this.IncomingModifierSelection));
            // The new modifier is always last, so its index is Count minus one.
            Manager.GuiManager.addIconFadeEffectOnWaveModifier(ActiveModifiers.Count-1);
			this.generateNewIncomings(Manager.MapManager.WaveNumber);
            Manager.GuiManager.notifyNextWave();
		}

		/// <summary>
		/// Rolls exactly three independent candidates; the same template can appear more than once.
		/// </summary>
		private void generateNewIncomings(int wave) 
		{  	
			this.IncomingModifiers.Clear();
            for (int i = 0; i < 3; i++)
            {
                IncomingModifiers.Add(generateModifier(wave));
            }
		}
        
	    /// <summary>
	    /// Builds cumulative weights for weighted template picking; it reads index 0, so at least
	    /// one template must exist.
	    /// </summary>
	    private void prepareTokens()
	    {
	        this.dropTokenSum = 0;
            foreach (WaveModifierTemplate template in this.modifierTemplates)
            {
                this.dropTokenSum += template.DropTokens;
            }
            this.summedDropTokens = new int[this.modifierTemplates.Length];
            this.summedDropTokens[0] = this.modifierTemplates[0].DropTokens;
            for (int i = 1; i < this.modifierTemplates.Length; i++)
            {
                this.summedDropTokens[i] = this.summedDropTokens[i - 1] + this.modifierTemplates[i].DropTokens;
            }
	    }

	    /// <summary>
	    /// Each effect of each active modifier is activated on the target in list order, all at the
	    /// shared WaveModifier.ModifierRank rather than each modifier's own rank.
	    /// </summary>
	    public void applyModifierEffects(Agent target, GameTime gameTime)
        {
			foreach (WaveModifier modifier in ActiveModifiers) {
				foreach (SkillEffect skillEffect in modifier.Effects) {
					Manager.MapManager.activateSkill(target, skillEffect, WaveModifier.ModifierRank, gameTime);
				}
			}
        }

	    /// <summary>
	    /// Makes one row per knight-visible property: the base value from KnightAdaptedProperties
	    /// plus the change each matching effect makes, passed through Property and formatted.
	    /// Example: base 100 and two effects that turn 100 into 110 and 105 give a sum of 15, so
	    /// 115 goes into Property.
	    /// </summary>
	    public static AccumulatedInfo[] getAccumulatedInfo(List<EffectInstance> effects)
	    {
            List<AccumulatedInfo> infos = new List<AccumulatedInfo>();

            Property.PropertyName[] propertyNames = ((Property.PropertyName[])Enum.GetValues(typeof(Property.PropertyName)));
	        foreach (var propertyName in propertyNames)
	        {
	            // Skipped properties get no row, while addBindingHealth later indexes these rows
	            // by enum position.
	            if (!Property.visibleForKnights(propertyName))
	                continue;
                
                AccumulatedInfo info = new AccumulatedInfo();
	            info.RealPropertyName = propertyName.ToString();
	            info.Name = Property.translate(propertyName);
	            float realValue = 0;

	            realValue = Manager.GameStateManager.GameParams.KnightAdaptedProperties[(int) propertyName];
                        
	            float effectsSum = 0;
	            foreach (var modifierEffect in effects)
	            {
	                // Effects are matched by type name string, then by property; each change is
	                // measured against the unmodified base, so several effects add up rather than
	                // compound.
	                if (modifierEffect.TypeName == typeof(PropertyModifierEffect).ToString()
	                    && ((PropertyModifierEffect)modifierEffect).PropertyName == propertyName)
	                {
                        effectsSum += ((PropertyModifierEffect)modifierEffect).apply(realValue) - realValue;
	                }
	            }
	            // The summed value is run through a Property and read back from Current before
	            // display.
	            realValue = new Property(propertyName, realValue+effectsSum).Current;

	            info.RealValue = realValue;
	            info.FormattedValue = Property.format(propertyName, realValue);
	            info.LightColor = Property.getFormatLightColor(propertyName);
	            info.DarkColor = Property.getFormatDarkColor(propertyName);

                infos.Add(info);
	        }
            infos = addBindingHealth(infos);
	        return infos.ToArray();
	    }

        /// <summary>
        /// Inserts a derived Binding Health row just after the row at BindingThreshold's enum
        /// position, valued as that row times the row before it; BindingThreshold must be at enum
        /// position 1 or later for the earlier row to exist.
        /// </summary>
        public static List<AccumulatedInfo> addBindingHealth(List<AccumulatedInfo> infos)
        {
            Property.PropertyName[] propertyNames =
                ((Property.PropertyName[])Enum.GetValues(typeof(Property.PropertyName)));
            int indexAfter = 0;
            for (int i = 0; i < propertyNames.Length; i++)
            {
                if (propertyNames[i] == Property.PropertyName.BindingThreshold)
                {
                    indexAfter = i;
                    break;
                }
            }

            AccumulatedInfo info = new AccumulatedInfo();
            info.Name = "Binding Health";
            info.RealValue = infos.ElementAt(indexAfter - 1).RealValue*infos.ElementAt(indexAfter).RealValue;
            // The derived row is formatted and coloured as a Health value.
            info.FormattedValue = Property.format(Property.PropertyName.Health, info.RealValue);
            info.LightColor = Property.getFormatLightColor(Property.PropertyName.Health);
            info.DarkColor = Property.getFormatDarkColor(Property.PropertyName.Health);
            infos.Insert(indexAfter + 1, info);

            return infos;
        }

        /// <summary>
        /// Stores the index as given, without a range check, and reports one ChooseWaveModifier
        /// quest step on every call, even when the same candidate is picked again.
        /// </summary>
        public void selectIncomingModifier(int index)
        {
			this.incomingModifierSelection = index;
            Manager.GameStateManager.Quests.notify(QuestManager.QuestType.ChooseWaveModifier, 1);
        }

        public WaveModifier generateModifier(int wave)
        {
            WaveModifierTemplate template;
            template = modifierTemplates.First();
            // The draw is in 0 to dropTokenSum minus 1 and the first running total above it picks
            // the template; 2500 stops at 3000, the third template. Equal tokens make all
            // templates equally likely, and the first template is the fallback.
            int number = UtilRandom.Generator.Next(dropTokenSum);
            for (int i = 0; i < this.summedDropTokens.Length; i++)
            {
                if (number < summedDropTokens[i])
                {
                    template = this.modifierTemplates[i];
                    break;
                }
            }

            // Adds 0 to 3 to the wave, so wave 5 gives ranks 5 to 8; after rounding, 0 and 3 each
            // cover half as much of the range as 1 and 2.
            int modifierRank = wave + (int)Math.Round(UtilRandom.Generator.NextDouble()*3);

            // Six weights, one per rarity in enum order; the sampled index selects the enum value
            // at that position.
            float[] rarityProps = { 0.5f, 0.3f, 0.14f, 0.05f, 0.009f, 0.001f };
            int selection = UtilRandom.sample(rarityProps);
            Skill.Rarity rarity = ((Skill.Rarity[])Enum.GetValues(typeof(Skill.Rarity)))[selection];

            // A template's MinRarity acts as a floor on the rolled rarity.
            if (rarity < template.MinRarity)
                rarity = template.MinRarity;
            // Extra points per effect template by rarity: Green adds 2 each, Red adds 60 each.
            int rarityFactor = 0;
            switch(rarity)
            {
                case Skill.Rarity.White:
                    rarityFactor = 0;
                    break;
                case Skill.Rarity.Green:
                    rarityFactor = 2;
                    break;
                case Skill.Rarity.Blue:
                    rarityFactor = 8;
                    break;
                case Skill.Rarity.Purple:
                    rarityFactor = 20;
                    break;
                case Skill.Rarity.Orange:
                    rarityFactor = 40;
                    break;
                case Skill.Rarity.Red:
                    rarityFactor = 60;
                    break;
            }

            // Total is (rank plus rarity factor) times the effect count; rank 6, Blue and one
            // effect template give 14 points.
            int effectPointTotal = modifierRank * template.EffectTemplateCount + rarityFactor * template.EffectTemplateCount;
            SkillEffect[] skillEffects = new SkillEffect[template.EffectTemplateCount];
            int restEffectPoints = effectPointTotal;
            // Every effect but the last gets a random share and the last takes the remainder; with
            // one effect template the loop does not run and that effect gets every point. With two
            // effects and 14 points, the first gets 0 to 13 and the second gets 14 down to 1.
            for (int j = 0; j < template.EffectTemplateCount - 1; j++)
            {
                int points = UtilRandom.Generator.Next(restEffectPoints) + 1
                             - (template.EffectTemplateCount - (j + 1));
                skillEffects[j] = new SkillEffect(template.EffectTemplates[j], points);
                restEffectPoints -= points;
            }
            skillEffects[skillEffects.Length - 1] = new SkillEffect(template.EffectTemplates[skillEffects.Length - 1], restEffectPoints);

            return new WaveModifier(template, modifierRank, rarity, skillEffects);
        }

        /// <summary>
        /// Concatenates each active modifier's data followed by sep, oldest first; with no active
        /// modifiers it returns a single sep.
        /// </summary>
        public string getHighscoreData(string sep) {
            if (ActiveModifiers.Count == 0) {
				return sep;
			}
			string res = "";
			foreach (WaveModifier modifier in ActiveModifiers) {
                res += modifier.getHighscoreData(sep) + sep;
			}

			return res;
        }
	}
}
