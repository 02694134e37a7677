/*
 * While isAutoScrolling is true, moves every direct child of this transform each frame by
 * scrollingSpeedPerSecond scaled by the frame time.
 */
using UnityEngine;

public class ROAutoScrolling : MonoBehaviour {
	public bool isAutoScrolling = true;
	public Vector2 scrollingSpeedPerSecond = new Vector2( 0, 0 );

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if( isAutoScrolling ) {
			DoScroll();
		}
	}

	void DoScroll() {
		int childCount = this.transform.childCount;
		for( int i = 0; i < childCount; i ++ ) {
			Transform eachChild = this.transform.GetChild( i );
			Vector3 childPos = eachChild.localPosition;
			// Scaling by deltaTime keeps the speed per second independent of frame rate; an x
			// speed of 60 at 30 fps moves each child 2 units per frame.
			childPos.x += scrollingSpeedPerSecond.x * Time.deltaTime;
			childPos.y += scrollingSpeedPerSecond.y * Time.deltaTime;
			eachChild.localPosition = childPos;
		}
	}
}
