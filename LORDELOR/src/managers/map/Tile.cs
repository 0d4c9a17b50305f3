/*
 * Holds a tile's owning Agent and its type as a string; the protected constructor, usable only by
 * subclasses, takes any object as the type and stores its ToString text.
 */
using System;
using LORDELOR.agent;
using LORDELOR.managers.map;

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
