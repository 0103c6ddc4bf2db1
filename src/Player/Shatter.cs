/*
 * Breaks a ball into the child rigidbodies of this object and fades the pieces out. Each piece is
 * moved back to this object's origin and pushed outward by an explosion scaled from the hit force.
 * It also takes on the ball's velocity and spin and gets the ball's material in fade mode. The
 * break sound plays once, after every piece is set up.
 */
using Assets.Base.Scripts;
using Assets.Scripts.Sounds;
using Assets.Scripts.utils;
using Assets.Scripts.Util;
using DG.Tweening;
using UnityEngine;

namespace Assets.Scripts.Player
{
  public class Shatter : MonoBehaviour
  {
    [SerializeField] private AudioClip breakSound;
    [SerializeField] private float explosionModifier = 1.0f;
    [SerializeField] private float velocityModifier = 1.0f;
    [SerializeField] private float angularVelocityModifier = 1.0f;
    [SerializeField] private float upwardModifier = 1.0f;
    [SerializeField] private float radius = 20.0f;

    public void ShatterBall(Vector3 force, Rigidbody ball)
    {
      foreach (var rb in GetComponentsInChildren<Rigidbody>())
      {
        // Gathering every piece at the local origin makes the explosion push them outward from
        // transform.position.
        rb.transform.localPosition = Vector3.zero;
        rb.AddExplosionForce(force.magnitude * explosionModifier, transform.position, radius, upwardModifier);
        rb.velocity = ball.velocity * velocityModifier;
        rb.angularVelocity = ball.angularVelocity * angularVelocityModifier;
        rb.GetComponent<MeshRenderer>().material = ball.GetComponent<MeshRenderer>().material;
        // Reading Renderer.material gives this renderer its own material instance, so each piece
        // fades on its own and the ball's material is left as it was.
        var mat = rb.GetComponent<MeshRenderer>().material;

        RenderModeUtils.SetupMaterialWithBlendMode(mat,RenderModeUtils.Mode.Fade);

        // After a one-second delay, alpha tweens to 0 over one second. OnStart first forces it to
        // 1, so the fade always starts fully opaque.
        DOTween.To(() => getAlpha(mat), v => setAlpha(mat, v), 0, 1)
          .SetDelay(1)
          .SetEase(Ease.OutCubic)
          .OnStart(() => setAlpha(mat, 1));

      }

      Utils.PlayClipAtPoint(breakSound, transform.position, 1, SoundManager.Instance.EffectsGroup);
    }

    /// <summary>
    /// Both _Color and _OutlineColor are faded together. getAlpha reads only _Color, so the two are
    /// expected to stay in step.
    /// </summary>
    private static void setAlpha(Material mat, float value)
    {
      mat.SetColor("_Color", mat.GetColor("_Color").SetAlpha(value));
      mat.SetColor("_OutlineColor", mat.GetColor("_OutlineColor").SetAlpha(value));
    }

    private static float getAlpha(Material mat)
    {
      return mat.GetColor("_Color").a;
    }
  }
}
