/*
 * Moves a defending skeleton inside its room. With no knight assigned, it wanders between
 * connected path nodes and pauses at random points along an edge. With a knight assigned, it walks
 * toward it node by node until the knight's centre is within AttackRange. pathNodeId holds the
 * last node reached and targetPathNodeId the next one, and the two are kept at most one index
 * apart. Outside code calls assignTargetKnight and resetTargetKnight, and checkIfAttackable
 * registers or unregisters the skeleton on the knight's LogicalKnight every time it runs.
 */
using System;
using LORDELOR.agent;
using LORDELOR.agent.movable;
using LORDELOR.common;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers;
using TheLootCastle.lib.managers.map;

namespace TheLootCastle.lib.agent.map
{

  /// <summary>
  /// Manages the moving process of a skeleton
  /// </summary>
  public class MovableSkeleton : MovableUnit {
    /// <summary>
    /// Min and max movements intervals attributes
    /// </summary>
    private static Point moveRandomInterval = new Point(500, 500);
    /// <summary>
    /// Milliseconds of the opening phase, during which every pause lasts exactly 500 ms. When it
    /// runs out, the static moveRandomInterval becomes 10000 to 25000 ms for every skeleton, not
    /// just this one.
    /// </summary>
    private int initialRandomMovementCounter = 1000;
    /// <summary>
    /// Possible states of the skeleton
    /// </summary>
    public enum State {
      Spawning, Waiting, WalkingToEnemy, Fighting
    }

    /// <summary>
    /// additionalUpdate compares lastState with the current state to detect the first frame after a
    /// fight ends.
    /// </summary>
    private State currentState, lastState;
    private Agent targetKnight;
    private int roomId;
    private Rectangle area;
    private bool stoppedRandomlyOnPath;
    private bool getOnPathNode;
    private int moveRandomCounter;
    private int currentMoveRandomTime;
    private bool initialRandomMovementOver;

    protected bool slowMovement;
    protected static double normalMovementSpeed;
    protected static double slowMovementSpeed;

    // --- Properties ---

    public State CurrentState { get { return currentState; } }
    public Agent TargetKnight { get { return targetKnight; } }
    // Other
    private bool isMovingToTargetNode { get { return this.pathNodeId != this.targetPathNodeId; } }

    /// <summary>
    /// Constructs the movable component
    /// </summary>
    /// <param name="target">Initial target of the skeleton</param>
    /// <param name="spawnNodeId">Node of the nearest node</param>
    /// <param name="roomId">ID of the room in which the skeleton spawned</param>
    public MovableSkeleton(Vector2 target, int spawnNodeId, int roomId) : base(target) {
      // Each new skeleton overwrites both static speeds, and slow is 30% of normal; for example,
      // 100 gives 30.
      MovableSkeleton.normalMovementSpeed = this.movingSpeed.PixelPerSecond;
      MovableSkeleton.slowMovementSpeed = MovableSkeleton.normalMovementSpeed * 0.3;
      this.roomId = roomId;
      this.pathNodeId = spawnNodeId; // the next node to be reached is the spawn node now
      // Equal IDs mean no node is being approached, so the first wander pick can happen right
      // away.
      this.targetPathNodeId = this.pathNodeId;
      this.currentState = State.Waiting;
      this.lastState = State.Waiting;
      this.slowMovement = false;
      this.setMoveRandomTime();
      // Starting the counter at the full interval makes the first wander pick happen on the first
      // update.
      this.moveRandomCounter = this.currentMoveRandomTime;
      this.stoppedRandomlyOnPath = false;
      this.getOnPathNode = false;
    }
    
    public override void initialize() {
      base.initialize();

      // getAreaOf receives the body size padded by 4 on each axis, so initialize must run after
      // the body exists.
      this.area = Manager.MapManager.getAreaOf(this.roomId, new Point(this.Parent.BodilyPart.Size.X + 4, this.Parent.BodilyPart.Size.Y + 4));
    }
    
