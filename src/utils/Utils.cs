/*
 * Static helpers for listing enum values, converting volume to decibels, normalising a value
 * within a range and playing positioned one-shot sounds; they share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Audio;
using Object = UnityEngine.Object;

namespace Assets.Scripts.utils
{
    public static class Utils
    {
        // The values of an enum in declaration order.
        public static List<T> getEnumValues<T>()
        {
            // An enum's members are its public static fields; BindingFlags.Static leaves out the
            // instance field that holds the value, and GetValue(null) reads each field as a boxed
            // T.
            return typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => (T) f.GetValue(null)).ToList();
        }

        // Linear volume (0..1) to decibels; silence is -80 dB.
        public static float valueToDb(float linear)
        {
            // 0.5 gives about -6.02 dB and 1 gives 0 dB. 0 gives -Infinity from Log10, which Max
            // raises to -80.
            return (float) Math.Max(-80.0, 20.0 * Math.Log10(linear));
        }

        public static float RangePercent(float value, float min, float max)
        {
            // value 15 in 10..20 gives 0.5 and 25 gives 1; with min above max the range runs
            // backwards, so 15 in 20..10 also gives 0.5.
            return Mathf.Clamp01((value - min) / (max - min));
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, AudioMixerGroup group)
        {
            var gameObject = new GameObject("One shot audio");
            gameObject.transform.position = position;
            var source = gameObject.AddComponent<AudioSource>();
            source.clip = clip;
            source.volume = volume;
            source.outputAudioMixerGroup = group;
            source.spatialBlend = 1f; // 3D, heard from the position, as AudioSource.PlayClipAtPoint does
            source.Play();
            Object.Destroy(gameObject, clip.length);
        }
    }
}
