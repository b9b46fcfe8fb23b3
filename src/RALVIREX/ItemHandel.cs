/*
 * Spends or refunds the two tracked currencies, gold and love, by reading and writing the
 * PlayerInfo singleton. Cost checks the balance before deducting and reports failure with false. A
 * gold shortfall also opens the Get screen and publishes "GetInit" with ItemsID.gold, while a love
 * shortfall only returns false. Add credits without any checks.
 */
using UnityEngine;
using LorveRo.UI;
using Ralvirex.UI;
using LorveRo.Message;

namespace Ralvirex
{
    public class ItemHandel : LorveRo.Singleton<ItemHandel>
    {

        /// <summary>
        /// 使用魂或钱
        /// </summary>
        public bool Cost(int id,int amount)
        {
            // Any id other than gold or love matches no case, so nothing is deducted and the
            // method still returns true.
            switch ((ItemsID)id)
            {
                case ItemsID.gold:
                    int gold = PlayerInfo.Instance.gold;
                    if (gold < amount)
                    {
                        UIManager.Instance.ShowUI(UIModule.Get);
                        MessageCenter<object>.Instance.Publisher("GetInit", this, ItemsID.gold);
                        return false;
                    }
                    // Deducts only after the balance check, so gold cannot go below zero through
                    // this path.
                    PlayerInfo.Instance.gold = gold - amount;
                    break;
                case ItemsID.love:
                    int love = PlayerInfo.Instance.love;
                    if(love < amount)
                    {
                        return false;
                    }
                    PlayerInfo.Instance.love = love - amount;
                    break;
            }

            return true;
        }

        /// <summary>
        /// 返还魂或钱
        /// </summary>
        public void Add(int id, int amount)
        {
            // Other ids are ignored, and the amount is not validated, so a negative amount lowers
            // the balance.
            switch ((ItemsID)id)
            {
                case ItemsID.gold:
                    PlayerInfo.Instance.gold += amount;
                    break;
                case ItemsID.love:
                    PlayerInfo.Instance.love += amount;
                    break;
            }
        }

    }
}
