// Stand-in for the Unity engine (UnityEngine): rendering and animation are not rebuilt. Renderers, materials,
// shaders, textures, cameras and animators hold what the game sets so that it can be read back, and draw nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        static readonly Dictionary<string, object> globals = new Dictionary<string, object>();
        public static int globalMaximumLOD { get; set; } = int.MaxValue;
        public int maximumLOD { get; set; } = int.MaxValue;
        /// <summary>
        /// Find never returns null here: any name gives a new shader, while Unity returns null for
        /// a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
        public static int PropertyToID(string name) => name.GetHashCode();
        public static void SetGlobalFloat(string name, float value) => globals[name] = value;
        public static void SetGlobalVector(string name, Vector4 value) => globals[name] = value;
        public static void SetGlobalColor(string name, Color value) => globals[name] = value;
        public static void SetGlobalTexture(string name, Texture value) => globals[name] = value;
        public static void SetGlobalMatrix(string name, Matrix4x4 value) => globals[name] = value;
        public static void SetGlobalVectorArray(string name, Vector4[] values) => globals[name] = values;
        public static void SetGlobalVectorArray(string name, List<Vector4> values) => globals[name] = values.ToArray();
        public static float GetGlobalFloat(string name) => globals.TryGetValue(name, out object v) && v is float f ? f : 0;
        public static Vector4 GetGlobalVector(string name) => globals.TryGetValue(name, out object v) && v is Vector4 f ? f : Vector4.zero;
        public static object GetGlobal(string name) => globals.TryGetValue(name, out object v) ? v : null;
    }

    public class Material : Object, ICloneableAsset
    {
        readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public Shader shader { get; set; }
        public int renderQueue { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; foreach (var p in source.values) values[p.Key] = p.Value; name = source.name; }
        Object ICloneableAsset.CloneAsset() => new Material(this);

        T Get<T>(string name, T fallback) => values.TryGetValue(name, out object v) && v is T t ? t : fallback;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
        /// <summary>
        /// This key differs from the one GetTextureScale("_MainTex") reads, so in this stub the two
        /// do not see each other's value, unlike Unity.
        /// </summary>
        public Vector2 mainTextureScale { get => Get("_MainTex_ST", Vector2.one); set => values["_MainTex_ST"] = value; }
        /// <summary>
        /// True only for names already set on this material; Unity answers from the shader's
        /// declared properties.
        /// </summary>
        public bool HasProperty(string name) => values.ContainsKey(name);
        public void SetColor(string name, Color value) => values[name] = value;
        public Color GetColor(string name) => Get(name, Color.white);
        public void SetFloat(string name, float value) => values[name] = value;
        public float GetFloat(string name) => Get(name, 0f);
        public void SetInt(string name, int value) => values[name] = (float)value;
        public int GetInt(string name) => (int)Get(name, 0f);
        public void SetVector(string name, Vector4 value) => values[name] = value;
        public Vector4 GetVector(string name) => Get(name, Vector4.zero);
        public void SetTexture(string name, Texture value) => values[name] = value;
        public Texture GetTexture(string name) => Get<Texture>(name, null);
        public void SetTextureScale(string name, Vector2 value) => values[name + "_Scale"] = value;
        public Vector2 GetTextureScale(string name) => Get(name + "_Scale", Vector2.one);
        public void SetTextureOffset(string name, Vector2 value) => values[name + "_Offset"] = value;
        public Vector2 GetTextureOffset(string name) => Get(name + "_Offset", Vector2.zero);
        public void EnableKeyword(string k) => values["#" + k] = true;
        public void DisableKeyword(string k) => values.Remove("#" + k);
    }

    public enum FilterMode { Point, Bilinear, Trilinear }
    public enum TextureWrapMode { Repeat, Clamp }
    public enum RenderTextureReadWrite { Default, Linear, sRGB }
    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, Default, R8 }
    public enum TextureFormat { ARGB32, RGBA32, RGB24 }

    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
        /// <summary>
        /// Pixels are not stored and Apply uploads nothing, while Unity keeps the pixel data.
        /// </summary>
        public void SetPixel(int x, int y, Color c) { }
        public void Apply() { }
        /// <summary>
        /// Each read makes a new texture, where Unity returns one shared built-in texture.
        /// </summary>
        public static Texture2D whiteTexture => new Texture2D(4, 4);
    }

    public class RenderTexture : Texture
    {
        public int depth { get; set; }
        public RenderTextureFormat format { get; set; }
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }
        public RenderTexture(int width, int height, int depth, RenderTextureFormat format) : this(width, height, depth) { this.format = format; }
        /// <summary>
        /// Each call makes a new texture, unlike Unity, which reuses released temporaries.
        /// </summary>
        public static RenderTexture GetTemporary(int width, int height) => new RenderTexture(width, height, 0);
        public static RenderTexture GetTemporary(int width, int height, int depth) => new RenderTexture(width, height, depth);
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format) => new RenderTexture(width, height, depth, format);
        public static RenderTexture GetTemporary(int width, int height, int depth, RenderTextureFormat format, RenderTextureReadWrite readWrite, int antiAliasing) => new RenderTexture(width, height, depth, format);
        public static void ReleaseTemporary(RenderTexture rt) { if (rt) rt.destroyed = true; }
        public bool Create() => true;
        /// <summary>
        /// Release does nothing here, so IsCreated stays true, while in Unity it turns false after
        /// Release.
        /// </summary>
        public void Release() { }
        public bool IsCreated() => !destroyed;
    }

    public static class Graphics
    {
        /// <summary>Counts the blits made, so a test can see that an image effect ran, and keeps the last one's material.</summary>
        public static int blitCount;
        public static Material lastMaterial;
        public static void Blit(Texture source, RenderTexture dest) => blitCount++;
        public static void Blit(Texture source, RenderTexture dest, Material mat) { blitCount++; lastMaterial = mat; }
        public static void Blit(Texture source, RenderTexture dest, Material mat, int pass) { blitCount++; lastMaterial = mat; }
    }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] shared = new Material[0];
        bool instanced;
        public Material sharedMaterial { get => shared.Length > 0 ? shared[0] : null; set { shared = new[] { value }; instanced = false; } }
        public Material[] sharedMaterials { get => (Material[])shared.Clone(); set { shared = (Material[])value.Clone(); instanced = false; } }
        public Material material
        {
            get { Instance(); return sharedMaterial; }
            set { shared = new[] { value }; instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])shared.Clone(); }
            set { shared = (Material[])value.Clone(); instanced = true; }
        }
        void Instance()
        {
            if (instanced) return;
            instanced = true;
            if (shared.Length == 0) shared = new[] { new Material((Shader)null) };
            for (int i = 0; i < shared.Length; i++) if (shared[i]) shared[i] = new Material(shared[i]);
        }
        /// <summary>
        /// Only enabled and active here; Unity's isVisible means some camera renders the object.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;
        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer { }
    public class SkinnedMeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer { public Sprite sprite; public Color color = Color.white; }
    public class LineRenderer : Renderer { }
    public class TrailRenderer : Renderer
    {
        public float time = 5f;
        public bool emitting = true;
        public void Clear() { }
    }

    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2 }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public float farClipPlane = 1000f;
        public RenderTexture targetTexture;
        public DepthTextureMode depthTextureMode;
        public int cullingMask = ~0;
        public Color backgroundColor;
        public CameraClearFlags clearFlags;
        public float aspect => (float)Screen.width / Screen.height;
        public Matrix4x4 worldToCameraMatrix
        {
            get
            {
                var m = new Matrix4x4();
                Vector3 r = transform.right, u = transform.up, f = -transform.forward, p = transform.position;
                m.SetRow(0, new Vector4(r.x, r.y, r.z, -Vector3.Dot(r, p)));
                m.SetRow(1, new Vector4(u.x, u.y, u.z, -Vector3.Dot(u, p)));
                m.SetRow(2, new Vector4(f.x, f.y, f.z, -Vector3.Dot(f, p)));
                m.SetRow(3, new Vector4(0, 0, 0, 1));
                return m;
            }
        }
        public Matrix4x4 projectionMatrix
        {
            get
            {
                var m = new Matrix4x4();
                float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2), n = nearClipPlane, fa = farClipPlane;
                m.SetRow(0, new Vector4(t / aspect, 0, 0, 0));
                m.SetRow(1, new Vector4(0, t, 0, 0));
                m.SetRow(2, new Vector4(0, 0, -(fa + n) / (fa - n), -2 * fa * n / (fa - n)));
                m.SetRow(3, new Vector4(0, 0, -1, 0));
                return m;
            }
            // The value set is dropped and the getter always builds the matrix from field of view
            // and clip planes, unlike Unity, which keeps a custom projection until it is reset.
            set { }
        }
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = transform.InverseTransformPoint(p);
            float t = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float z = Mathf.Abs(local.z) < 1e-5f ? 1e-5f : local.z;
            return new Vector3((local.x * t / aspect / z + 1) / 2 * Screen.width, (local.y * t / z + 1) / 2 * Screen.height, local.z);
        }
        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            float t = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2);
            float x = (s.x / Screen.width * 2 - 1) * t * aspect * s.z, y = (s.y / Screen.height * 2 - 1) * t * s.z;
            return transform.TransformPoint(new Vector3(x, y, s.z));
        }
        public Ray ScreenPointToRay(Vector3 s) => new Ray(transform.position, ScreenToWorldPoint(new Vector3(s.x, s.y, 1)) - transform.position);
        public Vector3 WorldToViewportPoint(Vector3 p) { Vector3 s = WorldToScreenPoint(p); return new Vector3(s.x / Screen.width, s.y / Screen.height, s.z); }
        public void Render() { }
    }

    public enum LightType { Spot, Directional, Point }
    public class Light : Behaviour
    {
        public Color color = Color.white;
        public float intensity = 1f;
        public float range = 10f;
        public LightType type = LightType.Point;
    }

    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public class RuntimeAnimatorController : Object { }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
    }

    public class Animator : Behaviour
    {
        /// <summary>The parameter values the game set, by name.</summary>
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();
        /// <summary>The parameters the controller declares (set by the host).</summary>
        public AnimatorControllerParameter[] parameters = new AnimatorControllerParameter[0];
        public int layerCount = 1;
        public int parameterCount => parameters.Length;
        public string playedState;
        public float speed = 1f;
        public bool applyRootMotion;
        public RuntimeAnimatorController runtimeAnimatorController;
        /// <summary>
        /// A trigger stays true until ResetTrigger, unlike Unity, where a transition that uses it
        /// clears it; any name is stored, even one the parameters do not declare, where Unity warns
        /// and ignores it.
        /// </summary>
        public void SetTrigger(string name) => values[name] = true;
        public void ResetTrigger(string name) => values[name] = false;
        public void SetBool(string name, bool value) => values[name] = value;
        public bool GetBool(string name) => values.TryGetValue(name, out object v) && v is bool b && b;
        public void SetFloat(string name, float value) => values[name] = value;
        /// <summary>
        /// The damping is ignored and the value is set at once, while Unity moves toward it over
        /// dampTime.
        /// </summary>
        public void SetFloat(string name, float value, float dampTime, float deltaTime) => values[name] = value;
        public float GetFloat(string name) => values.TryGetValue(name, out object v) && v is float f ? f : 0;
        public void SetInteger(string name, int value) => values[name] = value;
        public int GetInteger(string name) => values.TryGetValue(name, out object v) && v is int i ? i : 0;
        public void Play(string state) => playedState = state;
        public void Play(string state, int layer) => playedState = state;
        public void Play(string state, int layer, float normalizedTime) => playedState = state;
        public void Rebind() => values.Clear();
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }
        public string playedClip;
        public bool Play() { isPlaying = true; return true; }
        /// <summary>
        /// Returns true for any clip name, and isPlaying stays true until Stop; in Unity Play
        /// returns false for a missing clip, and playing ends when the clip does.
        /// </summary>
        public bool Play(string clip) { playedClip = clip; isPlaying = true; return true; }
        public void Stop() => isPlaying = false;
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public int emitted;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(int count) => emitted += count;
        public void Clear() => emitted = 0;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// isPlaying stays true until Stop, whereas in Unity it turns false when a non-looping clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class MeshFilter : Component { }

    public enum ShadowQuality { Disable, HardOnly, All }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
        public static ShadowQuality shadows { get; set; } = ShadowQuality.All;
        public static int GetQualityLevel() => level;
        public static void SetQualityLevel(int index) => level = index;
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => level = index;
        static int level = 2;
    }

    public static class GUI
    {
        /// <summary>Nothing is drawn; true in the OnGUI pass of the frame where the left mouse button comes up over the
        /// rectangle (GUI space: y from the top of the screen).</summary>
        public static bool Button(Rect position, string text) =>
            Input.GetMouseButtonUp(0) && position.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y));
        public static void Label(Rect position, string text) { }
    }
}
