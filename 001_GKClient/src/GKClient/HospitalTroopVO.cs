/*
 * Presents one troop's healing data by forwarding level, type, name and healing costs to a wrapped
 * TroopVO and its unit config, next to the held and cured counts. Training stone costs are parsed
 * once, on the first read of CostItemID, and stay cached until reset is called.
 */
using SELSAVIO;
using System;
using UnityEngine;

namespace GKClient
{
    // 注：复制troop与hospital数据
    public class HospitalTroopVO : TroopVO
    {
        /// <summary>
        /// Source troop whose unitGDS supplies every cost; it must be assigned before any property
        /// below is read.
        /// </summary>
        public TroopVO troopVO;
        public int hold_count;
        public int cure_count;

        public HospitalTroopVO() : base()
        {
        }
        public int cost_time_heal
        {
            get { return troopVO.unitGDS.COST_TIME_HEAL; }
        }
        public int cost_food_heal
        {
            get { return troopVO.unitGDS.COST_FOOD_HEAL; }
        }
        public int cost_wood_heal
        {
            get { return troopVO.unitGDS.COST_WOOD_HEAL; }
        }
        public int cost_ore_heal
        {
            get { return troopVO.unitGDS.COST_ORE_HEAL; }
        }
        public int cost_stone_heal
        {
            get { return troopVO.unitGDS.COST_STONE_HEAL; }
        }

        private int _costItemCount;
        private int _costItemHealCount;
        /// <summary>
        /// -1 means the costs have not been parsed yet; after parsing, 0 means the unit needs no
        /// training stone.
        /// </summary>
        private int _costItemID = -1;
        private void HandleCost()
        {
            int[][] stone;
            troopVO.unitGDS.ParseCostTrainingStone(out stone);
            if (stone == null)//无需训练
            {
                _costItemID = 0;
                _costItemCount = 0;
            }
            else
            {
                // Only the first entry is used: a parsed [[3001, 5]] gives item 3001 and count 5.
                _costItemID = stone[0][0];
                _costItemCount = stone[0][1];
            }
            troopVO.unitGDS.ParseCostTrainingStoneHeal(out stone);
            _costItemHealCount = stone == null ? 0 : stone[0][1];
        }

        public int CostItemID
        {
            get
            {
                if (_costItemID == -1)
                {
                    HandleCost();
                }
                return _costItemID;
            }
        }
        public int cost_training_stone_heal
        {
            // CostItemID is read first, so the lazy parse fills _costItemHealCount before it is
            // returned; with no stone item this yields 0.
            get {  return CostItemID >0 ? _costItemHealCount : 0; }
        }
        public int cost_training_stone
        {
            get { return CostItemID > 0 ? _costItemCount : 0; }
        }

        public override int Level
        {
            get { return troopVO.Level; }
        }
        public int type_id
        {
            get { return troopVO.type_id; }
        }
        public override int Type
        {
            get { return troopVO.unitGDS.TYPE; }
        }
        public string Name
        {
            get { return troopVO.name; }
        }
        /// <summary>
        /// Restores the -1 marker, so the next CostItemID read parses the costs again, for example
        /// after troopVO is replaced.
        /// </summary>
        public void reset()
        {
            _costItemID = -1;
            _costItemCount = 0;
            _costItemHealCount = 0;
        }
    }
}
