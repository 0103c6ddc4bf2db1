/*
 * Binds list values to fixed corner items in order and hides unused corners; values beyond the
 * last corner get no item.
 */
using Assets.Core.Scripts.Ui.Components;
using UnityEngine;

namespace Assets.Shared.Scripts
{
    public class JoystickToggles : Switchbox
    {
        [SerializeField] private SwitchboxItem[] corners;

        protected override void BuildItems()
        {
            items.Clear();
            for (int i = 0; i < corners.Length; i++)
            {
                corners[i].gameObject.SetActive(i < list.Count);
                if (i < list.Count) Bind(corners[i], list[i]);
            }
        }
    }
}
