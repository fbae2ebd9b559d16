using UnityEngine;
using UnityEngine.Events;
using System;
#if UNITY_EDITOR
using UnityEditor;
#endif
#if UI_INSTALLED
using UnityEngine.UI;
#endif
#if TK2D_INSTALLED
using TK2DROOT.TK2D;
#endif

namespace DG.Tweening
{
    public static class DOTweenAnimationExtensions
    {
        // ===================================================================================
        // METHODS ---------------------------------------------------------------------------

        /// <summary>Returns TRUE if the given type is same or a subclass of the given base type</summary>
        public static bool IsSameOrSubclassOf(this Type t, Type tBase)
        {
            return t.IsSubclassOf(tBase) || t == tBase;
        }
    }
}
