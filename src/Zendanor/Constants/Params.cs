/*
 * Small data carriers nested under Params.MitivationSystem. PlayMG wraps the integer mgId, and
 * CSEnterToGameInfo pairs a doll id with a GameTask; each is filled in by its constructor.
 */

namespace Zendanor.Constants
{ 
	public class Params
	{
        public class MitivationSystem
        {
            public struct PlayMG
            {
                public int mgId;
                public PlayMG(int id)
                {
                    mgId = id;
                }
            }

            public struct CSEnterToGameInfo
            {
                public int dollID;
                public GameTask task;

                public CSEnterToGameInfo(int id, GameTask gameTask)
                {
                    dollID = id;
                    task = gameTask;
                }
            }
        }
	}
}
