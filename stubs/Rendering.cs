// Stand-in for Unity's rendering pieces the scripts name: URP 2D lights (Light2D), the Post Processing
// package (PostProcessVolume, PostProcessProfile) and UnityEngine.Rendering enums. Written for this project;
// it renders nothing, the components only keep their values.
using System;

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep, Zero, Replace, IncrementSaturate, DecrementSaturate, Invert, IncrementWrap, DecrementWrap }
    public enum CompareFunction { Disabled, Never, Less, Equal, LessEqual, Greater, NotEqual, GreaterEqual, Always }
    [Flags] public enum ColorWriteMask { Alpha = 1, Blue = 2, Green = 4, Red = 8, All = 15 }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public float intensity = 1;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : Object { }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
        public float weight = 1;
    }
}
