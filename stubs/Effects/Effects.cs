// Stand-in for the image effects and sprite/trail assets (AmplifyColorEffect, DepthOfFieldScatter, Vignetting, EasySprite_HSV, SmoothTrail): components that store the values set on them; nothing is rendered. Not the vendors' code.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
    public Texture2D LutTexture;
}

public class DepthOfFieldScatter : MonoBehaviour
{
    public float aperture = 1f;
}

public class Vignetting : MonoBehaviour { }

public class EasySprite_HSV : MonoBehaviour
{
    public float _HueShift;
    public float _Saturation = 1f;
    public float _ValueBrightness = 1f;
    public float _Alpha = 1f;
}

namespace PigeonCoopToolkit.Effects.Trails
{
    public class SmoothTrail : MonoBehaviour { }
}
