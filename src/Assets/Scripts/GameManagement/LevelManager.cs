/*
 * Keeps the player's level index in PlayerPrefs and themes the scene from it. A level index picks
 * a LevelTheme by cycling through AvailableThemes. Applying a theme recolours the camera,
 * background gradient, fog and grounds, plus the shared pin and line materials. SetFire swaps in
 * FireTheme and, when turned off, restores CurrentTheme; while on fire, index-based theming only
 * records CurrentTheme. Context-menu helpers apply DEBUG_Theme or copy the scene's current look
 * into it.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelManager : MonoBehaviour {

    private const string Key_CurrentLevel = "LM_CurrentLevel";

    public static LevelManager Instance;

    /// <summary>
    /// Current level played, it might be ahead of the maximum level available
    /// </summary>
    public int CurrentLevelIndex = 0;


    [Header("Level Theme")]
    public SpriteRenderer BackgroundGradient;
    public List<MeshRenderer> Grounds ;
    public List<SpriteRenderer> GroundGradients = new List<SpriteRenderer>();
    public Material PinMaterial;
    public Material PinStripeMaterial;
    public Material GroundLineRendererMaterial;


    // Debug
    public LevelTheme DEBUG_Theme;
    public Material obstacleMaterial;
    public Material movingObstacleMaterial;
    public bool DEBUG_DontApplyTheme;

     bool OnFire;

    private void Awake ()
    {
        Instance = this;
        // Loaded in Awake so Start already themes the saved level.
        CurrentLevelIndex = PlayerPrefs.GetInt (Key_CurrentLevel, 0);
    }

    private void Start()
    {
        ApplyTheme(CurrentLevelIndex);
    }


    // Update is called once per frame
    void Update () {
		
	}

    /// <summary>
    /// Levels up and saves the current level index
    /// </summary>
    public void LevelUp ()
    {
        CurrentLevelIndex++;
        PlayerPrefs.SetInt (Key_CurrentLevel, CurrentLevelIndex);
    }



    public void StartLevel(int i)
    {
        // Unlike LevelUp, this index is not saved to PlayerPrefs.
        CurrentLevelIndex = i;
        SetFire(false);
    }


    [ContextMenu("Apply Current Theme")]
    public void ApplyDEBUGTheme()
    {
        if (DEBUG_Theme != null)
        {
            bool t = DEBUG_DontApplyTheme;
            DEBUG_DontApplyTheme = false;

            // This bypasses CurrentTheme, so a later SetFire(false) brings back the level's theme.
            ApplyTheme(DEBUG_Theme);

            DEBUG_DontApplyTheme = t;
        }
    }



    public void ApplyTheme (int i)
    {
        if (DEBUG_DontApplyTheme)
        {
            return;
        }

        if (AvailableThemes.Count > 0)
        {
            // The modulo cycles themes: with 5 themes, level 7 uses theme 2.
            LevelTheme lt = AvailableThemes[ i % AvailableThemes.Count];
            // Recorded even while on fire so SetFire(false) can restore it.
            CurrentTheme = lt;
            // does not apply the theme if we're throwing a flaming ball
            if (!OnFire)
            {
                ApplyTheme (lt);
            }
        }
    }

    public List<LevelTheme> AvailableThemes = new List<LevelTheme>();

    public void ApplyTheme (LevelTheme lt)
    {
        Camera.main.backgroundColor = lt.BackgroundColor;
        BackgroundGradient.color = lt.GradientColor;
        RenderSettings.fogColor = lt.FogColor;

        foreach (MeshRenderer mr in Grounds)
        {
            mr.material = lt.GroundMaterial;
        }

        // These materials are shared, so every renderer using them changes at once.
        PinMaterial.mainTexture = lt.PinColor;
        PinStripeMaterial.mainTexture = lt.PinStripeColor;

        foreach (SpriteRenderer s in GroundGradients)
        {
            s.color = lt.GroundGradientsColor;
        }

        // Without both, the line material keeps its previous texture.
        if (GroundLineRendererMaterial != null && lt.GroundLineRendererTexture != null)
        {
            GroundLineRendererMaterial.mainTexture = lt.GroundLineRendererTexture;
        }
    }


    [ContextMenu ("Save Current Theme")]
    public void DEBUG_SaveToDEBUGTheme()
    {
        if (DEBUG_Theme == null)
        {
            Debug.LogError("No theme to save on : " );
            return;
        }

        DEBUG_Theme.BackgroundColor = Camera.main.backgroundColor;
        DEBUG_Theme.GradientColor = BackgroundGradient.color;
        DEBUG_Theme.FogColor = RenderSettings.fogColor;

        // Reads the first entries, so Grounds and GroundGradients must each hold at least one.
        DEBUG_Theme.GroundMaterial = Grounds[0].sharedMaterial;
        DEBUG_Theme.PinColor = PinMaterial.mainTexture;
        DEBUG_Theme.PinStripeColor = PinStripeMaterial.mainTexture;
        DEBUG_Theme.GroundGradientsColor = GroundGradients[0].color;
    }


    public void SetFire (bool state)
    {
        OnFire = state;

        // Turning fire off needs CurrentTheme set, either by ApplyTheme(int) or in the inspector.
        if (state)
        {
            ApplyTheme(FireTheme);
        }
        else
        {
            ApplyTheme (CurrentTheme);
        }
    }

    public LevelTheme CurrentTheme;
    public LevelTheme FireTheme;
}
