/*
 * Gives a scene object a character icon and an arrow icon on the minimap, each built as a UI image
 * from an IconDescription. CreateIcon and CreateArrow parent the new images under the parents of
 * the first MinimapUI found in the scene, so one must exist. Relocate and Rerotate hand this
 * component to that MinimapUI for placement. Enabling and disabling the object shows and hides the
 * built images, following the show flags.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CalneTix
{
    /// <summary>
    /// Holds the sprite, tint and pixel size for one icon; a null sprite means no image is built.
    /// </summary>
    [System.Serializable]
    public class IconDescription
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(20, 20);
    }

    public class MinimapIcon : MonoBehaviour
    {
        public bool updateLocation;
        public bool updateRotation;

        public IconDescription CharacterIcon;
        public IconDescription ArrowIcon;

        MinimapUI _MinimapUI;

        /// <summary>
        /// Filled in by the create methods and left null when the sprite is missing.
        /// </summary>
        [HideInInspector]
        public RectTransform CharacterIconUI;
        [HideInInspector]
        public RectTransform ArrowIconUI;

        public bool showCharacterIconUI = true;
        public bool showArrowIconUI = true;

        //---------------------------------------------------
        // Properties
        //
        public MinimapUI MinimapUI {
            get {
                if (null == _MinimapUI)
                {
                    // The lookup runs once and is cached; it stays null if the scene has no
                    // MinimapUI, and the search runs again on the next access.
                    _MinimapUI = FindObjectOfType<MinimapUI>();
                }
                return _MinimapUI;
            }
        }

        //---------------------------------------------------
        // Functions: Public
        //
        public void CreateIcon() {
            if (null != CharacterIcon.sprite)
            {
                var go = new GameObject(gameObject.name + "-Icon");
                CharacterIconUI = go.AddComponent<RectTransform>();
                // Passing false keeps local placement, so the icon takes its layout from its
                // parent instead of keeping a world position.
                go.transform.SetParent(MinimapUI.IconsParent, false);
                CharacterIconUI.sizeDelta = CharacterIcon.size;
                var image = go.AddComponent<Image>();
                image.sprite = CharacterIcon.sprite;
                image.color = CharacterIcon.color;

                // The image is still built when hidden, so OnEnable can show it later.
                if (!showCharacterIconUI)
                {
                    go.SetActive(false);
                }
            }
        }

        public void CreateArrow()
        {
            if (null != ArrowIcon.sprite)
            {
                var go = new GameObject(gameObject.name + "-Arrow");
                ArrowIconUI = go.AddComponent<RectTransform>();
                go.transform.SetParent(MinimapUI.ArrowsParent, false);
                ArrowIconUI.sizeDelta = ArrowIcon.size;
                var image = go.AddComponent<Image>();
                image.sprite = ArrowIcon.sprite;
                image.color = ArrowIcon.color;
                if (!showArrowIconUI)
                {
                    go.SetActive(false);
                }
            }
        }

        public void Relocate(bool force = false)
        {
            // Without force, only objects marked for location updates are moved.
            if (updateLocation || force) {
                MinimapUI.RelocateIcon(this);
            }
        }

        public void Rerotate(bool force = false)
        {
            if (updateRotation || force)
            {
                MinimapUI.RerotateIcon(this);
            }
        }

        public bool IsCharacterIconVisible
        {
            get
            {
                if (null == CharacterIconUI)
                {
                    return false;
                }
                // activeInHierarchy also reads false when a parent is inactive.
                return CharacterIconUI.gameObject.activeInHierarchy;
            }
        }

        public bool IsArrowIconVisible
        {
            get
            {
                if (null == ArrowIconUI)
                {
                    return false;
                }
                return ArrowIconUI.gameObject.activeInHierarchy;
            }
        }

        //---------------------------------------------------
        // Functions: Monobehaviour
        //
        private void OnEnable()
        {
            // Shows again only the images whose show flag is set, so an image hidden on purpose
            // stays hidden.
            if (null != CharacterIconUI && !CharacterIconUI.gameObject.activeSelf && showCharacterIconUI)
            {
                CharacterIconUI.gameObject.SetActive(true);
            }

            if (null != ArrowIconUI && !ArrowIconUI.gameObject.activeSelf && showArrowIconUI)
            {
                ArrowIconUI.gameObject.SetActive(true);
            }
        }

        private void OnDisable()
        {
            // Hides both images whatever the show flags say.
            if (null != CharacterIconUI && CharacterIconUI.gameObject.activeSelf)
            {
                CharacterIconUI.gameObject.SetActive(false);
            }

            if (null != ArrowIconUI && ArrowIconUI.gameObject.activeSelf)
            {
                ArrowIconUI.gameObject.SetActive(false);
            }
        }
    }
}
