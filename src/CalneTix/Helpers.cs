using UnityEngine;

namespace CalneTix
{
    public static class Helpers
    {
        /// <summary>
        /// The bounds around every active renderer on a layer in layerMask, grown by offset on each
        /// side.
        /// </summary>
        public static Bounds GetBounds(LayerMask layerMask, int offset)
        {
            var bounds = new Bounds();
            var found = false;
            foreach (var renderer in Object.FindObjectsOfType<Renderer>())
            {
                if ((layerMask.value & (1 << renderer.gameObject.layer)) == 0)
                {
                    continue;
                }
                if (found)
                {
                    bounds.Encapsulate(renderer.bounds);
                }
                else
                {
                    bounds = renderer.bounds;
                    found = true;
                }
            }
            bounds.Expand(offset * 2);
            return bounds;
        }
    }
}
