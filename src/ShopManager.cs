/*
 * Sells item packs for rewarded ads. A pack's items are added to Inventory only when RewarderAd
 * reports the ad as watched. Starter packs and other merchandise are held in separate lists and
 * picked by index.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival{

    public class ShopManager : MonoBehaviour
    {
        private static ShopManager instance;
        public static ShopManager Instance{
            get{return instance;}
        }

        /// <summary>
        /// Each list is indexed by the index argument of the matching Buy method, so that index
        /// must be in range.
        /// </summary>
        public System.Collections.Generic.List<Merchandise> starterPacks, merches;

        void Awake(){
            instance = this;
        }

        public void BuyMerch(int index){
            // RewarderAd resets the reward-ad timer whether or not the ad was watched.
            if(AdsManager.Instance.RewarderAd()){
                AddPackToInventoryMerch(index);
            }
        }

        public void BuyStarterPack(int index){
            if(AdsManager.Instance.RewarderAd()){
                AddPackToInventoryStarterPack(index);
            }
        }

        private void AddPackToInventoryStarterPack(int index){
            // The loop runs over itemType, so count needs at least as many entries as itemType.
            for(int i=0;i< starterPacks[index].itemType.Length; i++){
                Inventory.Instance.AddItem(starterPacks[index].itemType[i], starterPacks[index].count[i]);
            }
        }

        private void AddPackToInventoryMerch(int index){
            for(int i=0;i< merches[index].itemType.Length; i++){
                Inventory.Instance.AddItem(merches[index].itemType[i], merches[index].count[i]);
            }
        }
    }
}
