// Stand-in for NGUI's NGUITools helpers (PlaySound, GetSides): plain working replacements, not NGUI's code.
using UnityEngine;

public static class NGUITools
{
    static GameObject soundObject;

    // Plays clip once through an AudioSource on the UI camera (or the main camera, or an object of its own).
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
    {
        if (clip == null || volume < 0.01f) return null;
        GameObject go = null;
        UICamera ui = Object.FindObjectOfType(typeof(UICamera)) as UICamera;
        if (ui != null) go = ui.gameObject;
        else if (Camera.main != null) go = Camera.main.gameObject;
        else
        {
            if (soundObject == null) soundObject = new GameObject("NGUITools Sound");
            go = soundObject;
        }
        AudioSource source = go.GetComponent<AudioSource>();
        if (source == null) source = go.AddComponent<AudioSource>();
        source.pitch = pitch;
        source.PlayOneShot(clip, volume);
        return source;
    }

    // The midpoints of the camera's left, top, right and bottom view edges, in world space, halfway between its clip planes.
    public static Vector3[] GetSides(Camera cam)
    {
        float d = Mathf.Lerp(cam.nearClipPlane, cam.farClipPlane, 0.5f);
        return new[]
        {
            cam.ViewportToWorldPoint(new Vector3(0f, 0.5f, d)),
            cam.ViewportToWorldPoint(new Vector3(0.5f, 1f, d)),
            cam.ViewportToWorldPoint(new Vector3(1f, 0.5f, d)),
            cam.ViewportToWorldPoint(new Vector3(0.5f, 0f, d)),
        };
    }
}
