// Stand-in for the Android native plug-in's leaderboard: the best all-time score of each player, ranked.
using System.Collections.Generic;

public class GPLeaderBoard
{
    public readonly string id;
    private readonly List<GPScore> _scores = new List<GPScore>();

    public GPLeaderBoard(string id)
    {
        this.id = id;
    }

    public GPScore GetScoreByPlayerId(string playerId, GPBoardTimeSpan timeSpan, GPCollectionType collection)
    {
        return _scores.Find(s => s.playerId == playerId);
    }

    // Keeps the player's best score and re-ranks the board.
    internal void Submit(string playerId, long score)
    {
        GPScore kept = GetScoreByPlayerId(playerId, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
        if (kept == null) _scores.Add(new GPScore(playerId, id, score));
        else if (score > kept.score) kept.score = score;
        _scores.Sort((a, b) => b.score.CompareTo(a.score));
        for (int i = 0; i < _scores.Count; i++) _scores[i].rank = i + 1;
    }
}
