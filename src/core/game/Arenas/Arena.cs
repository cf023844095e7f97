/*
 * Wraps an arena's plain data record, exposing its id, Elo range and on-win gacha id as
 * read-through properties.
 */
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Arenas
{
    public class Arena : IModel
    {
        public ArenaStaticModel Template { get; private set; }

        /// <summary>
        /// Id is the only writable property, and writes go straight into the shared Template
        /// record.
        /// </summary>
        public string Id { get { return Template.id; } set { Template.id = value; } }

        public int MinElo { get { return Template.min_elo; } }

        public int MaxElo { get { return Template.max_elo; } }

        public string GachaOnWinId { get { return Template.gacha_on_win; } }

        public Arena(ArenaStaticModel template)
        {
            Template = template;
        }
    }

    public class ArenaStaticModel
    {
        public string id;
        public int min_elo;
        public int max_elo;
        public string gacha_on_win;
    }
}
