/*
 * Runs the game map: static wall boxes, five room areas, and the skeleton and knight units, each
 * kept by its own manager. While playing and not paused, update advances knights, then skeletons
 * (given the knights as targets), then walls. It then removes killed units and rebuilds the shared
 * Units list in drawing order. After that it post-processes each unit, updates decoration and
 * reports the king's death once. draw layers walls, background, units and foreground, and the
 * remaining methods apply or remove skill effects, answer position queries and reset state.
 */
namespace TheLootCastle.lib.managers {

    //Own
    using LORDELOR.agent;
    using LORDELOR.common;
    using LORDELOR.managers;
    using TheLootCastle.lib.agent.map;
    using TheLootCastle.lib.common;
    using TheLootCastle.lib.managers.game.skillsystem;
    using TheLootCastle.lib.managers.map;

    //DotNet
    using Microsoft.Xna.Framework;
    using System.Collections.Generic;

    public class MapManagerImpl : MapManager {

        /// <summary>
        /// getMapBorder labels every wall agent with the Wall name.
        /// </summary>
        public enum AgentNames {
            Wall, Door, Skeleton, Knight, SkeletonKing, KnightBoss
        }

        //Specific managers
        private SkeletonManager skeletonManager;
        private KnightManager knightManager;
        public PathManager PathManager;

        //Map objects / boarders etc.
        private List<Agent> mapBorders;

        //Comparer for drawing sorting
        private AgentComparer agentComparer;

        //Units
        public List<Agent> Units;

        //Decoration
        public Decorator Decoration;

        //Data
        private bool kingDied;

        public Agent SkeletonKing {
            get {
                return skeletonManager.SkeletonKing;
            }
        }

        public bool SkeletonKingAlive {
            get {
                return skeletonManager.SkeletonKingAlive;
            }
        }

        public Vector2 SkeletonKingPosition {
            get {
                return skeletonManager.SkeletonKingPosition;
            }
        }

        public int WaveNumber {
            get {
                return knightManager.WaveNumber;
            }
        }

        public int NextWaveIn {
            get {
                return knightManager.NextWaveIn;
            }
        }

        public float[] AdaptedKnightProperties {
            get {
                return knightManager.KnightProperties;
            }
        }

        public bool KingDied {
            get {
                return kingDied;
            }
        }

        private int creationId;
        /// <summary>
        /// Each read returns the current counter and then increments it, so successive reads after
        /// initialize give 0, 1, 2; every read consumes an id.
        /// </summary>
        public int NextCreationId {
            get {
                int value = creationId;
                creationId++;
                return value;
            }
        }

        public override void initialize() {
            base.initialize();

            //Common attributes
            creationId = 0;
            agentComparer = new AgentComparer();
            Units = new List<Agent>();

            // Twelve wall boxes given as x, y, width, height within a 768 by 768 layout: four
            // frame edges plus wall segments along x 367–399, y 235–252 and y 490–507, with gaps
            // between them. Along y 235, for example, the wall covers x 0–634 and 724–767, leaving
            // x 634–724 open.
            mapBorders = new List<Agent> {
                getMapBorder(0, 0, 768, 17), getMapBorder(750, 0, 17, 768), getMapBorder(0, 755, 768, 12),
                getMapBorder(0, 0, 16, 768),getMapBorder(367, 0, 32, 113), getMapBorder(368, 211, 31, 167), 
                getMapBorder(368, 479, 30, 107), getMapBorder(368, 685, 31, 82) ,getMapBorder(0, 235, 634, 17),
                getMapBorder(724, 235, 43, 17), getMapBorder(0, 490, 34, 17), getMapBorder(124, 490, 643, 17)
            };

            // mapBorders is built before the skeleton and knight managers because both receive
            // that list in their constructors; setAreas must run before any getAreaOf call.
            setAreas();
            PathManager = new PathManager();
            skeletonManager = new SkeletonManager(mapBorders);
            knightManager = new KnightManager(mapBorders);
            Decoration = new Decorator();

            kingDied = false;
        }

