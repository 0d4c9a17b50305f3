/*
 * One line of the accumulated info of a room or a unit: a property, its value formatted for the
 * tooltip and the colours it is shown in.
 */
using Microsoft.Xna.Framework;

namespace TheLootCastle.lib.managers.game
{
    public class AccumulatedInfo
    {
        public string RealPropertyName;
        public string Name;
        public float RealValue;
        public string FormattedValue;
        public Color LightColor;
        public Color DarkColor;
    }
}
