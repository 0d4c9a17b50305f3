using System;
using LORDELOR.agent;
using LORDELOR.agent.sprite;
using LORDELOR.managers.audio;
using LORDELOR.managers.map;
using LORDELOR.tile.type;

namespace LORDELOR.managers.map {
    public class Tile {
        // the holder of this tile
        protected Agent holder;
        public Agent Holder {
            get {
                return holder;
            }
        }

        // the tile type
        protected string tileType;
        public string TileType {
            get {
                return tileType;
            }
        }

        protected Tile(Agent holder, Object tileType) {
            this.holder = holder;
            this.tileType = tileType.ToString();
        }

        
    }
}
