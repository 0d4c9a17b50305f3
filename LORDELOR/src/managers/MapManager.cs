/*
 * Base map manager with an inclusive size bound and virtual hooks (initialize, update, draw,
 * spawn, exit) that do nothing until a subclass overrides them. draw without a camera forwards to
 * camera 0, so subclasses only override the indexed version.
 */
using LORDELOR.common;
using LORDELOR.managers.map;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Xml.Serialization;
using LORDELOR.agent.logical;

namespace LORDELOR.managers
{
    public class MapManager
    {
        protected Point mapSize;

        public TileFactory DefaultTileFactory;

        public Point MapSize
        {
            get
            {
                return mapSize;
            }
            // A size with a negative axis is ignored and the previous size stays.
            set
            {
                if (value.X >= 0 && value.Y >= 0)
                {
                    mapSize = value;
                }
            }
        }

        public MapManager() { }

        public virtual void initialize() { }

        public bool isMapCoordOnMap(Vector2 mapCoord)
        {
            // Upper bounds are inclusive: with MapSize (10,10) the coordinate (10,10) counts as on
            // the map.
            return (mapCoord.X >= 0 && mapCoord.X <= this.MapSize.X && mapCoord.Y >= 0 && mapCoord.Y <= MapSize.Y);
        }

        public virtual void update(GameTime gameTime) { }

        public virtual void draw(GameTime gameTime) {
            this.draw(gameTime, 0);
        }

        public virtual void draw(GameTime gameTime, int cameraIndex) { }

        public virtual void spawnAgentPerSpawner(SpawnEntry spawnEntry, Vector2 spawnerPosition) { }

        public virtual void onExit(GameTime gameTime) { }
    }
}
