/*
 * Keeps a pool of SlimeAnimation instances cloned from a prefab, hiding and showing each by
 * toggling its GameObject as the pool deactivates or activates it.
 */
using Assets.Scripts.UI;
using Shared.Scripts;
using UnityEngine;

namespace Assets.Scripts.enemy.AI
{
    public class SlimePool : MonoBehaviour
    {
        public SlimeAnimation SlimeAnimationPrefab;
        public Pool<SlimeAnimation> Pool { get; private set; }

	    void Awake ()
    	{
            // Pool stays null until Awake runs, so other components must not reach it earlier.
            Pool = new Pool<SlimeAnimation>(0, create, activate, deactivate);
    	}

        void deactivate(SlimeAnimation element)
        {
            element.gameObject.SetActive(false);
        }

        void activate(SlimeAnimation element)
        {
            element.gameObject.SetActive(true);
        }

        SlimeAnimation create()
        {
            // New clones start at the world origin with no rotation.
            return Instantiate(SlimeAnimationPrefab, Vector3.zero, Quaternion.identity);
        }
    }
}
