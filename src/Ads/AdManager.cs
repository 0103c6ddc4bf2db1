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
