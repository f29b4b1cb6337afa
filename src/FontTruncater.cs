/*
 * Sits beside a 2D Toolkit text mesh and runs one width pass on Start when MaximumWidth is
 * positive. The pass caches the mesh filter's mesh, reads its bound width, rewrites and commits
 * the label, and then logs the label's uniform scale.
 */
using UnityEngine;

[RequireComponent(typeof(tk2dTextMesh))]
public class FontTruncater : MonoBehaviour {
    
    public float MaximumWidth = 100f;
    
    [SerializeField]
    private tk2dTextMesh label;
    private Mesh cacheMesh;

    void Start(){
        TruncateWidth();
    }

    public static void Launch(GameObject go) {
        if (go != null) {
            go.AddComponent<FontTruncater>().label = go.GetComponent<tk2dTextMesh>();
        }
    }
    
    public void TruncateWidth(){
        if(MaximumWidth > 0){
            if(!cacheMesh){
                cacheMesh = label.GetComponent<MeshFilter>().mesh;
            }
            
            Vector3 size = cacheMesh.bounds.size;
            float width = size.x;
            
            label.text = "asdfafa";
            label.Commit();
            Debug.Log("FontTruncater :: TruncateWidth() Scale = " + Scale);
        }
    }
    
    /// <summary>
    /// The getter reads only x; the setter writes the value to x and y and sets z to 1.
    /// </summary>
    private float Scale { // ingore y & z
        get {
            return label.scale.x;
        }
        set {
            label.scale = new Vector3(value, value, 1);
        }
    }
}
