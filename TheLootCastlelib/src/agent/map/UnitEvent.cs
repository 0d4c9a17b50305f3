/*
 * Carries one unit event: a name from EventName, a float payload and the LogicalUnit that raised
 * it. Either constructor sets the fields once through init, and afterwards they are only read
 * through the properties, so an instance does not change after construction.
 */
namespace TheLootCastle.lib.agent.map
{
  /// <summary>
  /// Event that can be triggered on a unit
  /// </summary>
  public class UnitEvent {
    /// <summary>
    /// Possible values for the event
    /// </summary>
    public enum EventName
    {
      /// <summary>
      /// Names come in Do and Get forms for the acting and the receiving side, and several states
      /// also have a Now variant.
      /// </summary>
      Dies, DiesCritical, Kills, KillsCritical,
      FullHealth, FullHealthNow, RegeneratesHealth,
      IsInRange, IsInRangeNow, CanAttack, CanAttackNow, CanBlock, CanBlockNow,
      DoAttack, DoHit, DoHitCritical, DoHitNoCritical, DoMiss,
      DoDamage, DoDamageCritical, DoNoDamage, DoBlock, DoNoBlock, DoBlockSuccessful,
      DoBlockFailed,
      GetAttack, GetHit, GetHitCritical, GetHitNoCritical, GetMiss,
      GetDamage, GetDamageCritical, GetNoDamage, GetBlock, GetNoBlock, GetBlockSuccessful,
      GetBlockFailed, Resurrecting
    }

    private EventName name;
    private float data;
    private LogicalUnit source; // who triggered

    public EventName Name { get { return name; } }
    public float Data { get { return data; } }
    public LogicalUnit Source { get { return source; } }


    /// <summary>
    /// Constructs a single event
    /// </summary>
    /// <param name="name">Constructed event value</param>
    public UnitEvent(EventName name) {
      // The name-only form stores 0 as data and a null source, so readers of Source must allow for
      // null.
      this.init(name, 0f, null);
    }

    /// <summary>
    /// Constructs a single event
    /// </summary>
    /// <param name="name">Event value</param>
    /// <param name="data">Event additional data</param>
    /// <param name="source">Event source</param>
    public UnitEvent(EventName name, float data, LogicalUnit source) {
      this.init(name, data, source);
    }

    /// <summary>
    /// General initialization
    /// </summary>
    private void init(EventName name, float data, LogicalUnit source) {
      this.name = name;
      this.data = data;
      this.source = source;
    }
  }
}
