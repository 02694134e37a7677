using UnityEngine;

public class KTChangeSpToChris : MonoBehaviour
{
	// Use this for initialization
    public string chrisName;
	/// <summary>
	/// Swaps to the sprite named chrisName once, at start; turning the holiday on later does not
	/// change objects that have already started. Both sprite types are checked.
	/// </summary>
	void Start ()
    {
        if (PersistentSingleton<RKLogicManager>.Instance.isChristmas)
        {
           
            if (GetComponent<tk2dTiledSprite>())
                GetComponent<tk2dTiledSprite>().SetSprite(chrisName);
            if (GetComponent<tk2dSprite>())
                GetComponent<tk2dSprite>().SetSprite(chrisName);
        }
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
