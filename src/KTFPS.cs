using UnityEngine;
using UnityEngine.UI;

public class KTFPS : MonoBehaviour {
	public Text showFPS;
	private	float	m_LastUpdateShowTime = 0f;	//上一次更新帧率的时间;

	//更新界面显示的间隔;
	private	float	m_UpdateShowDeltaTime = 0.1f;

	//帧数;
	private	int		m_FrameUpdate = 0;

	//帧率;
	private	float	m_FPS = 0;
	void Awake () {
		
	}

	// Use this for initialization
	void Start () {
		//初始化;
		m_LastUpdateShowTime = Time.realtimeSinceStartup;
		// The readout is shown only if showAlvaraFPS is set at start.
		showFPS.gameObject.SetActive (ZSDKAndroidEvent.Instance.showAlvaraFPS);
	}
	
	// Update is called once per frame
	void Update () 
	{	
		m_FrameUpdate++;

		// Frames are averaged over at least 0.1 s of real time; for example, 7 frames in 0.116 s
		// give about 60. realtimeSinceStartup ignores timeScale, so pausing the game does not skew
		// the count.
		if(Time.realtimeSinceStartup - m_LastUpdateShowTime >= m_UpdateShowDeltaTime)
		{
			m_FPS = m_FrameUpdate / (Time.realtimeSinceStartup - m_LastUpdateShowTime);
			m_FrameUpdate = 0;
			m_LastUpdateShowTime = Time.realtimeSinceStartup;
            showFPS.text= "FPS:" + m_FPS;
		}

	}
}
