using UnityEngine;

public class MenuBoard : MonoBehaviour {


    protected void Awake()
    {
        // Each board frees unreferenced assets as it awakes.
        Resources.UnloadUnusedAssets();
        Camera mainCam = GameObject.FindGameObjectWithTag("MainCamera").camera;
    }


    // Use this for initialization
    protected void Start()
    {
        // Menus need normal time, whatever timeScale was before.
        Time.timeScale = 1;
    }

    // Update is called once per frame
    protected void Update()
    {

    }



    
}
