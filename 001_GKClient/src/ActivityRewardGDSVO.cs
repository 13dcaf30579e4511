/*
 * Holds reward tables per castle level, where REWARD_LIST entry n-1 serves level n, so a level 1
 * castle reads index 0.
 */
using SELSAVIO;
using System.Collections.Generic;
using GKClient;
public class ActivityRewardGDSVO {

    public int REWARD_ID;

    public int[][] ALLIANCE_GIFT;

    public List<int[][]> REWARD_LIST;

    public ActivityRewardGDSVO() {
    }

    public int[][] getRewardList() {
        return REWARD_LIST[CityProxy.Instance.City.getCastleBuilding().level - 1];
    }

    public int[][] getRewardList(int level) {
        return REWARD_LIST[level - 1];
    }

}
