/*
 * Holds the per-rank prototypes of one effect template, generated once from its generation points,
 * and drives their activation. activate and deactivate send room-related effects to the room in
 * the current game state and always inform the map manager; raising the rank first removes the
 * previous rank. generateInstance hands out clones of a rank's prototype and tracks them in
 * GeneratedInstances until removeInstance is called.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using TheLootCastle.lib.managers.game.skillsystem.effects;

namespace TheLootCastle.lib.managers.game.skillsystem
{
    public class SkillEffect
    {

        public int SkillTemplateId;

        public int EffectId;
        /// <summary>
        /// Shared counter; the first SkillEffect gets 0.
        /// </summary>
        private static int lastSkillEffectId = -1;
        private int effectId;

        private EffectTemplate template;

        public string Name { get { return template.Name; } }
        public string Description { get { return template.Description; } }
        public int IconId { get { return template.IconId; } }

        private EffectInstance[] prototypeInstances;
        public List<EffectInstance> GeneratedInstances;

        /// <summary>
        /// The rank-1 prototype.
        /// </summary>
        public EffectInstance Prototype { get { return prototypeInstances[0]; } }

        public bool IsRoomRelated { get { return template.IsRoomRelated; } }

        public SkillEffect(EffectTemplate template, int generationPoints)
        {
            lastSkillEffectId++;
            effectId = lastSkillEffectId;

            this.template = template;
            prototypeInstances = template.generate(generationPoints);

            foreach (EffectInstance effect in prototypeInstances)
            {
                // Each prototype is linked back to this SkillEffect.
                effect.registerSkillEffectType(this);
            }

            GeneratedInstances = new List<EffectInstance>();
        }

        public void activate(bool skeletonRelated, int rank, int roomId, GameTime gameTime)
        {
            // Raising the rank: for rank 3, the rank-2 prototype (index 1) is deactivated in the
            // room and the map drops the old state before rank 3 (index 2) is applied. Rank 1
            // skips this step.
            if (rank > 1)
            {
                if (IsRoomRelated)
                {
                    Manager.GameStateManager.CurrentGameState.Rooms[roomId].deactivateRoomSkill(prototypeInstances[rank - 2].clone(), gameTime);
                }
                Manager.MapManager.deactivateSkill(skeletonRelated, roomId, this, gameTime);
            }
            if (IsRoomRelated)
            {
                // Rooms always receive clones, so the prototypes themselves are never handed out;
                // ranks are 1-based.
                Manager.GameStateManager.CurrentGameState.Rooms[roomId].activateRoomSkill(prototypeInstances[rank - 1].clone(), gameTime);
            }
            Manager.MapManager.activateSkill(skeletonRelated, roomId, this, rank, gameTime);
        }

        public void deactivate(bool skeletonRelated, int roomId, int rank, GameTime gameTime)
        {
            if (IsRoomRelated)
            {
                // Removes the given rank's prototype from the room through a fresh clone.
                Manager.GameStateManager.CurrentGameState.Rooms[roomId].deactivateRoomSkill(prototypeInstances[rank - 1].clone(), gameTime);
            }
            Manager.MapManager.deactivateSkill(skeletonRelated, roomId, this, gameTime);
        }

        public EffectInstance generateInstance(int rank)
        {
            // rank is 1-based; rank 0 or a rank above the prototype count throws an
            // IndexOutOfRangeException.
            EffectInstance newInstance = prototypeInstances[rank - 1].clone();
            GeneratedInstances.Add(newInstance);
            return newInstance;
        }

        public void removeInstance(EffectInstance instance)
        {
            GeneratedInstances.Remove(instance);
        }

        public string getRankDescription(int rank)
        {
            return getPrototype(rank).RankDescription;
        }

        public EffectInstance getPrototype(int rank)
        {
            return prototypeInstances[rank - 1];
        }


        public void notifyAffectedRooms(bool[] affectedRooms)
        {
            foreach (EffectInstance prototype in prototypeInstances)
            {
                prototype.notifyAffectedRooms(affectedRooms);
            }
        }
    }
}
