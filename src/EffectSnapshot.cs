/*
 * Renders the attached camera into an offscreen texture with the listed effect scripts switched
 * on, then hands the captured texture to the job's callback. Awake sizes the texture once.
 * OnPreSnapshot saves the viewport, widens it to full size, redirects output and enables the
 * effects. OnPostSnapshot undoes each of those steps before it invokes the payload.
 */
using System.Extensions;
using UnityEngine;
using Assets.Core.Extensions;
using Assets.Core.Scripts.Camera;
using System;

public class EffectSnapshot : CameraSnapshot<Action<Texture>> {
    [SerializeField]
    private int downsample = 1;
    [SerializeField]
    private MonoBehaviour[] effects;
    private RenderTexture targetTexture;
    private Rect prevRect;

    private void Awake() {
        // Height is fixed at 664 and width keeps the screen's aspect, so 1920x1080 gives about
        // 1180x664 before the division by downsample.
        var res = new Vector2(Screen.width * (664.0f / Screen.height), 664.0f);
        targetTexture = new RenderTexture((int)res.x / downsample, (int)res.y / downsample, 24);
    }

    protected override void OnPreSnapshot(RenderJob<Action<Texture>> job) {
        prevRect = GetComponent<Camera>().rect;
        GetComponent<Camera>().rect = new Rect(0, 0, 1, 1);
        GetComponent<Camera>().targetTexture = targetTexture;
        effects.Foreach(script => { script.enabled = true; });
    }

    protected override void OnPostSnapshot(RenderJob<Action<Texture>> job, Texture2D texture) {
        base.OnPostSnapshot(job, texture);
        GetComponent<Camera>().rect = prevRect;
        GetComponent<Camera>().enabled = true;
        GetComponent<Camera>().targetTexture = null;
        effects.Foreach(script => { script.enabled = false; });
        job.Payload.Invoke(texture);
    }

    private void OnDestroy() {
        Destroy(targetTexture);
    }
}
