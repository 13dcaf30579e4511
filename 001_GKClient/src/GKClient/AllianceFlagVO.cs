/*
 * Plain holder for an alliance flag's name and icon string.
 */
using UnityEngine;

namespace GKClient
{
    public class AllianceFlagVO : GKClientVO
    {
        public string name;
        public string imgIco;
        public AllianceFlagVO()
        {
        }
    }
}
