using UnityEngine;
/// <summary>
/// Container class for level theme effects.
/// Levels will pick one THEMES from their LEVELMANAGER
/// </summary>
public class LevelTheme : MonoBehaviour {
    
	
    public Color BackgroundColor;
    public Color GradientColor;
    public Color FogColor;
    public Material GroundMaterial;
    public Color GroundGradientsColor;

    /// <summary>
    /// These are textures, not colors. LevelManager assigns them as mainTexture of the pin
    /// materials.
    /// </summary>
    public Texture PinColor;
    public Texture PinStripeColor;

    public Color ThemeSwitcherColor;

    /// <summary>
    /// Optional; LevelManager skips the line texture when this is null.
    /// </summary>
    public Texture GroundLineRendererTexture;

    public Color obstacleColor;
    public Color movingObstacleColor;
}