    /// <summary>
    /// Updates the next step for the walking process
    /// </summary>
    protected override void additionalUpdate(GameTime gameTime) {
      base.additionalUpdate(gameTime);
      this.isMoving = false;
      // On the first frame after leaving Fighting, the node pair is rebuilt from the nearest node,
      // because the chase may have pulled the skeleton off its path.
      if (this.lastState == State.Fighting && this.currentState != this.lastState) {
        this.pathNodeId = Manager.MapManager.PathManager.getNearestNode(this.Parent.BodilyPart.Position, this.roomId);
        this.targetPathNodeId = this.pathNodeId;
      }
      this.lastState = this.currentState;
      // Clamp the next node to one index away from the current one; for example, pathNodeId 4 with
      // targetPathNodeId 7 becomes 5.
      if (this.targetPathNodeId > this.pathNodeId + 1) {
        this.targetPathNodeId = this.pathNodeId + 1;
      } else if (this.targetPathNodeId < this.pathNodeId - 1) {
        this.targetPathNodeId = this.pathNodeId - 1;
      }

      if (!this.initialRandomMovementOver) {
        // Counts down by elapsed milliseconds; it can drop below zero, and the flag only flips on
        // a later frame.
        if (this.initialRandomMovementCounter > 0) {
          this.initialRandomMovementCounter -= (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        } else {
          this.initialRandomMovementOver = true;
          MovableSkeleton.moveRandomInterval = new Point(10000, 25000);
        }
      }

      // Checks if it reached the next node before updating the target: in this way it brakes properly
      if (this.isMovingToTargetNode) {
        Vector2 distance = this.Parent.BodilyPart.Position - Manager.MapManager.PathManager.Nodes[this.targetPathNodeId];
        // A node within 30 pixels counts as reached, which also lets the wander logic start its
        // next pause.
        if (distance.Length() <= 30f) {
          this.pathNodeId = this.targetPathNodeId;
        }
      }

      if (((LogicalUnit)Parent.LogicalPart).IsAlive) {
        if (this.targetKnight == null) { // walks randomly
          this.currentState = State.Waiting;
          this.slowMovement = true; // slow speed when walking randomly
          this.moveRandomly(gameTime);
          this.moveToTarget(false);
        } else if (currentState == State.Waiting || currentState == State.WalkingToEnemy) {
          // Within 30 pixels of the knight, the skeleton targets the knight's body directly
          // instead of a node.
          if ((this.Parent.BodilyPart.Position - this.targetKnight.BodilyPart.Position).Length() <= 30f) {
            this.target = targetKnight.BodilyPart.Position;
            this.targetPathNodeId = Manager.MapManager.PathManager.getNearestNode(this.target, this.roomId);
          } else {
            // Farther away, the path manager picks a node using both units' node pairs and
            // positions. A negative result means no node fits, so the skeleton heads straight for
            // the knight and uses the nearest node as its next node.
            this.targetPathNodeId = Manager.MapManager.PathManager.getNearestNodeBetween(this.roomId, new int[] { this.pathNodeId, this.targetPathNodeId },
              this.Parent.BodilyPart.Position,
              new int[] { ((MovableUnit)this.targetKnight.MovablePart).PathNodeId, ((MovableUnit)this.targetKnight.MovablePart).TargetPathNodeId },
              this.targetKnight.BodilyPart.Position);
            if (this.targetPathNodeId >= 0) {
              this.target = Manager.MapManager.PathManager.Nodes[this.targetPathNodeId];
            } else {
              this.target = this.targetKnight.BodilyPart.Position;
              this.targetPathNodeId = Manager.MapManager.PathManager.getNearestNode(this.target, this.roomId);
            }
          }

          // checkIfAttackable below may turn this into Fighting in the same frame if the knight is
          // already within range.
          this.currentState = State.WalkingToEnemy;
          this.moveToTarget(false);
          this.isMoving = true;
        }
        // slowMovement is true only while the skeleton wanders.
        this.slowMovement = this.currentState == State.Waiting;
        this.checkIfAttackable();
      }
    }

    /// <summary>
    /// Assigns the new target knight the skeleton is going to fight with
    /// </summary>
    /// <param name="knight">New target knight</param>
    public void assignTargetKnight(Agent knight) {
      // When switching knights, the skeleton unregisters from the old one first; reassigning the
      // same knight skips this, and checkIfAttackable registers it again as needed.
      if (this.targetKnight != null && this.targetKnight != knight) {
        ((LogicalKnight)this.targetKnight.LogicalPart).unassignAttacker(this.Parent);
      }
      this.targetKnight = knight;
      this.checkIfAttackable();
    }

    public void resetTargetKnight() {
      this.isMoving = false;
      if (this.targetKnight != null) {
        ((LogicalKnight)this.targetKnight.LogicalPart).unassignAttacker(this.Parent);
      }
      this.targetKnight = null;
      this.currentState = State.Waiting;
      // pathNodeId is left unchanged, so the skeleton first walks to the nearest node; wandering
      // picks resume once it is within 30 pixels and the IDs match again.
      this.targetPathNodeId = Manager.MapManager.PathManager.getNearestNode(this.Parent.BodilyPart.Position, this.roomId);
      this.target = Manager.MapManager.PathManager.Nodes[this.targetPathNodeId];
    }

    /// <summary>
    /// Updates the next translation vector (displacement)
    /// </summary>
    /// <param name="ignoreCollision"></param>
    protected override void moveToTarget(bool ignoreCollision) {
      // Fighting and Spawning produce no movement from this class.
      if (this.currentState == State.WalkingToEnemy || this.currentState == State.Waiting) {
        base.moveToTarget(ignoreCollision);
      }
    }
    
    /// <summary>
    /// Checks if the range is good for attacking
    /// </summary>
    private void checkIfAttackable() {
      if (this.targetKnight != null && ((LogicalUnit)this.Parent.LogicalPart).IsAlive && ((LogicalUnit)this.targetKnight.LogicalPart).IsAlive) {
        // Distance is measured between body centres and must be strictly less than AttackRange; a
        // dead skeleton or a dead knight leaves the state unchanged.
        if ((this.Parent.BodilyPart.Center - this.targetKnight.BodilyPart.Center).Length() <
             (double)((LogicalUnit)this.Parent.LogicalPart).getPropertyValue(Property.PropertyName.AttackRange)) {
          this.currentState = State.Fighting;
          ((LogicalKnight)this.targetKnight.LogicalPart).assignAttacker(this.Parent);
        } else {
          this.currentState = State.WalkingToEnemy;
          ((LogicalKnight)this.targetKnight.LogicalPart).unassignAttacker(this.Parent);
        }
      }
    }

    /// <summary>
    /// Moves randomly inside the room: it keeps its current path-node for a random time
    /// </summary>
    private void moveRandomly(GameTime gameTime) {
      // Wandering alternates two phases. With stoppedRandomlyOnPath false and the node reached,
      // the skeleton waits currentMoveRandomTime, then picks a random connected neighbour and a
      // random point on the edge to it. With the flag true, it waits again at that point, then
      // heads for the neighbour node itself with getOnPathNode set. When that node is reached,
      // getOnPathNode makes the next pick happen at once, without waiting.
      if (!this.isMovingToTargetNode || this.stoppedRandomlyOnPath) {
        if (moveRandomCounter >= this.currentMoveRandomTime || this.getOnPathNode) {
          this.moveRandomCounter = 0;
          if (this.stoppedRandomlyOnPath) {
            this.getOnPathNode = true;
            this.target = Manager.MapManager.PathManager.Nodes[this.targetPathNodeId] + this.samplePathOffset();
            this.stoppedRandomlyOnPath = false;
          } else {
            this.targetPathNodeId = Manager.MapManager.PathManager.getRandomConnectedNeighborId(this.pathNodeId);
            this.target = Util.interpolateOnLine(Manager.MapManager.PathManager.Nodes[this.pathNodeId], Manager.MapManager.PathManager.Nodes[this.targetPathNodeId],
              Util.randomFloatIn(0f, 1f)) + this.samplePathOffset();
            this.stoppedRandomlyOnPath = true;
            this.getOnPathNode = false;
          }
          this.setMoveRandomTime();
        } else {
          this.moveRandomCounter += (int)gameTime.ElapsedGameTime.TotalMilliseconds;
        }
      }
      // additionalUpdate clears isMoving at the start of every frame, and this is the only place
      // wandering sets it true again.
      if (this.Parent.BodilyPart.Position != Util.roundVector2(target)) {
        this.isMoving = true;
      }
    }

    private Vector2 samplePathOffset() {
      // The offset is always zero, so wander targets lie exactly on the path.
      return Vector2.Zero;
    }

    /// <summary>
    /// Sets the time interval for the random movement
    /// </summary>
    private void setMoveRandomTime() {
      this.currentMoveRandomTime = MovableSkeleton.moveRandomInterval.X;
      // Adds a random share of the interval width to its minimum. With 10000 and 25000 and a draw
      // of 0.4, the time is 10000 + floor(6000) = 16000 ms; with 500 and 500 it is always 500.
      this.currentMoveRandomTime += (int)Math.Floor((double)((float)UtilRandom.Generator.NextDouble() * (MovableSkeleton.moveRandomInterval.Y - MovableSkeleton.moveRandomInterval.X)));
    }
  }
}
