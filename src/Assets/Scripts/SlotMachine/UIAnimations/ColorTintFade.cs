/*
 * Drives a value from 0 to 1 without end through LeanTween. On each update it samples the
 * FadeColors gradient at that value and writes the colour to every assigned target: image,
 * material, sprite renderer, text mesh and UI text. Unassigned targets are skipped.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorTintFade : MonoBehaviour
{
    public Gradient FadeColors;
    public float FadeDuration = 0.5f;

    public Material MaterialColor;
    public Image ImageColor;
    public SpriteRenderer RendererColor;
    public TextMesh TextColor;
    public Text UIText;

    public bool PingPong = true;

    private Color start;
    private Color end;

    private Vector2 currentoffset;

    void Start ()
    {
        FadeToNextColor();
    }

    public void FadeToNextColor ()
    {
        if (PingPong)
        {
            // Ping-pong plays the gradient forward and then backward; the loop-clamp branch
            // instead jumps back to the start after each pass.
            LeanTween.value(gameObject, updateColor, 0.0f, 1, FadeDuration).setLoopPingPong(-1);
        }
        else
        {
            LeanTween.value(gameObject, updateColor, 0.0f, 1, FadeDuration).setLoopClamp(-1);
        }
    }

    public void updateColor(float t)
    {
        // Gradient.Evaluate takes a position in 0..1, which is the same range the tween produces.
        Color color = FadeColors.Evaluate(t);

        if (ImageColor != null)
        {
            ImageColor.color = color;
        }

        if (MaterialColor != null)
        {
            MaterialColor.color = color;
        }

        if (RendererColor != null)
        {
            RendererColor.color = color;
        }

        if (TextColor != null)
        {
            TextColor.color = color;
        }

        if (UIText != null)
        {
            UIText.color = color;
        }
    }
}
