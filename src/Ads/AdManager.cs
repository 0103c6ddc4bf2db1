// The game's ad switch. The ad service itself is not rebuilt here (stand-in): no ad is ever shown.
using UnityEngine;

namespace Assets.Scripts.Ads
{
    public class AdManager : MonoBehaviour
    {
        private RemoveAdsProduct removeAds;

        public bool Active
        {
            get { return !(removeAds && removeAds.Purchased); }
        }

        private void Awake()
        {
            removeAds = GetComponent<RemoveAdsProduct>();
        }
    }
}
