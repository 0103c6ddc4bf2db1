/*
 * Each time the RepeatingBehavior base runs Repeat, one tower chosen at random from Towers is
 * triggered.
 */
using Assets.Core.Extensions;
using Assets.Scripts.enemy;
using Assets.Scripts.Player;
using Assets.Scripts.UI.Components;
using UnityEngine;

namespace Assets.Scripts.Entities.Enemy
{
  public class TowerManager : RepeatingBehavior
  {
    public BoulderTowerSmall[] Towers;

    protected override void Repeat()
    {
      Towers.RandomElement().Trigger();
    }
  }
}
