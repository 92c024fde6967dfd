/*
 * Holds one game's festival values: reward score and index, lobby ordering, ranks, reward-sent
 * flag.
 */
using System;
using UnityEngine;

public class stKFGame
{
    public Int32    rewordScore;
    public Int32    rewordIndex;

    public int 		lobbySortIndex;
    public Int32    lobbyRanking;
    public Int32    ranking;

    public bool     bSendRankingReward;
}
