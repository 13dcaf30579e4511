/*
 * Always posts NOTE_NAME with a list of found players and the total result count. The isLoadMore
 * argument defaults to false and is stored in isLoadMoare.
 */
using UnityEngine;
using System.Collections.Generic;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;

public class SearchPlayerResultNotification : Notification
{
    public const string NOTE_NAME = "searchPlayerResult";

    public SearchPlayerResultNotification(List<PlayerVO> players, int numSearchTotalResult , bool isLoadMore = false)
        : base(NOTE_NAME)
    {
        Players = players;
        NumSearchTotalResult = numSearchTotalResult;
        isLoadMoare = isLoadMore;
    }

    public List<PlayerVO> Players;
    public int NumSearchTotalResult;
    public bool isLoadMoare;
}
