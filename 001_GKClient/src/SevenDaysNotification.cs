/*
 * Always posts UPDATE_SEVEN_DAY_LIST with one SevenDaysViewVO, stored in sevenVO as passed.
 */
using UnityEngine;
using SELSAVIO.Net;
using SELSAVIO;
using GKClient;
using GKServer;
using SELSAVIO.MVC;
using GKView;

public class SevenDaysNotification : Notification
{
    public const string UPDATE_SEVEN_DAY_LIST = "UPDATE_SEVEN_DAY_LIST";


    public SevenDaysViewVO sevenVO;
    public SevenDaysNotification(SevenDaysViewVO vo) : base(UPDATE_SEVEN_DAY_LIST)
    {
        sevenVO = vo;
    }

}
