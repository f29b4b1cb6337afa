/*
 * Highlights a tutorial target by raising the sorting order of its sprites and text meshes, and
 * later lowers them again.
 */
using UnityEngine;

namespace Zendanor
{
public class ShadowPlate : MonoBehaviour {
	
	public GameObject shadow;
	public GameObject arrow;
	
	public tk2dSprite currentSprite;
	public tk2dSprite currentArrow;
	
	private GameObject selectedObj;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void SetActiveObject(GameObject obj){
		ShowObject(obj, true);
		// Only the last object is remembered, so SetDisableObject restores just that one.
		selectedObj=obj;
	}
	
	private void ShowObject(GameObject obj, bool state){
		// 1001 when highlighting and 1 when restoring; the sorting orders the sprites had before
		// are not kept.
		int depth = state ? 1001 : 1;
		
		if(obj != null){
			tk2dBaseSprite[] sprs = obj.GetComponentsInChildren<tk2dBaseSprite>();
			foreach(var spr in sprs){
				spr.SortingOrder = depth;
			}
			tk2dTextMesh[] textSprs = obj.GetComponentsInChildren<tk2dTextMesh>();
			foreach(var spr in textSprs){
				spr.SortingOrder = depth;
			}

			if(obj.GetComponent<tk2dSprite>() != null)
				obj.GetComponent<tk2dSprite>().SortingOrder = depth;
		}
	}
	
	public void SetDisableObject(){
		ShowObject(selectedObj, false);
	}
	
	public void SetActiveArrow(GameObject arrow){
		ShowObject(arrow, true);
	}
	
	public void SetDisableArrow(){
		
		currentArrow.SortingOrder = 0;
	}
}
}
