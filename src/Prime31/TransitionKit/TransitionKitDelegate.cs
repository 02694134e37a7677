/*
 * Callbacks a transition supplies: its shader, display mesh and texture, and a coroutine run when
 * the screen is obscured.
 */
using UnityEngine;
using System.Collections;


namespace Prime31.TransitionKit
{
	public interface TransitionKitDelegate
	{
		Shader shaderForTransition();
		Mesh meshForDisplay();
		Texture2D textureForDisplay();
		IEnumerator onScreenObscured( TransitionKit transitionKit );
	}
}
