/*
 * Sets up one obstacle segment at random when it starts. It first hides the three lane obstacles
 * and the coin. It then makes one pick, and with a 50% chance a second one. Each pick shows L
 * (30%), R (30%) or C (40%), and half the time it also places the shared coin.
 */
using UnityEngine;

public class DashObstacle : MonoBehaviour
{
    public GameObject L;
    public GameObject C;
    public GameObject R;
    public GameObject Coin;

    void Start ()
    {
        L.SetActive(false);
        C.SetActive(false);
        R.SetActive(false);
        Coin.SetActive(false);

        ShowOne();
        // The second pick can land on the same lane again. Because there is only one coin, its
        // placement overwrites the coin from the first pick.
        if (Random.Range(0f, 100f) < 50f)
            ShowOne();
    }

    void ShowOne()
    {
        float r = Random.Range(0f, 100f);
        if (r < 30f)
        {
            L.SetActive(true);

            if (Random.Range(0f, 100f) < 50f)
            {
                Coin.transform.localPosition = new Vector3(0f, 1.5f, 2f);
                Coin.SetActive(true);
            }
        } else if (r < 60f)
        {
            R.SetActive(true);

            if (Random.Range(0f, 100f) < 50f)
            {
                Coin.transform.localPosition = new Vector3(0f, 1.5f, 2f);
                Coin.SetActive(true);
            }
        } else
        {
            C.SetActive(true);

            if (Random.Range(0f, 100f) < 50f)
            {
                // With the centre obstacle, the coin goes to x -3 or x 3 with equal chance. With L
                // or R it sits at x 0.
                if (Random.Range(0f, 100f) < 50f)
                {
                    Coin.transform.localPosition = new Vector3(-3f, 1.5f, 2f);
                    Coin.SetActive(true);
                } else
                {
                    Coin.transform.localPosition = new Vector3(3f, 1.5f, 2f);
                    Coin.SetActive(true);
                }
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
