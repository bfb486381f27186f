using UnityEngine;

/// <summary>
/// This class has no behaviour; Start and Update are both empty.
/// </summary>
public class CoinGroup : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
