/*
 * Per-level result record with a read-only level id and two counters that start at zero; the game
 * controller creates a new one with id 0 for every board.
 */
using MiniGames.Pancakes.Box;
using MiniGames.Pancakes;


namespace MiniGames.Pancakes
{
	public class LevelScore
	{
		private int levelId;
		public int PetsReleasedCount  = 0;
		public int BoxesRemainedCount = 0;

        public LevelScore(int id)
        {
            this.levelId = id;
            this.PetsReleasedCount  = 0;
            this.BoxesRemainedCount = 0;
        }

        public int LevelId
        {
            get
            {
                return levelId;
            }
        }
	}
}
