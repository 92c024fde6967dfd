using UnityEngine;

public class AspectRatio : MonoBehaviour {
	// The size of the screen when the orthographic size on the camera was changed
	private Vector2 backupScreenSize = Vector2.zero;
	
	void Start() {
		if( !camera ) {
			Debug.LogWarning("AspectRatio: Camera is not attached");
			enabled = false;
			return;
		}

		Update ();
	}

	void Update () {
		if( !camera ) {
			enabled = false;
			return;
		}
		
		// Recomputed only when the screen size changes, so a resize or rotation is picked up on
		// the next frame.
		if( backupScreenSize.x != Screen.width || backupScreenSize.y != Screen.height ) {
			backupScreenSize.x	= Screen.width;
			backupScreenSize.y	= Screen.height;
			
			// Keeps 360 on a 16:9 landscape screen (1280x720 gives 360*0.5625/0.5625 = 360);
			// taller screens grow it, e.g. 720x1280 gives about 1138.
			camera.orthographicSize = Mathf.Clamp( 360 * (Screen.height/(float)Screen.width)/0.5625f, 360, 10000 );
		}
	}
}
