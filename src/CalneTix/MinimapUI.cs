/*
 * Shows a top-down map that a bound camera renders, with one icon and one arrow for each
 * MinimapIcon on it. Start renders the camera once, puts its target texture into mapImage, and
 * gathers the MinimapIcons that exist at that moment; each is told to make its icon and arrow and
 * to relocate and rerotate with true. Every frame after that, Update repeats relocate and rerotate
 * without the flag for those gathered icons. Arrows turn toward the target only after SetTarget
 * has given one.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalneTix
{
    /// <summary>
    /// Shows the map that the bound camera renders, with an icon for each MinimapIcon placed at its
    /// object's map point, and arrows that point toward the target.
    /// </summary>
    public class MinimapUI : MonoBehaviour
    {
        public RawImage mapImage;
        public RectTransform mapRect;
        public RectTransform IconsParent;
        public RectTransform ArrowsParent;
        public MinimapBoundCameraToTop boundCamera;

        private Transform target;

        /// <summary>
        /// Filled once in Start, so a MinimapIcon added later gets no icon and no arrow.
        /// </summary>
        private MinimapIcon[] icons;

        //---------------------------------------------------
        // Properties
        //
        public Transform Target
        {
            get { return target; }
        }

        //---------------------------------------------------
        // Functions: Public
        //
        public void SetTarget(Transform newTarget)
        {
            target = newTarget;
        }

        public void RelocateIcon(MinimapIcon icon)
        {
            // Half the map's size is passed, e.g. (102, 82) for a 204 by 164 map; the icon and its
            // arrow share one point.
            var point = boundCamera.WorldToMapPoint(icon.transform.position, mapRect.sizeDelta / 2.0f);
            if (null != icon.CharacterIconUI)
            {
                icon.CharacterIconUI.anchoredPosition = point;
            }
            if (null != icon.ArrowIconUI)
            {
                icon.ArrowIconUI.anchoredPosition = point;
            }
        }

        public void RerotateIcon(MinimapIcon icon)
        {
            // The map has world z as up, so a heading turns the icon clockwise.
            if (null != icon.CharacterIconUI)
            {
                // A heading of 90, facing world +x, gives z -90, so the icon turns clockwise to
                // point right.
                icon.CharacterIconUI.rotation = Quaternion.Euler(0, 0, -icon.transform.eulerAngles.y);
            }
            // Without a target the arrow keeps its last rotation.
            if (null != icon.ArrowIconUI && null != target)
            {
                var toTarget = target.position - icon.transform.position;
                // Atan2(x, z) measures from world +z toward +x: a target due +x gives 90 and so z
                // -90, the same turn as a heading of 90.
                icon.ArrowIconUI.rotation = Quaternion.Euler(0, 0, -Mathf.Atan2(toTarget.x, toTarget.z) * Mathf.Rad2Deg);
            }
        }

        //---------------------------------------------------
        // Functions: Monobehaviour
        //
        private void Start()
        {
            // This class renders the camera only here, before its texture is shown.
            boundCamera.Render();
            mapImage.texture = boundCamera.AttachedCamera.targetTexture;

            icons = FindObjectsOfType<MinimapIcon>();
            foreach (var icon in icons)
            {
                icon.CreateIcon();
                icon.CreateArrow();
                icon.Relocate(true);
                icon.Rerotate(true);
            }
        }

        private void Update()
        {
            foreach (var icon in icons)
            {
                icon.Relocate();
                icon.Rerotate();
            }
        }
    }
}
