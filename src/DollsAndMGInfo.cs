/*
 * Serializable records that pair a doll id with a mini-game id, plus a container whose list starts
 * empty instead of null; both ids default to 0.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class DollAndMiniGame 
{
    public int idDoll;
    public int idMiniGame;

    public DollAndMiniGame() {
        idDoll = 0;
        idMiniGame = 0;
    }
}

[System.Serializable]
public class DollsAndMGInfo 
{    
    public List<DollAndMiniGame> dollsAndMiniGames;

    public DollsAndMGInfo()
    {
        dollsAndMiniGames = new List<DollAndMiniGame>();
    }
}
