/*
 * Renders the camera into one of two alternating full-screen textures, then runs a small
 * downsampled copy through a chain of shader passes and draws the frame to the screen. OnPreRender
 * picks the target and publishes the previous frame as _LastFrameTex. OnPostRender runs the
 * passes, sets the vignette and _Helth values, and stores a view-projection matrix and camera
 * position for the next frame. The textures are recreated when the screen size changes and are
 * returned in OnDisable.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PostProcessing : MonoBehaviour
{
    public Renderer vignette;
    public Shader shader;

    RenderTexture mainRT;
    RenderTexture evenRT;
    RenderTexture oddRT;
    RenderTexture bluredTex;

    float expositionCorrectedValue = 0;
    int framesSinceLastUpdate = 0;

    RenderTexture Y;
    RenderTexture YbluredG;
    RenderTexture YbluredV;
    RenderTexture RGBTex;

    bool even;
    int w, h;

    float helthValue = 1;

    void Awake()
    {
        CheckResolution();
    }

    void Start()
    {
        InitializeRTs();
    }

    void OnDisable()
    {
        // The temporary textures go back; OnPreRender takes them again once enabled.
        foreach (RenderTexture rt in new[] { Y, YbluredG, YbluredV, RGBTex, bluredTex, evenRT, oddRT })
            if (rt != null)
                RenderTexture.ReleaseTemporary(rt);
        // mainRT only points at evenRT or oddRT, so it is cleared here but not released a second
        // time.
        Y = YbluredG = YbluredV = RGBTex = bluredTex = evenRT = oddRT = mainRT = null;
    }

    private float GaussKernelSample(int sampleNumber, float sigma)
    {
        float a = 1.0f / (Mathf.Sqrt(2f * Mathf.PI) * sigma);
        return Mathf.Exp(-sampleNumber * sampleNumber / (2 * sigma * sigma)) * a;
    }

    private Vector4 GaussKernel(float sigma)
    {
        Vector4 gauss = new Vector4(GaussKernelSample(3, sigma), GaussKernelSample(2, sigma), GaussKernelSample(1, sigma), GaussKernelSample(0, sigma));
        // Weights x, y, z and w sit at offsets 3, 2, 1 and 0 of a symmetric 7-tap kernel, so each
        // side tap counts twice and the whole sum is scaled to 1.
        float magnitude = gauss.w + gauss.z * 2.0f + gauss.y * 2.0f + gauss.x * 2.0f;
        gauss *= 1f / magnitude;
        return gauss;
    }

    int msaa;
    void      InitializeRTs()
    {
        msaa = 1;
        // Lower pixel density gets more MSAA samples: below 200 dpi it gets 4, below 400 dpi it
        // gets 2, and otherwise 1.
        if (Screen.dpi < 200)
            msaa = 4;
        else
            if (Screen.dpi < 400)
            msaa = 2;

        Application.targetFrameRate = 30;

        // Taking the ceiling of a 32nd and multiplying by 4 gives about an eighth of the screen,
        // rounded up to a multiple of 4: 1920 by 1080 gives 240 by 136.
        w = (int)Mathf.Ceil(Screen.width / 32.0f) * 4;
        h = (int)Mathf.Ceil(Screen.height / 32.0f) * 4;

        // Blur widths scale with screen height against 1080, so 720 lines give sigmas of 2 and
        // 0.5.
        float mod = Screen.height / 1080f;

        Vector4 gauss = GaussKernel(3 * mod);
        Shader.SetGlobalVector("gauss7", gauss);

        Vector4 gauss1 = GaussKernel(0.75f *mod);
        Shader.SetGlobalVector("gauss5", gauss1);

        // Folds the 7-tap kernel into bilinear fetches. x is the offset between taps 0 and 1,
        // using half the centre weight, and y is the offset between taps 2 and 3. z and w are
        // their combined weights, which sum to 0.5, one side of the kernel.
        Vector4 linearGauss = new Vector4(gauss.z / (gauss.w * 0.5f + gauss.z), 2 + gauss.x / (gauss.y + gauss.x), gauss.w * 0.5f + gauss.z, gauss.y + gauss.x);
        Shader.SetGlobalVector("linearGauss7", linearGauss);
        
        if (Y != null)
            RenderTexture.ReleaseTemporary(Y);
        // The luminance targets are a quarter as wide and 1.5 times as tall as the small textures:
        // 60 by 204 at 1080p.
        Y = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0);
        Y.filterMode = FilterMode.Point;

        if (YbluredG != null)
            RenderTexture.ReleaseTemporary(YbluredG);
        YbluredG = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0);
        YbluredG.filterMode = FilterMode.Bilinear;

        if (YbluredV != null)
            RenderTexture.ReleaseTemporary(YbluredV);
        YbluredV = RenderTexture.GetTemporary(w / 4, h * 15 / 10, 0);
        YbluredV.filterMode = FilterMode.Bilinear;


        if (RGBTex != null)
            RenderTexture.ReleaseTemporary(RGBTex);
        RGBTex = RenderTexture.GetTemporary(w, h, 0);
        RGBTex.filterMode = FilterMode.Bilinear;
        if (bluredTex != null)
            RenderTexture.ReleaseTemporary(bluredTex);
        bluredTex = RenderTexture.GetTemporary(w, h, 0);
        bluredTex.filterMode = FilterMode.Bilinear;

        if (evenRT != null)
            RenderTexture.ReleaseTemporary(evenRT);
        evenRT = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, msaa);
        evenRT.filterMode = FilterMode.Bilinear;

        if (oddRT != null)
            RenderTexture.ReleaseTemporary(oddRT);
        oddRT = RenderTexture.GetTemporary(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32, RenderTextureReadWrite.Default, msaa);
        oddRT.filterMode = FilterMode.Bilinear;
    }

    void CheckResolution()
    {
        if (Screen.width > 1920)
        {
            // Keeps the aspect ratio: 2560 by 1440 becomes 1920 by 1080.
            float aspect = 1920f / Screen.width;
            Screen.SetResolution(1920, Mathf.RoundToInt(aspect * Screen.height), true);
        }
    }

    void OnPreRender()
    {
        if (evenRT == null || oddRT == null)
            InitializeRTs();

        if (evenRT.height != Screen.height || evenRT.width != Screen.width || oddRT.height != Screen.height || oddRT.width != Screen.width)
            InitializeRTs();

        // Published before the swap, so shaders get the frame rendered last time; on the very
        // first frame mainRT is still null.
        Shader.SetGlobalTexture("_LastFrameTex", mainRT);
        
        if (even)
            mainRT = evenRT;
        else
            mainRT = oddRT;

        GetComponent<Camera>().targetTexture = mainRT;

        even = !even;
    }


    float fragValue = 0;
    float lastFoV;
    Material localMaterial;

    public void  VisualiseFrag()
    {
        fragValue = 1;
    }

    void        OnPostRender()
    {
        Vector4 ignormal = new Vector4(0, 0, 0, 0.5f);
        Vector4 inFrag = new Vector4(0.5f, 1, 1, 1);

        //applying fragValue to vignetting
        if (vignette)
        {
            // VisualiseFrag sets fragValue to 1, and it falls by 1 per second, so the vignette
            // fades from inFrag back to ignormal over about a second.
            vignette.sharedMaterial.SetColor("_VignetteColor", Vector4.Lerp(ignormal, inFrag, fragValue));
        }
        if (fragValue > 0)
            fragValue -= Time.deltaTime;
        else
            fragValue = 0;
        
        //applying helth
        float helth = 0;
        if (Player.LocalPlayer)
        {
            helth = Player.LocalPlayer.health;

            // After death, helthValue falls from 1 to 0 over three seconds. The mapped value stays
            // 0 for the first 1.5 seconds and then climbs to 1; at 2.25 seconds it is 0.5.
            if (helth <= 0)
            {
                helthValue -= Time.deltaTime * 0.3333f;
                helthValue = Mathf.Clamp01(helthValue);
                helth = Mathf.Clamp01((1 - helthValue) * 2 - 1);
            }
            else
            {
                helthValue = 1;
                // While alive, health of 50 or more maps to 1 and health of 25 maps to 0.5; with
                // no local player the value is 1.
                helth = Mathf.Min(1, helth * 0.02f);
            }

        } else
            helth = 1f;

        Shader.SetGlobalFloat("_Helth", Mathf.Clamp01(helth));



        if (localMaterial == null)
            localMaterial = new Material(shader);

        int resultRGB = 0;
        int luminanceToChroma = 1;
        int vBlurSamplesFirst = 2;
        int vBlurSamplesSecond = 3;
        int composite = 4;

        
        // Pass 5 writes mainRT into the small bluredTex. Passes 1 to 4 (luminanceToChroma, two
        // blur passes, composite) lead from there to RGBTex. Pass 0 then draws mainRT to the
        // screen after both textures are set as globals.
        Graphics.Blit(mainRT, bluredTex, localMaterial, 5);
        
        Graphics.Blit(bluredTex, Y, localMaterial, luminanceToChroma);

        Graphics.Blit(Y, YbluredG, localMaterial, vBlurSamplesFirst);
        Graphics.Blit(YbluredG, YbluredV, localMaterial, vBlurSamplesSecond);
        
        Graphics.Blit(YbluredV, RGBTex, localMaterial, composite);
        
        Shader.SetGlobalTexture("_LastFrameDownsampledTex", bluredTex);
        Shader.SetGlobalTexture("_bluredTex", RGBTex);
        
        Graphics.Blit(mainRT, null, localMaterial, resultRGB);

        GetComponent<Camera>().targetTexture = null;

        // The transform is lowered 1.5 units only while Camera.main's matrices are read, then put
        // back. _lastVP holds P * V and stays set for shaders until the next OnPostRender.
        transform.position = new Vector3(transform.position.x, transform.position.y - 1.5f, transform.position.z);
        Matrix4x4 V = Camera.main.worldToCameraMatrix;
        Matrix4x4 P = Camera.main.projectionMatrix;
        transform.position = new Vector3(transform.position.x, transform.position.y + 1.5f, transform.position.z);
        Matrix4x4 VP = P * V;
        Shader.SetGlobalMatrix("_lastVP", VP);
        Shader.SetGlobalFloat("_exposition", 0);
        Shader.SetGlobalVector("_WorldSpaceLastCameraPos", new Vector4(transform.position.x, transform.position.y, transform.position.z, 0));
    }
}
