/*
 * Makes this object the minimap's target while it is enabled, through the first MinimapUI found in
 * the scene, and does nothing when there is none.
 */
using UnityEngine;
using UnityEngine.UI;


namespace CalneTix
{
    public class MinimapTargetActivate : MonoBehaviour
    {
        MinimapUI _MinimapUI;

        //---------------------------------------------------
        // Properties
        //
        public MinimapUI MinimapUI
        {
            get
            {
                if (null == _MinimapUI)
                {
                    _MinimapUI = FindObjectOfType<MinimapUI>();
                }
                return _MinimapUI;
            }
        }

        //---------------------------------------------------
        // Functions: MonoBehaviour
        //

        private void OnEnable()
        {
            if (null == MinimapUI)
            {
                return;
            }
            MinimapUI.SetTarget(gameObject.transform);
        }

        private void OnDisable()
        {
            if (null == MinimapUI)
            {
                return;
            }
            // Clears the target only if it is still this object, so a target set by another object
            // enabled since then stays in place.
            if (MinimapUI.Target == transform)
            {
                MinimapUI.SetTarget(null);
            }
        }
    }
}
