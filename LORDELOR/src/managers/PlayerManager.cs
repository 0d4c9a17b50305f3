/*
 * Keeps the registered players, re-sorted with Player.compareByPlayerId after each registration,
 * and forwards update and draw to every player's agent in that order. initialize creates the list,
 * so it must run before any registration, and calling it again discards all players. Agents are
 * looked up by player id.
 */
using LORDELOR.managers.player;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using LORDELOR.agent;

namespace LORDELOR.managers
{
    public class PlayerManager
    {
        public List<Player> Players;

        public PlayerManager() { }

        public virtual void initialize()
        {
            Players = new List<Player>();
        }

        public void registerPlayer(Player player)
        {
            Players.Add(player);
            // Sorting after every Add keeps the list ordered, which sets the order agents are
            // updated, drawn and returned in.
            Players.Sort(Player.compareByPlayerId);
        }

        public void unregisterPlayer(int id)
        {
            // tmpPlayers refers to the same list, so the removal changes Players directly; only
            // the first player with the id is removed and an unknown id changes nothing.
            List<Player> tmpPlayers = Players;
            for (int i = 0; i < tmpPlayers.Count; i++)
            {
                if (tmpPlayers.ElementAt(i).Id == id) {
                    tmpPlayers.RemoveAt(i);
                    return;
                }
            }
        }

        public void unregisterAllPlayers()
        {
            Players.Clear();
        }

        public virtual void update(GameTime gameTime)
        {
            // Registering or unregistering a player from inside an agent's update changes the list
            // mid-iteration, which makes the foreach throw.
            foreach (Player player in Players)
            {
                player.PlayerAgent.update(gameTime);
            }
        }

        public virtual void draw(GameTime gameTime)
        {
            foreach (Player player in Players)
            {
                player.PlayerAgent.draw(gameTime);
            }
        }

        public List<Agent> getAllAgents()
        {
            List<Agent> result = new List<Agent>();
            foreach (Player player in Players)
            {
                result.Add(player.PlayerAgent);
            }
            return result;
        }

        public Agent getAgentOfPlayer(int playerId)
        {
            return getAgentOfPlayer(playerId, true);
        }

        public Agent getAgentOfPlayer(int playerId, Boolean local)
        {
            // First throws InvalidOperationException when no player has this id.
            return Players.First(p => p.Id == playerId).PlayerAgent;
        }

        public virtual void onExit(GameTime gameTime) { }
    }
}
