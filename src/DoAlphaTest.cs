/*
 * Sets the Image's alpha hit threshold on Awake, so clicks on pixels with alpha below 0.05 miss
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

//在组件Image上添加AlphaHitTestMinimumThreshold脚本
[RequireComponent(typeof(Image))]
public class DoAlphaTest : MonoBehaviour
{
    public float alphaTestThreshold = 0.05f;
    void Awake()
    {
        GetComponent<Image>().alphaHitTestMinimumThreshold = alphaTestThreshold;
    }
}
