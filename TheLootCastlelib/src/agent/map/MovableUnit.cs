/*
 * Moves a unit's body by at most one step toward a target point on each update. The constructor
 * installs a SmoothEscape strategy that consults isBlockedBy for other agents. additionalUpdate
 * reloads the speed from the parent's LogicalUnit MovingSpeed property before the base update
 * runs, then tells the VisualUnit whether the unit is moving. Subclasses set target and isMoving
 * and call moveToTarget, which writes this frame's NextTranslation. The parent must carry a
 * LogicalUnit logical part and a VisualUnit visual part, because both are cast without checks.
 */
using System;
using LORDELOR.agent;
using LORDELOR.agent.collision;
using LORDELOR.agent.movable;
using LORDELOR.agent.movable.escape;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using LORDELOR.common;


namespace TheLootCastle.lib.agent.map {
  /// <summary>
  /// Basic component of a moving unit
  /// </summary>
  public class MovableUnit : Movable {
    /// <summary>
    /// Current target
    /// </summary>
    protected Vector2 target;
    /// <summary>
    /// True if ignoring walls
    /// </summary>
    protected bool ignoringWalls;
    /// <summary>
    /// Current moving speed
    /// </summary>
    protected MovingSpeed movingSpeed;
    /// <summary>
    /// True if currently moving
    /// </summary>
    protected bool isMoving;
    /// <summary>
    /// ID of the last node that the unit stepped on
    /// </summary>
    protected int pathNodeId;
    /// <summary>
    /// ID of the current node that the unit is heading for
    /// </summary>
    protected int targetPathNodeId;
    
    // --- Properties ---

    public bool IsMoving { get { return isMoving; } }
    /// <summary>
    /// Skeletons chasing a knight read this pair to choose a path node between themselves and the
    /// knight.
    /// </summary>
    public int PathNodeId { get { return pathNodeId; } }
    public int TargetPathNodeId { get { return targetPathNodeId; } }
    
    /// <summary>
    /// Constructs a MovableUnit component
    /// </summary>
    /// <param name="target">Initial target for the unit</param>
    public MovableUnit(Vector2 target) : base() {
      // The delegate is built from the virtual isBlockedBy, so the escape strategy calls whichever
      // override the concrete subclass provides.
      this.escapeStrategy = new SmoothEscape(this, new EscapeComponent.DelegateIsBlockedBy(this.isBlockedBy), new CollisionState(), false);
      this.target = target;
      this.movingSpeed = new MovingSpeed(0);
      this.ignoringWalls = false;
      // Both node IDs start at 0; the subclasses overwrite them in their own constructors.
      this.pathNodeId = 0;
      this.targetPathNodeId = 0;
    }

    /// <summary>
    /// Checks if the unit's movement is blocked by another agent
    /// </summary>
    /// <param name="other">Other agent to check collision with</param>
    /// <returns>True if the unit's movement is blocked by another agent, false otherwise</returns>
    protected override bool isBlockedBy(Agent other) {
      return !ignoringWalls && (other.Name == MapManagerImpl.AgentNames.Wall.ToString()
        || other.Name == MapManagerImpl.AgentNames.Door.ToString());
    }
    
    /// <summary>
    /// Updates the walk speed considering the unit's statistics
    /// </summary>
    protected override void additionalUpdate(GameTime gameTime) {
      // The speed is read on every frame, so MovingSpeed bonuses that are added or removed take
      // effect on the next update; it is set before movingSpeed.update runs.
      this.movingSpeed.changeMovingSpeed((double)((LogicalUnit)Parent.LogicalPart).getPropertyValue(Property.PropertyName.MovingSpeed));
      this.movingSpeed.update(gameTime);
      base.additionalUpdate(gameTime);
      ((VisualUnit)Parent.VisualPart).notifyUnitMovingEvent(isMoving);
    }
    
    /// <summary>
    /// Updates the next translation vector (displacement): it is going to be non-zero if the component is walking, zero if no movements are necessary (reached target)
    /// </summary>
    /// <param name="ignoreCollision">True to ignore collision and walk over other agents</param>
    protected virtual void moveToTarget(bool ignoreCollision) {
      // CurrentStep is the largest distance this frame may cover; when it is 0 the unit stands
      // still.
      float walkStep = this.movingSpeed.CurrentStep;
      if (walkStep != 0 && this.target != this.Parent.BodilyPart.Position) {
        Vector2 direction = this.target - this.Parent.BodilyPart.Position;
        // Each axis is handled on its own: within one step the axis snaps exactly onto the target,
        // otherwise it moves along the direction scaled to walkStep. From (0,0) toward (100,0)
        // with step 5 this gives (5,0); from (98,0) it gives (2,0) and lands on the target.
        if (Math.Abs(this.target.X - this.Parent.BodilyPart.Position.X) <= walkStep) { // horizontally
          this.NextTranslation = new Vector2(this.target.X - this.Parent.BodilyPart.Position.X, this.NextTranslation.Y);
        } else {
          if (direction.X != 0) {
            this.NextTranslation = new Vector2(direction.X * (walkStep / direction.Length()), 0);
          } else {
            this.NextTranslation = Vector2.Zero;
          }
        }
        // The vertical branch always overwrites Y and keeps the X chosen above, so the Y carried
        // over at the horizontal step never survives.
        if (Math.Abs(this.target.Y - this.Parent.BodilyPart.Position.Y) <= walkStep) { // vertically
          this.NextTranslation = new Vector2(this.NextTranslation.X, this.target.Y - this.Parent.BodilyPart.Position.Y);
        } else {
          if (direction.Y != 0) {
            this.NextTranslation = new Vector2(this.NextTranslation.X, direction.Y * (walkStep / direction.Length()));
          } else {
            this.NextTranslation = new Vector2(this.NextTranslation.X, 0);
          }
        }
      } else {
        // With no step, or when already on the target, there is no displacement this frame.
        this.NextTranslation = Vector2.Zero;
      }
    }
  }
}
