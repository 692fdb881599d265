/*
 * Points an orthographic camera straight down over a region's bounds and renders that view once
 * into a texture for a minimap. Render runs FitToBounds, which stores the bounds' center and
 * extents, then sizes a new texture from the returned x and z. WorldToMapPoint uses the stored
 * center and extents to place world positions on a UI rect, and it returns zero until Render has
 * run.
 */
using UnityEngine;

namespace CalneTix
{
    [RequireComponent(typeof(Camera))]
    public class MinimapBoundCameraToTop : MonoBehaviour
    {
        public LayerMask layerMask;

        public int offset;

        public Bounds bounds;

        private Camera cam;

        private Vector3? size;

        private Vector3 cameraBoundsExtents;

        private Vector3 cameraBoundsCenter;

        //---------------------------------------------------
        // Properties
        //
        public Camera AttachedCamera
        {
            // Uses the cached camera if there is one, then the one on this object, and adds a new
            // camera only if neither lookup finds one.
            get
            {
                if (null == cam)
                {
                    cam = GetComponent<Camera>();
                }
                if (null == cam)
                {
                    cam = gameObject.AddComponent<Camera>();
                }
                return cam;
            }
        }

        //---------------------------------------------------
        // Functions: Public
        //
        [ContextMenu("Fit To Bounds")]
        public Vector3 FitToBounds()
        {
            bounds = Helpers.GetBounds(layerMask, offset);

            cameraBoundsExtents = bounds.extents;
            cameraBoundsCenter = bounds.center;

            var boundsSize = bounds.size;
            // Half the depth, so the depth fills the view height and the texture's aspect gives the
            // width. For example, 200 by 100 gives 50.
            var orthoSize = bounds.size.z / 2.0f;

            // Setup camera to point downward
            var cam = AttachedCamera;
            cam.orthographic = true;
            cam.transform.localRotation = Quaternion.identity;
            cam.transform.Rotate(new Vector3(90.0f, 0, 0));
            cam.transform.position = bounds.center;
            cam.orthographicSize = orthoSize;
            // This puts the camera half a height above the top face: a center y of 10 and a height
            // of 20 give y 30.
            cam.transform.position += new Vector3(0, boundsSize.y, 0);

            return boundsSize;
        }

        public RenderTexture RegenerateRenderTexture(Vector2 size)
        {
            var cam = AttachedCamera;
            cam.enabled = true;

            if (null == cam)
            {
                return null;
            }

            // Destroy is used in play mode and DestroyImmediate in edit mode, where Destroy is not
            // allowed.
            if (null != cam.targetTexture)
            {
                cam.targetTexture.Release();
                if (Application.isPlaying)
                {
                    Destroy(cam.targetTexture);
                }
                else
                {
                    DestroyImmediate(cam.targetTexture);
                }
                cam.targetTexture = null;
                RenderTexture.active = null;
            }

            // Bounds of 200 by 100 world units give a 200 by 100 pixel texture, with fractions
            // truncated.
            var renderTexture = new RenderTexture((int)size.x, (int)size.y, 24);
            cam.targetTexture = renderTexture;
            cam.Render();
            RenderTexture.active = renderTexture;
            // The camera is off after one manual render, so the texture keeps that single
            // snapshot.
            cam.enabled = false;

            return renderTexture;
        }

        public void Render()
        {
            size = FitToBounds();
            RegenerateRenderTexture(new Vector2(size.Value.x, size.Value.z));
        }

        public Vector2 WorldToMapPoint(Vector3 position, Vector3 uiRectHalfSize)
        {
            if (!size.HasValue)
            {
                return Vector3.zero;
            }

            var p = position - cameraBoundsCenter;
            // Half the UI rect is divided by half the bounds: an extent x of 100 and a half width
            // of 50 give 0.5, so a point 40 units right of center maps to 20.
            var scaleFactorX = uiRectHalfSize.x / cameraBoundsExtents.x;
            var scaleFactorZ = uiRectHalfSize.y / cameraBoundsExtents.z;

            var offset = Vector3.zero;

            return new Vector2((p.x - offset.x) * scaleFactorX, (p.z - offset.z) * scaleFactorZ);
        }

        //---------------------------------------------------
        // Functions: Monobehaviour
        //
        private void OnDrawGizmos()
        {
            Gizmos.color = Color.red;
            // The bounds are recomputed on every gizmo draw, so the outline shows even before
            // FitToBounds runs.
            var b = Helpers.GetBounds(layerMask, offset);
            Gizmos.DrawWireCube(b.center, b.size);
        }
    }
}
