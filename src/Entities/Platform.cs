/*
 * Sinks when something enters its trigger, carrying that collider down, and is later destroyed.
 * Entering fires MoveDown: the target becomes a kinematic child and the platform tweens down by
 * Distance. If the target leaves first, MoveUp releases it and plays the tween backwards, and the
 * rewind destroys the platform. If the descent completes, the target is released, and after
 * BreakTime the Break trigger fades the block out and then destroys the platform.
 */
using System;
using System.Collections;
using Assets.Core.Extensions;
using Shared.Scripts;
using Assets.Scripts.Util;
using DG.Tweening;
using Stateless;
using UnityEngine;

namespace Assets.Scripts.Entities
{
    public class Platform : MonoBehaviour
    {
        public event Action OnPlatformDestroyed;
         
        public float Distance;
        public float DescentTime;
        public float BreakTime;
        public Ease Ease;
        
        public Transform Block;
        
        private Tweener tweener;
        
        private RigidbodyInterpolation interpolation;
        private Transform parent;

        private Collider target;

        private StateMachine<State, Trigger> stateMachine;
        private enum State { Up, Down, Broken }
        private enum Trigger { MoveDown, MoveUp, Break }
        
        void Awake()
        {
            // Stateless does not run entry actions for the initial state, so OnUp is not called at
            // construction.
            stateMachine = new StateMachine<State, Trigger>(State.Up);
            stateMachine.Configure(State.Up)
                .Permit(Trigger.MoveDown, State.Down);
            stateMachine.Configure(State.Down)
                .Permit(Trigger.MoveUp, State.Up)
                .Permit(Trigger.Break, State.Broken);
            // Configuring a state again extends its existing configuration, so Up keeps its
            // MoveDown permit as well.
            stateMachine.Configure(State.Up)
                .OnEntry(OnUp);
            stateMachine.Configure(State.Down)
                .OnEntry(OnDown);
            stateMachine.Configure(State.Broken)
                .OnEntry(OnBreak);
            // Triggers with no permit in the current state, such as MoveUp while Up or Break while
            // Up, are ignored instead of throwing.
            stateMachine.OnUnhandledTrigger((state, trigger) => { });
        }

        private void OnUp()
        {
            ReleaseTarget(); // the target left before the descent ended: let it go before the rewind destroys the platform
            tweener.PlayBackwards();
        }

        void OnDown()
        {
            // The original parent is kept so ReleaseTarget can restore it.
            parent = target.transform.parent;
            // The body is made kinematic so physics does not fight the parent's motion while the
            // target rides down.
            target.GetComponent<Rigidbody>().isKinematic = true;
            target.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.None;
            target.transform.SetParent(transform);

            tweener = transform
                .DOLocalMoveY(-Distance, DescentTime)
                .SetEase(Ease)
                .OnComplete(FinishDescent)
                .OnRewind(KillPlatform)
                .SetAutoKill(false);
        }

        private void OnBreak()
        {
            // Every material fades on its own, and each fade calls KillPlatform on completion.
            Block.GetComponent<MeshRenderer>()
                .materials
                .Foreach(m =>
                {
                    m.SetupMaterialWithBlendMode(RenderModeUtils.Mode.Fade);
                    m.DOFade(0, 0.2f)
                        .SetEase(Ease.InCubic)
                        .OnComplete(KillPlatform);
                });
        }

        private void KillPlatform()
        {
            OnPlatformDestroyed?.Invoke();
            OnPlatformDestroyed = null; // each material's fade ends here: tell the listeners once
            Destroy(gameObject);
        }

        public void OnTriggerEnter(Collider other)
        {
            // Only the first collider to enter is claimed; later ones are ignored because target
            // is never cleared.
            if (target == null)
            {
                target = other;
                stateMachine.Fire(Trigger.MoveDown);
            }
        }

        public void OnTriggerExit(Collider other)
        {
            if (other == target)
            {
                stateMachine.Fire(Trigger.MoveUp);
            }
        }

        private void FinishDescent()
        {
            ReleaseTarget();
            StartCoroutine(BreakPlatform());
        }

        private void ReleaseTarget()
        {
            // Undoes OnDown: physics and interpolation come back and the target returns to its
            // saved parent.
            target.GetComponent<Rigidbody>().isKinematic = false;
            target.GetComponent<Rigidbody>().interpolation = RigidbodyInterpolation.Interpolate;
            target.transform.SetParent(parent);
        }

        private IEnumerator BreakPlatform()
        {
            yield return new WaitForSeconds(BreakTime);
            stateMachine.Fire(Trigger.Break);
        }

    }
}
