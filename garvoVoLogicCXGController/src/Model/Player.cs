using System.Collections.Generic;
using System.Linq;
using garvoVo.BaseLogic.BaseModel;

namespace garvoVo.Logic.CXG.Model
{
    public class Player : BasePlayer
    {
        public bool IsAI;
        public int Cats;
        public int Beehives;
        public int[] FlowerpotsScorers = new int[3];
        public int[] PlantCoversScorers = new int[3];
        /// <summary>
        /// The ids of the player's two flowerbeds; -1 marks a discarded one.
        /// </summary>
        public int[] FlowerbedsIds = new int[2];
        public PlayerStats Stats = new PlayerStats();

        public bool HasFlowerbed()
        {
            return FlowerbedsIds[0] != -1 || FlowerbedsIds[1] != -1;
        }

        /// <summary>
        /// True when all three cubes of the kind stand at the top: 16 for flowerpots, 8 for plant
        /// covers.
        /// </summary>
        public bool allScorersMaxed(bool flowerpot)
        {
            return flowerpot ? FlowerpotsScorers.All(s => s == 16) : PlantCoversScorers.All(s => s == 8);
        }

        /// <summary>
        /// The kinds of track a cube can be retracted on: true for flowerpots when a cube stands
        /// at 2 or more, false for plant covers when a cube stands at 1 or more.
        /// </summary>
        public List<bool> ListOfAllowedScoreTracksToRetract()
        {
            var tracks = new List<bool>();
            if (FlowerpotsScorers.Any(s => s >= 2))
            {
                tracks.Add(true);
            }
            if (PlantCoversScorers.Any(s => s >= 1))
            {
                tracks.Add(false);
            }
            return tracks;
        }
    }
}
