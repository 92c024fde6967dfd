/*
 * Copies, only once, the first draw call's render queue from a child UIPanel whose name contains
 * "Panel_RenderQ" onto every material under the first "RenderQData" descendant, so those renderers
 * sort with that panel.
 */
using UnityEngine;

public class NGRenderQ : MonoBehaviour {
	private bool bRenderQSet;
	void Awake(){
		bRenderQSet = false;
	}

	void LateUpdate(){
		// Until a match is found, the search runs again every frame, for example while the panel
		// has no draw calls yet.
		if(bRenderQSet) return;

		UIPanel[] arrPanel = this.gameObject.GetComponentsInChildren<UIPanel>(true);

		foreach(UIPanel panel in arrPanel){
			if(panel.name.Contains("Panel_RenderQ")){	
				for(int i=0; i < panel.drawCalls.size;i++ ){
					Transform[] arr = panel.GetComponentsInChildren<Transform>();
					foreach(Transform t in arr){
						if(t.name.Contains("RenderQData")){
							Renderer[] arrRender = t.GetComponentsInChildren<Renderer>();
							foreach(Renderer render in arrRender){
								render.material.renderQueue = panel.drawCalls.buffer[i].renderQueue;
							}
							bRenderQSet = true;
							return;
						}
					}
				}
			}
		}

	}
}
