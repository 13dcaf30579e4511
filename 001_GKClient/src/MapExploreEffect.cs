/*
 * Plays the exploration marker on a map cell. Play stores the rewards and resource changes,
 * converts the cell position to NGUI space and starts the looping marker. When there is inventory
 * or any changed resource, it hands them to the chrome's fly animation one second later. Clear
 * stops the loop, hides the marker and returns this object to MapCache.
 */
using UnityEngine;
using SELSAVIO.I18N;
using GK.Hex;
using System.Collections.Generic;
using GKServer;

public class MapExploreEffect : MonoBehaviour
{
    public GameObject exploreEffect;

    public Transform[] watpoints;

    ApiReceiveRewardsVO m_reward;
    List<long[]> m_diffs;
    Dictionary<string, int> m_diffItems;

    Vector3 m_pos;
    /// <summary>
    /// Current waypoint index. Clear does not reset it, so the next Play continues the cycle.
    /// </summary>
    int loop_tag = 0;

    public void Play(HexCell cell, ApiReceiveRewardsVO rewards)
    {
        m_reward = rewards;
        m_diffs = PlayerProxy.Instance.GetDiffResources();
        m_diffItems = GameRewardsProxy.Instance.GetChangeRewards(rewards);

        m_pos = Utils.convert3D2NGUIPosition(cell.transform.position, MainGame.Instance.map.mapCamera.gameObject.GetComponent<Camera>());

        PlayAnimation();

        if (rewards.inventory != null || m_diffs.Count>0)
        {
            Invoke("PlayFlyAnimation", 1);
        }
    }

    private void PlayAnimation()
    {
        if (!exploreEffect.gameObject.activeSelf)
        {
            exploreEffect.gameObject.SetActive(true);
        }

        // The marker steps every 0.08 seconds.
        InvokeRepeating("LoopAnimation", 0, 80.0f / 1000.0f);
    }

    private void PlayFlyAnimation()
    {
        if (IsInvoking("PlayFlyAnimation"))
        {
            CancelInvoke("PlayFlyAnimation");
        }

        MainGame.Instance.chrome.mapExploreEffect.PlayExploreAnim(
            m_pos,
            m_reward,
            m_diffs,
            m_diffItems
        );
    }

    private void LoopAnimation()
    {
        // Cycles 1 to 7 and then 0, so eight watpoints are needed and one lap takes 0.64 seconds.
        if ((++loop_tag)>7)
        {
            loop_tag = 0;
        }

        exploreEffect.transform.localPosition = watpoints[loop_tag].localPosition;
    }

    public void Clear()
    {
        if (IsInvoking("LoopAnimation"))
        {
            CancelInvoke("LoopAnimation");
        }

        if (exploreEffect.activeSelf)
        {
            exploreEffect.SetActive(false);
        }

        MapCache.Instance.DeSpawn(this.transform);
    }
}
