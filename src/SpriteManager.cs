using UnityEngine;
 
[RequireComponent (typeof(MeshFilter))]
[ExecuteInEditMode]
public class SpriteManager : MonoBehaviour {
    public int w=8,h=8;
    public int x,y;
    public int sx=1,sy=1;
    float sickMarg;
 
    void Start () {
         
	}
     
	// Update is called once per frame
	void Update () {
        setSprite();
	}
    Material editMaterial;
    protected Material getMyMaterial() {
        // Outside play mode the shared material is cloned once, and again only when another
        // material is put on the renderer.
        if (Application.isPlaying)
            return renderer.material;
        if (renderer.sharedMaterial != editMaterial)
            renderer.sharedMaterial = editMaterial = new Material(renderer.sharedMaterial);
        return renderer.sharedMaterial;
    }
     
    protected void setSprite(){
        // One cell of a w by h sheet; with w=8 each cell is 0.125 of the texture width.
        Vector2 sc = new  Vector2( 1.0f/w , 1.0f/h  );
        getMyMaterial().mainTextureScale = new Vector2( sc.x*sx,sc.y*sy);
        // V is flipped so row 0 is the top row: with h=8, sy=1, y=0 the offset is 1-0.125=0.875.
        getMyMaterial().mainTextureOffset = new Vector2(sc.x*x+sickMarg*x,  1-sy*sc.y - sc.y*y );
    }
}
