/*
 * Holds inspector flags that ZSDK reads to choose the native call path and to gate ads and the
 * exit dialog. It keeps the first instance that wakes as the shared one and maps the Escape key to
 * ZSDK.Exit.
 */
using UnityEngine;

public class ZSDKAndroidEvent : MonoBehaviour
{
    private static ZSDKAndroidEvent _instance = null;
    public static ZSDKAndroidEvent Instance
    {
        set { _instance = value; }
        get { return _instance; }
    }
	public bool showAlvaraItem = true;//是否显示版本号和厂商名
	public bool showAlvaraFPS = true;//是否显示帧频
	public bool openAllCat = false;//是否打开所有皮肤
	public bool showAD = true;//是否显示所有广告
	public bool showPop = true;//是否显示插屏
	public bool showExit=false;
    public bool oldway = false;
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
	// Use this for initialization
	void Start ()
	{
		if(openAllCat)
		{
			// Unlocks the characters at indices 0 through 18 by writing 1 under each prefixed key.
			for(int i=0;i<19;i++)
			{
				PlayerPrefs.SetInt(RKLogicManager.USER_UNLOCK_CHARACTER_AT_INDEX+i, 1);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            TorsaVo.ZSDK.Exit();
        }
	}
}