        public override void update(GameTime gameTime) {
            // Outside the Playing state, or while paused, units, walls and decoration keep their
            // last state.
            if (Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing && 
                !Manager.GameStateManager.Paused) {

                base.update(gameTime);
            
                //Pre-Process
                knightManager.update(gameTime);
                // Knights update first, so skeletons are handed the current knight list as attack
                // targets before they update.
                skeletonManager.setAttackableKnights(knightManager.Knights);
                skeletonManager.update(gameTime);


                foreach (Agent mapBorder in mapBorders) {
                    mapBorder.update(gameTime);
                }

                //Post-Process
                knightManager.checkForKilled(gameTime);
                skeletonManager.checkForKilled(gameTime);

                // Units is rebuilt only after killed agents have been checked, then sorted with
                // agentComparer. draw paints the list in this order, so later entries appear on
                // top.
                Units.Clear();
                Units.AddRange(skeletonManager.Skeletons);
                Units.AddRange(knightManager.Knights);
                Units.Sort(agentComparer);
  
                // Every unit's logical part must be a LogicalUnit, or the cast throws
                // InvalidCastException.
                foreach (Agent unit in Units) {
                    ((LogicalUnit)unit.LogicalPart).postProcess(gameTime);
                }

                if (!Manager.GameStateManager.Paused) {
                    Decoration.update(gameTime);
                }


                // kingDied stays set after the first update that finds the king dead, so
                // notifyKingDeath is sent once rather than every frame, until reset clears the
                // flag.
                if(SkeletonKing != null && !((LogicalUnit)SkeletonKing.LogicalPart).IsAlive && !kingDied) {
                    kingDied = true;
                    Manager.GameStateManager.notifyKingDeath();
                }
            }
        }

        public override void draw(GameTime gameTime, int cameraIndex) {
            if(Manager.GameStateManager.CurrentProgramState == GameStateManagerImpl.ProgramState.Playing) {
                base.draw(gameTime, cameraIndex);
                PathManager.draw(gameTime);

                foreach (Agent mapBorder in mapBorders) {
                    mapBorder.doDraw(gameTime);
                }
                // Walls are drawn first, the background next, then the units, and the foreground
                // over them, each sprite with its own layer value passed to drawSprite.
                Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.MapBackground), Vector2.Zero, null, 1);
                foreach (Agent unit in Units) {
                    unit.doDraw(gameTime);
                }
                Manager.DrawManager.drawSprite(Manager.DrawManager.Textures.get(DrawManagerImpl.TextureName.MapForeground), Vector2.Zero, null, 8);

