// Stand-in for Prime31 TransitionKit: runs a transition delegate on a kept object; FadeTransition loads the next scene.
using System.Collections;
using UnityEngine;

namespace Prime31.TransitionKit
{
	public class TransitionKit : MonoBehaviour
	{
		static TransitionKit _instance;

		public static TransitionKit instance
		{
			get
			{
				if (_instance == null)
				{
					var go = new GameObject("TransitionKit");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<TransitionKit>();
				}
				return _instance;
			}
		}

		public void transitionWithDelegate(TransitionKitDelegate transitionKitDelegate)
		{
			StartCoroutine(transitionKitDelegate.onScreenObscured(this));
		}

		// Waits in unscaled time, so a paused game still transitions.
		public IEnumerator waitForSecondsUnscaled(float seconds)
		{
			float end = Time.realtimeSinceStartup + seconds;
			while (Time.realtimeSinceStartup < end) yield return null;
		}
	}

	public class FadeTransition : TransitionKitDelegate
	{
		public float duration = 0.5f;
		public int nextScene = -1;

		public Shader shaderForTransition() { return null; }
		public Mesh meshForDisplay() { return null; }
		public Texture2D textureForDisplay() { return null; }

		// Fade out (half the duration), load the scene while the screen is covered, fade in.
		public IEnumerator onScreenObscured(TransitionKit transitionKit)
		{
			yield return transitionKit.waitForSecondsUnscaled(duration / 2f);
			if (nextScene >= 0) Application.LoadLevel(nextScene);
			yield return transitionKit.waitForSecondsUnscaled(duration / 2f);
		}
	}
}
