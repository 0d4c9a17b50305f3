/*
 * Holds one unit statistic as a basic value changed by additive and percentage bonuses, and clamps
 * the result to bounds chosen from the statistic's name. Current is computed on every read as
 * (basic + additionalBase) * additionalPerc and then validated, so bonuses can be added and
 * removed in any order without drift. Static helpers turn a PropertyName into a label, formatted
 * value text, a visibility rule for skeleton or knight panels, and a light and dark colour pair.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers.game.skillsystem;

namespace TheLootCastle.lib.agent.map {
  /// <summary>
  /// Represents a single property and the logic involved in computing its value
  /// </summary>
  public class Property {
    /// <summary>
    /// Possible label value
    /// </summary>
    public enum PropertyName {
      Health,
      BindingThreshold,
      HealthRegeneration,
      AttackRange,
      AttackSpeed,
      HitChance,
      CriticalHitChance,
      CriticalMultiplier,
      Damage,
      BlockingChance,
      BlockingDamage,
      BlockingCooldown,
      MovingSpeed,
      DropExperience,
      DropMoney,
      RespawnTime,
    }

    public enum Range {
      Min,
      Max,
    }

    /// <summary>
    /// Constructs a single property
    /// </summary>
    /// <param name="name">Type of the constructed proeprty</param>
    /// <param name="basic">Initial value</param>
    public Property(PropertyName name, float basic) {
      // Every property has a lower bound, 0 unless changed below, so a negative result reads as 0.
      // Only the chances, BindingThreshold and BlockingDamage get an upper bound.
      bool hasMinimum = true, hasMaximum = false;
      float minimum = 0f, maximum = 0f;
      // HitChance also gets a raised minimum below, so it lives in [0.05, 1]; BlockingDamage is
      // capped at 0.9.
      if (name == PropertyName.HitChance || name == PropertyName.CriticalHitChance || name == PropertyName.BlockingChance || name == PropertyName.BindingThreshold) {
        hasMaximum = true;
        maximum = 1;
      } else if (name == PropertyName.BlockingDamage) {
        hasMaximum = true;
        maximum = 0.9f;
      }
      // AttackSpeed and BlockingCooldown have a floor of 20, and MovingSpeed a floor of 1.
      if (name == PropertyName.MovingSpeed) {
        minimum = 1;
      } else if (name == PropertyName.AttackSpeed) {
        minimum = 20;
      } else if (name == PropertyName.HitChance) {
        minimum = 0.05f;
      } else if (name == PropertyName.BlockingCooldown) {
        minimum = 20;
      }
      this.init(name, basic, hasMinimum, minimum, hasMaximum, maximum);
    }

    private void init(PropertyName name, float basic, bool hasMinimum, float minimum, bool hasMaximum, float maximum) {
      this.name = name;
      this.basic = basic;
      this.hasMinimum = hasMinimum;
      this.hasMaximum = hasMaximum;
      this.minimum = minimum;
      this.maximum = maximum;
      this.additionalBase = 0;
      // A multiplier of 1 means no percentage bonus is applied.
      this.additionalPerc = 1f;
      this.additionalPercs = new List<float>();
    }


    // --- Properties ---

    public PropertyName Name { get { return name; } } // name of the property

    /// <summary>
    /// Property value
    /// </summary>
    public float Current {
      // For example, basic 10 with additionalBase 5 and percentages 0.2 and 0.1 gives (10 + 5) *
      // 1.3 = 19.5. A HitChance of 0.8 with a 0.5 bonus gives 1.2, which is clamped to 1.
      get { return this.validate((this.basic + this.additionalBase) * this.additionalPerc); }
    }

    /// <summary>
    /// Basic property value
    /// </summary>
    public float Basic {
      // This is the raw value, without bonuses and without clamping.
      get { return this.basic; }
    }

    /// <summary>
    /// Additional property base value (summed to the basic one)
    /// </summary>
    public float AdditionalBase {
      get { return this.additionalBase; }
    }

    /// <summary>
    /// Additional property percentage value (multiplied to the basic one)
    /// </summary>
    public float AdditionalPerc {
      // This is 1 plus the sum of all stored percentages, before any clamping.
      get { return this.additionalPerc; }
    }


    /// <summary>
    /// Makes sure the value is between [minimum, maximum]
    /// </summary>
    /// <param name="value">Value to be checked</param>
    /// <returns>Minimum if lower than the minimum, maximum if greater than the maximum, otherwise the value itself</returns>
    public float validate(float value) {
      // The minimum is applied before the maximum; none of the bounds set by the constructor put
      // the minimum above the maximum.
      if (this.hasMinimum && value < this.minimum) {
        value = this.minimum;
      }
      if (this.hasMaximum && value > this.maximum) {
        value = this.maximum;
      }
      return value;
    }

    /// <summary>
    /// Resets additional values
    /// </summary>
    public void reset() {
      // Drops every bonus but keeps the basic value.
      this.additionalBase = 0;
      this.additionalPerc = 1f;
      this.additionalPercs.Clear();
    }

    /// <summary>
    /// Adds a total value to the additional base ones
    /// </summary>
    /// <param name="bonus">Bonus value to be added</param>
    public void addBase(float bonus) {
      // Base bonuses form a plain running sum, which removeBase undoes by subtracting the same
      // amount.
      this.additionalBase += bonus;
    }

    /// <summary>
    /// Adds a multiplier percentage to the additional ones
    /// </summary>
    /// <param name="bonus">Bonus multiplier percentage to be added</param>
    public void addPerc(float bonus) {
      // Percentages are added, not compounded: 0.2 and 0.1 give 1.3, not 1.2 * 1.1 = 1.32. The
      // multiplier is rebuilt from the list on every call.
      this.additionalPercs.Add(bonus);
      this.additionalPerc = 1f;
      foreach (float perc in this.additionalPercs) {
        this.additionalPerc += perc;
      }
    }

    /// <summary>
    /// Removes a total bonus from the list of the additional base 
    /// </summary>
    /// <param name="bonus">Bonus base value to be removed</param>
    public void removeBase(float bonus) {
      this.additionalBase -= bonus;
    }

    /// <summary>
    /// Removes a multiplier percentage from the additional ones
    /// </summary>
    /// <param name="bonus">Bonus multiplier percentage to be removed</param>
    public void removePerc(float bonus) {
      // List.Remove drops only the first equal entry, so two identical bonuses need two calls, and
      // a value not in the list leaves it unchanged. Matching uses float equality, so the exact
      // value passed to addPerc must be given.
      this.additionalPercs.Remove(bonus);
      this.additionalPerc = 1f;
      foreach (float perc in this.additionalPercs) {
        this.additionalPerc += perc;
      }
    }

    /// <summary>
    /// Overrides the basic value with the new one
    /// </summary>
    /// <param name="basic">New basic value</param>
    public void updateBasic(float basic) {
      // Bonuses stay in place; only the value they are applied to changes.
      this.basic = basic;
    }

    public static string[] getPropertyNamesAsNames() {
      // Both helpers list the enum members in the same order, so index i of the names matches
      // index i of the values.
      return System.Enum.GetNames(typeof(PropertyName));
    }

    public static PropertyName[] getPropertyNamesAsValues() {
      return (PropertyName[])System.Enum.GetValues(typeof(PropertyName));
    }

    /// <summary>
    /// AttackSpeed is labelled Attack Cooldown, which matches the millisecond unit used by format.
    /// </summary>
    public static string translate(PropertyName name) {
      switch (name) {
        case PropertyName.Health: return "Health";
        case PropertyName.BindingThreshold: return "Binding Threshold";
        case PropertyName.HealthRegeneration: return "Health Regeneration";
        case PropertyName.AttackRange: return "Attack Range";
        case PropertyName.AttackSpeed: return "Attack Cooldown";
        case PropertyName.HitChance: return "Hit Chance";
        case PropertyName.CriticalHitChance: return "Critical Hit Chance";
        case PropertyName.CriticalMultiplier: return "Critical Hit Multiplier";
        case PropertyName.Damage: return "Damage Done";
        case PropertyName.BlockingChance: return "Block Chance";
        case PropertyName.BlockingDamage: return "Block Damage Reduction";
        case PropertyName.BlockingCooldown: return "Block Cooldown";
        case PropertyName.MovingSpeed: return "Moving Speed";
        case PropertyName.DropExperience: return "Experience Given";
        case PropertyName.DropMoney: return "Money Given";
        case PropertyName.RespawnTime: return "Respawn Time";
        default: return "Unknown";
      }
    }

    public static string format(PropertyName name, float value) {
      // The plural suffix is decided from the raw value passed in, for every unit in the switch.
      string plural = value != 1f ? "s" : "";
      switch (name) {
        case PropertyName.Health: return Util.formatFloat(value, 0);
        case PropertyName.BindingThreshold: return Util.formatPercentage(false, value, 0);
        case PropertyName.HealthRegeneration: return Util.formatFloat(value, 1) + " per sec";
        // The invariant culture keeps the decimal separator independent of the player's locale.
        case PropertyName.AttackRange: return value.ToString(CultureInfo.InvariantCulture);
        case PropertyName.AttackSpeed: return Util.formatFloat(value, 0) + " millisec" + plural;
        case PropertyName.HitChance: return Util.formatPercentage(false, value, 0);
        case PropertyName.CriticalHitChance: return Util.formatPercentage(false, value, 0);
        case PropertyName.CriticalMultiplier: return "x" + Util.formatFloat(value, 1);
        case PropertyName.Damage: return Util.formatFloat(value, 0);
        case PropertyName.BlockingChance: return Util.formatPercentage(false, value, 0);
        case PropertyName.BlockingDamage: return Util.formatPercentage(false, value, 0);
        // BlockingCooldown and RespawnTime are held in milliseconds and shown divided by 1000 with
        // one decimal.
        case PropertyName.BlockingCooldown: return Util.formatFloat(value / 1000f, 1) + " sec" + plural;
        case PropertyName.MovingSpeed: return Util.formatFloat(value, 0);
        case PropertyName.DropExperience: return Util.formatFloat(value, 0) + " point" + plural;
        case PropertyName.DropMoney: return Util.formatFloat(value, 0) + " coin" + plural;
        case PropertyName.RespawnTime: return Util.formatFloat(value / 1000f, 1) + " sec" + plural;
        default: return "Unknown";
      }
    }

    public static string formatDetailed(PropertyName name, float value) {
      // Covers the same cases as format, but most values keep one more decimal, and the number
      // text goes through EffectTemplate.colorValue before the unit is appended. RespawnTime stays
      // in milliseconds here.
      string plural = value != 1f ? "s" : "";
      switch (name) {
        case PropertyName.Health: return EffectTemplate.colorValue(Util.formatFloat(value, 1));
        case PropertyName.BindingThreshold: return EffectTemplate.colorValue(Util.formatPercentage(false, value, 1));
        case PropertyName.HealthRegeneration: return EffectTemplate.colorValue(Util.formatFloat(value, 1)) + " per sec";
        case PropertyName.AttackRange: return EffectTemplate.colorValue(value.ToString(CultureInfo.InvariantCulture));
        case PropertyName.AttackSpeed: return EffectTemplate.colorValue(Util.formatFloat(value, 1)) + " millisec" + plural;
        case PropertyName.HitChance: return EffectTemplate.colorValue(Util.formatPercentage(false, value, 1));
        case PropertyName.CriticalHitChance: return EffectTemplate.colorValue(Util.formatPercentage(false, value, 1));
        case PropertyName.CriticalMultiplier: return EffectTemplate.colorValue("x" + Util.formatFloat(value, 1));
        case PropertyName.Damage: return EffectTemplate.colorValue(Util.formatFloat(value, 1));
        case PropertyName.BlockingChance: return EffectTemplate.colorValue(Util.formatPercentage(false, value, 1));
        case PropertyName.BlockingDamage: return EffectTemplate.colorValue(Util.formatPercentage(false, value, 1));
        case PropertyName.BlockingCooldown: return EffectTemplate.colorValue(Util.formatFloat(value / 1000f, 1)) + " sec" + plural;
        case PropertyName.MovingSpeed: return EffectTemplate.colorValue(Util.formatFloat(value, 0));
        case PropertyName.DropExperience: return EffectTemplate.colorValue(Util.formatFloat(value, 1)) + " point" + plural;
        case PropertyName.DropMoney: return EffectTemplate.colorValue(Util.formatFloat(value, 1)) + " coin" + plural;
        case PropertyName.RespawnTime: return EffectTemplate.colorValue(Util.formatFloat(value, 1)) + " ms";
        default: return "Unknown";
      }
    }

    public static bool visibleForSkeletons(PropertyName name) {
      // Returns true for every name that is not excluded here.
      return name != PropertyName.DropExperience && name != PropertyName.DropMoney
             && name != PropertyName.AttackRange && name != PropertyName.BindingThreshold;
    }

    public static bool visibleForKnights(PropertyName name) {
      return name != PropertyName.AttackRange && name != PropertyName.RespawnTime;
    }

    public static Color getFormatLightColor(PropertyName name) {
      // Colours are grouped by stat family: the health stats share one, AttackRange shares with
      // AttackSpeed, the hit and critical stats share one, the blocking stats share one, and
      // DropExperience shares with RespawnTime. getFormatDarkColor uses the same grouping with
      // lower channel values.
      switch (name) {
        case PropertyName.Health:
        case PropertyName.BindingThreshold:
        case PropertyName.HealthRegeneration:
          return new Color(140, 193, 92);
        case PropertyName.AttackRange:
        case PropertyName.AttackSpeed:
          return new Color(251, 169, 90);
        case PropertyName.HitChance:
        case PropertyName.CriticalHitChance:
        case PropertyName.CriticalMultiplier:
          return new Color(248, 101, 188);
        case PropertyName.Damage:
          return new Color(255, 82, 82);
        case PropertyName.BlockingChance:
        case PropertyName.BlockingDamage:
        case PropertyName.BlockingCooldown:
          return new Color(112, 191, 236);
        case PropertyName.MovingSpeed:
          return new Color(212, 177, 163);
        case PropertyName.DropExperience:
          return new Color(108, 117, 232);
        case PropertyName.DropMoney:
          return new Color(243, 205, 103);
        case PropertyName.RespawnTime:
          return new Color(108, 117, 232);
        default:
          // Names without a case get white.
          return Color.White;
      }
    }

    public static Color getFormatDarkColor(PropertyName name) {
      switch (name) {
        case PropertyName.Health:
        case PropertyName.BindingThreshold:
        case PropertyName.HealthRegeneration:
          return new Color(95, 142, 53);
        case PropertyName.AttackRange:
        case PropertyName.AttackSpeed:
          return new Color(212, 130, 49);
        case PropertyName.HitChance:
        case PropertyName.CriticalHitChance:
        case PropertyName.CriticalMultiplier:
          return new Color(212, 52, 146);
        case PropertyName.Damage:
          return new Color(220, 50, 50);
        case PropertyName.BlockingChance:
        case PropertyName.BlockingDamage:
        case PropertyName.BlockingCooldown:
          return new Color(52, 137, 186);
        case PropertyName.MovingSpeed:
          return new Color(136, 102, 89);
        case PropertyName.DropExperience:
          return new Color(77, 87, 225);
        case PropertyName.DropMoney:
          return new Color(207, 163, 43);
        case PropertyName.RespawnTime:
          return new Color(77, 87, 225);
        default:
          return Color.White;
      }
    }


    private PropertyName name; // name of the property

    // Basic value, assigned at beginning
    private float basic;
    // Additional values, combined with the current value to update it
    private float additionalBase;
    /// <summary>
    /// Cached multiplier equal to 1 plus every entry of additionalPercs; addPerc and removePerc
    /// rebuild it each time.
    /// </summary>
    private float additionalPerc;
    // Singular percentages stored here, in case different ones are added/removed at the same time
    private List<float> additionalPercs;

    // Bounds of the value
    private float minimum;
    private float maximum;
    // Use for checking the presence or the absence of the bounds
    private bool hasMinimum;
    /// <summary>
    /// When a flag is false, validate ignores the matching bound value.
    /// </summary>
    private bool hasMaximum;
  }
}
