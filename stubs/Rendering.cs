// Stand-in for Unity's rendering pieces the scripts name: URP 2D lights (Light2D), the Post Processing
// package (PostProcessVolume, PostProcessProfile) and UnityEngine.Rendering enums. Written for this project;
// it renders nothing, the components only keep their values.
using System;

namespace UnityEngine.Rendering
{
    public enum StencilOp { Keep }
    public enum CompareFunction { NotEqual = 6 }
    [Flags] public enum ColorWriteMask { All = 15 }
}

namespace UnityEngine.Experimental.Rendering.Universal
{
    public class Light2D : MonoBehaviour
    {
        public Color color = Color.white;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessProfile : Object { }

    public class PostProcessVolume : MonoBehaviour
    {
        public PostProcessProfile profile;
    }
}
