using UnityEngine;

public class KTCoin : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Only objects carrying KTHero collect the coin. The controller receives the position before
    /// the coin is destroyed.
    /// </summary>
    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<KTHero>())
        {
            KTGameController.Instance.EatCoinAtPosition(transform.position);
            Destroy(gameObject);
        }
    }
}
