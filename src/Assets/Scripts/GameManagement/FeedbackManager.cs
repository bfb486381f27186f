using UnityEngine;
using TMPro;


/// <summary>
/// Affiche un feedback global en jeu (type "SUPER!", ou "GREAT!")
/// </summary>
public class FeedbackManager : MonoBehaviour {

    // Singleton Design pattern : there can be only 1 FeedbackManager at the time
    public static FeedbackManager Instance;


    // -----------MEMBERS-----------

    public TextMeshPro TMPFeedback;
    private readonly Color defaultFeedbackcolor = new Color (1f, 1f, 1f, 1f);


    // Fire particles on dunk
    public ParticleSystem ExplosionParticles;
    public RectTransform flashImage;



    // ----------FUNCTIONS-----------

    // Awake is called when the script instance is being loaded.
    private void Awake ()
    {
        Instance = this;
    }

    
    // Use this for initialization
    private void Start () {
    }
	
	
	// Update is called once per frame
	private void Update () {
        
    }

    /// <summary>
    /// Shorthand for white text at scale 1 with no parent.
    /// </summary>
    public void Show3DTMPFeedback (string txt, Vector3 p, float duration)
    {
        Show3DTMPFeedback (txt, p, duration, Color.white, 1f, null);
    }


    /// <summary>
    /// Displays 3D Feedback in the world, that pops in, goes up then pops out
    /// </summary>
    /// <param name="txt">Text.</param>
    /// <param name="p">Position.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="c">(Optional) color, white by default</param>
    public void ShowDunk3DTMPFeedback (string txt, Vector3 p, float duration, Color c, float scale = 1f, Transform parent = null)
    {
        // The clone is first created under this manager, then reparented if a parent is given. Its
        // position is set afterwards, so the reparent doesn't shift it.
        TextMeshPro go = Instantiate(TMPFeedback, transform);
        go.gameObject.SetActive(true);

        if (parent != null)
        {
            go.transform.SetParent(parent);
        }

        go.text = txt;
        // Starts at zero scale so the pop-in tween grows it to the requested scale.
        go.transform.localScale = Vector3.zero;

        // Give it a slightly randoom position to avoid static
        Vector3 randomizedPosition = p;
        // x jitters either way, y only upward, up to one unit each.
        randomizedPosition.x += Random.Range(-1f, 1f);
        randomizedPosition.y += Random.Range(0f, 1f);

        //Start a bit rotated 
        go.transform.eulerAngles = new Vector3(0, 0, Random.Range(-7.5f, 7.5f));

        go.transform.position = randomizedPosition;
        go.color = c;

        // popin
        LeanTween.scale(go.gameObject, Vector3.one * scale, 0.15f)
            .setEase(LeanTweenType.easeOutBack);

        // pop out
        LeanTween.scale(go.gameObject, Vector3.zero, 0.15f)
            .setDelay(0.15f + duration)
            .setEase(LeanTweenType.easeInBack)
            .setOnComplete((fs) => {
                // Each call destroys its own clone when it finishes, so repeated calls leave no
                // objects behind.
                go.gameObject.SetActive(false);
                Destroy(go.gameObject);
            });

        if (parent != null)
        {
            // Reads localPosition after the world position was set, so the rise is measured in the
            // parent's space.
            LeanTween.moveLocal(go.gameObject, new Vector3(0, go.gameObject.transform.localPosition.y + 0.5f, go.gameObject.transform.localPosition.z), 0.3f);
        } else {
            LeanTween.move(go.gameObject, go.gameObject.transform.position + Vector3.up * 2f, 0.3f);
        }
    }

    public void Show3DTMPFeedback (string txt, Vector3 p, float duration, Color c, float scale = 1f, Transform parent = null)
    {
        TextMeshPro go = Instantiate(TMPFeedback, transform);
        go.gameObject.SetActive(true);

        if (parent != null)
        {
            go.transform.SetParent(parent);
        }


        go.text = txt;
        go.transform.localScale = Vector3.zero;

        // Give it a slightly randoom position to avoid static
        Vector3 randomizedPosition = p;
        randomizedPosition.x += Random.Range(-1f, 1f);
        randomizedPosition.y += Random.Range(0f, 1f);

        //Start a bit rotated 
        go.transform.localEulerAngles = new Vector3(0, 0, Random.Range(-7.5f, 7.5f));

        go.transform.position = randomizedPosition;
        go.color = c;

        // popin
        LeanTween.scale(go.gameObject, Vector3.one * scale, 0.15f)
            .setEase(LeanTweenType.easeOutBack);

        // pop out
        LeanTween.scale(go.gameObject, Vector3.zero, 0.15f)
            .setDelay (0.15f + duration)
            .setEase(LeanTweenType.easeInBack)
            .setOnComplete((fs) => {
                go.gameObject.SetActive(false);
                Destroy(go.gameObject);
            });

        if (parent != null)
        {
            LeanTween.moveLocal(go.gameObject, go.gameObject.transform.localPosition + Vector3.up * 2f, 0.3f);
        } else {
            LeanTween.move(go.gameObject, go.gameObject.transform.position + Vector3.up * 2f, 0.3f);
        }
            
    }

    /// <summary>
    /// There is one shared particle system, so a new call moves any explosion still playing.
    /// </summary>
    public void PlayExplosion(Vector3 position)
    {
        ExplosionParticles.transform.position = position;
        ExplosionParticles.Play();
    }

    public void Flash ()
    {
        // Goes to full alpha and back once, 0.2 s in total.
        LeanTween.alpha(flashImage, 1, 0.1f).setLoopPingPong(1);
    }
}
