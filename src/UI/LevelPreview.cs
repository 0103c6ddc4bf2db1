/*
 * Base class for level previews, giving subclasses card creation and a helper that reports each
 * progress change once.
 */
using System;
using Assets.Scripts.Sounds;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.UI
{
    public class LevelPreview : MonoBehaviour
    {
        public LevelCard CardPrefab;

        protected LevelCard createCard(Transform target)
        {
            LevelCard levelCard = Instantiate(CardPrefab);
            levelCard.transform.SetParent(target);
            // SetParent keeps the world transform, which can change the local scale, so the scale
            // is reset here.
            levelCard.transform.localScale = Vector3.one;
            return levelCard;
        }

        protected bool gainUnlock<T>(Func<ProgressData, T> read, Action<ProgressData, T> write)
        {
            ProgressData currentProgress = MainMenu.currentProgress;
            ProgressData lastProgress = MainMenu.lastProgress;
            // For example, with current 3 and last 2, the 3 is written into lastProgress and true
            // is returned; a repeat call then returns false.
            if (!Equals(read(currentProgress), read(lastProgress)))
            {
                write(lastProgress, read(currentProgress));
                return true;
            }

            return false;
        }
    }
}