                Decoration.draw(gameTime);

            }
        }

        /// <summary>
        /// A fresh EffectInstance is generated at the given rank on every call, so each target
        /// receives its own instance.
        /// </summary>
        public void activateSkill(Agent target, SkillEffect effect, int rank, GameTime gameTime) {
            EffectInstance instance = effect.generateInstance(rank);
            ((LogicalUnit)target.LogicalPart).applyEffect(instance, gameTime);
        }

        /// <summary>
        /// Applies the effect to every skeleton in room roomId; when skeletonRelated is false
        /// nothing happens.
        /// </summary>
        public void activateSkill(bool skeletonRelated, int roomId, SkillEffect effect, int rank, GameTime gameTime) {
            if (skeletonRelated) {
                foreach (Agent skeleton in skeletonManager.getSkeletonsOfRoom(roomId)) {
                    activateSkill(skeleton, effect, rank, gameTime);
                }
            }
        }

        /// <summary>
        /// Removes from target each instance this effect generated that target currently carries,
        /// then drops those instances from the effect. That second step waits for the loop to end,
        /// so GeneratedInstances is not changed while it is enumerated. A null effect is ignored.
        /// </summary>
        public void deactivateSkill(Agent target, SkillEffect effect, GameTime gameTime) {
            if (effect != null) {
                List<EffectInstance> toBeRemoved = new List<EffectInstance>();
                foreach (EffectInstance instance in effect.GeneratedInstances) {
                    if (((LogicalUnit)target.LogicalPart).hasEffect(instance)) {
                        ((LogicalUnit)target.LogicalPart).removeEffect(instance, gameTime);
                        toBeRemoved.Add(instance);
                    }
                }
                foreach (EffectInstance instance in toBeRemoved) {
                    effect.removeInstance(instance);
                }
            }
        }

        public void deactivateSkill(bool skeletonRelated, int roomId, SkillEffect effect, GameTime gameTime) {
            if (skeletonRelated) {
                foreach (Agent skeleton in skeletonManager.getSkeletonsOfRoom(roomId)) {
                    deactivateSkill(skeleton, effect, gameTime);
                }
            }
        }

        /// <summary>
        /// Valid roomId values are 0 to 4; any other value throws IndexOutOfRangeException.
        /// </summary>
        public Rectangle getAreaOf(int roomId) {
            return smallenAreas[roomId];
        }

        /// <summary>
        /// Shrinks the inset area by an object's size and keeps its top-left corner, which gives
        /// the range of top-left positions that keep the object inside. For room 0, (404, 20, 344,
        /// 216) with bounds (32, 48) gives (404, 20, 312, 168).
        /// </summary>
        public Rectangle getAreaOf(int roomId, Point bounds) {
            Rectangle area = smallenAreas[roomId];
            return new Rectangle(area.X, area.Y, area.Width - bounds.X, area.Height - bounds.Y);
        }

        public Agent getUnitAt(Vector2 position) {
            Agent ret = null;
            // Units is reversed so the search starts from the last drawn, topmost unit. It is
            // reversed back afterwards to restore drawing order. Dead units are skipped, and null
            // is returned when no living unit covers position.
            Units.Reverse();
            foreach(Agent unit in Units) {
                if(((LogicalUnit)unit.LogicalPart).IsAlive && Util.isPositionInRectangle(position, unit.BodilyPart.Body)) {
                    ret = unit;
                    break;
                }
            }
            Units.Reverse();
            return ret;
        }

        //General
        private Agent getMapBorder(int x, int y, int width, int height) {
            return new Agent(AgentNames.Wall.ToString(), null, new Bodily(x, y, width, height),
                new CollisionableBoxed(), null, null, null);
        }

        private Rectangle[] areas, smallenAreas;

        private void setAreas() {
            areas = new Rectangle[]{
                new Rectangle(384,0,384,256), new Rectangle(384,256,384,256), new Rectangle(0,256,384,256),
                new Rectangle(0,512,384,256), new Rectangle(384,512,384,256)
            };

            smallenAreas = new Rectangle[areas.Length];
            // The inset copies shrink each 384 by 256 room by 20 on every side, so room 0 at (384,
            // 0, 384, 256) becomes (404, 20, 344, 216).
            int halfValue = 20;
            for(int i = 0; i < areas.Length; i++) {
                smallenAreas[i] = new Rectangle(areas[i].X + halfValue, areas[i].Y + halfValue, areas[i].Width-2*halfValue, areas[i].Height-2*halfValue);
            }
        }

        public bool isInThroneRoom(Agent unit) {
            // The unit's center must have X of at least 392 and Y of at least 502: a center of
            // (400, 510) qualifies, while (390, 600) does not.
            return unit.BodilyPart.Center.X >= 384 + 8 && unit.BodilyPart.Center.Y >= 502;
        }

        public void resetSkeletonParameters() {
            skeletonManager.reset();
        }

        public void resetWaveParameters() {
            knightManager.resetWaveParameters();
        }

        /// <summary>
        /// Units holds only the freshly spawned skeletons, after one skeleton update, so draw and
        /// getUnitAt see them at once; knights join Units on the next map update.
        /// </summary>
        public void notifySessionStart(GameTime gameTime) {
            skeletonManager.spawnAllSkeletons();
            skeletonManager.update(gameTime);
            Units.Clear();
            Units.AddRange(skeletonManager.Skeletons);

            
            Decoration.initDeco(gameTime);
        }

        /// <summary>
        /// Clears both unit managers and Units and allows the king's death to be reported again.
        /// </summary>
        public void reset() {
            skeletonManager.reset();
            knightManager.reset();
            Units.Clear();

            kingDied = false;
        }

        /// <summary>
        /// Only for cheatcodes.
        /// </summary>
        public void applyCheats() {
            skeletonManager.applyCheats();
        }
    }
}
