// Stand-in for the engine's orthographic cameras and the raycasts the scripts make: a camera turns
// screen points into world points along its z axis, and the raycasts hit-test the box colliders
// of active objects (the topmost sprite wins in 2D, by sorting layer and order).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        [SerializeField]
        float m_OrthographicSize = 5f;
        [SerializeField]
        float m_Aspect = -1f;

        public int eventMask = -1;
        public bool orthographic = true;
        public RenderTexture targetTexture;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera");
            }
        }

        public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }

        /// <summary>Width over height: the screen's unless set.</summary>
        public float aspect
        {
            get { return m_Aspect > 0f ? m_Aspect : (float)Screen.width / Screen.height; }
            set { m_Aspect = value; }
        }

        public void Render() { }

        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            Vector3 p = transform.position;
            float x = (screen.x / Screen.width - 0.5f) * 2f * m_OrthographicSize * aspect;
            float y = (screen.y / Screen.height - 0.5f) * 2f * m_OrthographicSize;
            return new Vector3(p.x + x, p.y + y, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            Vector3 p = transform.position;
            float x = ((world.x - p.x) / (2f * m_OrthographicSize * aspect) + 0.5f) * Screen.width;
            float y = ((world.y - p.y) / (2f * m_OrthographicSize) + 0.5f) * Screen.height;
            return new Vector3(x, y, world.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 screen)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(screen.x, screen.y, 0f)), Vector3.forward);
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public Vector2 point;

        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider on the ray; rays run along z, as the cameras look.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.MaxValue;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                Vector3 center = box.transform.TransformPoint(box.center);
                Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
                if (Mathf.Abs(ray.origin.x - center.x) <= Mathf.Abs(half.x) && Mathf.Abs(ray.origin.y - center.y) <= Mathf.Abs(half.y)
                    && center.z - ray.origin.z < best)
                {
                    best = center.z - ray.origin.z;
                    hit.collider = box;
                    hit.point = new Vector3(ray.origin.x, ray.origin.y, center.z);
                }
            }
            return hit.collider != null;
        }
    }

    public static class Physics2D
    {
        /// <summary>The enabled 2D box collider under the point; where several overlap, the one whose
        /// sprite is drawn on top.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
        {
            RaycastHit2D hit = new RaycastHit2D();
            foreach (BoxCollider2D box in Object.FindObjectsOfType<BoxCollider2D>())
            {
                if (!box.enabled)
                {
                    continue;
                }
                Vector3 center = box.transform.TransformPoint(box.center);
                Vector3 half = Vector3.Scale(box.transform.lossyScale, box.size) * 0.5f;
                if (Mathf.Abs(origin.x - center.x) <= Mathf.Abs(half.x) && Mathf.Abs(origin.y - center.y) <= Mathf.Abs(half.y)
                    && (hit.collider == null || Above(box, hit.collider)))
                {
                    hit.collider = box;
                    hit.point = origin;
                }
            }
            return hit;
        }

        static bool Above(Collider2D a, Collider2D b)
        {
            Renderer ra = a.GetComponent<Renderer>();
            Renderer rb = b.GetComponent<Renderer>();
            if (ra == null || rb == null)
            {
                return ra != null;
            }
            int la = SortingLayers.IndexOf(ra.sortingLayerName);
            int lb = SortingLayers.IndexOf(rb.sortingLayerName);
            return la != lb ? la > lb : ra.sortingOrder > rb.sortingOrder;
        }

        /// <summary>The project's sorting layers, bottom first (set by the host).</summary>
        public static readonly List<string> SortingLayers = new List<string> { "Default" };
    }

    public static class LayerMask
    {
        /// <summary>The project's layers by name (set by the host); an unknown name is -1.</summary>
        public static readonly List<string> Layers = new List<string> { "Default" };

        public static int NameToLayer(string layerName) { return Layers.IndexOf(layerName); }
    }
}
