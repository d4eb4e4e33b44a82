/*
 * An Image whose material inverts masking: under a parent Mask it draws only where the parent's
 * stencil is not set, so the mask cuts a hole in it.
 */
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

using UnityEngine;

    public class HoleImage : Image
    {
        public override Material GetModifiedMaterial(Material baseMaterial)     //挖孔，父级带mask和rectmask2D,子集能显示马赛克与图片重叠的部分外，其他尽可能不能显示
        {
            var toUse = baseMaterial;
            // The stencil depth is cached and recomputed only when Unity flags it; non-maskable
            // images get depth 0 and keep the base material.
            if (m_ShouldRecalculateStencil)
            {
                var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
                m_ShouldRecalculateStencil = false;
            }

            //做处理前，保证其父级（除最顶层父级外）不带mask 和 rectmask2D
            //一个能显示自己图片（子集）的父级  的组件：mask   rectmask2D
            //一个父级，至少只有一个带mask或者rectmask2D的组件
            var mask = GetComponent<Mask>();
            if (m_StencilValue > 0)
            {
                //如果当前的组件被激活了
                if (mask == null || !mask.IsActive())
                {
                    // Reference and read mask are (1<<depth)-1, so depth 2 gives 3; NotEqual
                    // passes pixels outside the mask, and write mask 0 leaves the stencil
                    // untouched.
                    var maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                    // The previous shared stencil material is released after the new one is taken.
                    StencilMaterial.Remove(m_MaskMaterial);
                    m_MaskMaterial = maskMat;
                    toUse = m_MaskMaterial;
                }
            }
            return toUse;
        }
    }
