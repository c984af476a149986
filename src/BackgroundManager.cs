using UnityEngine;

public class BackgroundManager : MonoBehaviour {
	public Texture [] textures; //what it says on the tin
	public Transform plane;
	public int[] offsets; //array ints referencing transform index that need parallax offset
	private Transform [] planes; //parrarel. these pass pawww
	private float planeFraction; //fraction of background constant for each backdrop layer
	private float planeDis = .01f; //hack implmented with .01 z offsets but works pretty good.
	private float planeHeight = 3.5f; //height of background
	private float planeHeightForest = 3.8f; //height of forest background
	private float planeWidth = 7; //wd of background
	private float offsetSpeed = .05f; //parrarel background scroll coefficient
	private const string CLOUDS_NAME = "CloudsManager"; //hack. this is the name of the cloud clone.
	private float cldTimeBuf = 0; //need buffer for create cloud deley
	private float nextCldDis = 2; //next distance til trigger cloud creation
	private const float CLD_SPACE = 2;
	private const float CLD_SIZE = 2;
	private const float CLD_SPD_TOL = .01f;
	private const float CLD_SPW_TOL = 1;
	private const float CLD_X_FRAME = 20;
	public bool fixFirst; //tag to fix first parallax layer.
	public bool allDiffuse; //this is a tag used in forest. 
	public Material diffMat; //use it for forest background.
	public Texture [] clouds; //hack. only used with cloud manager.
	private Vector3 camPos; //where the camera holding us was last frame

	void Start () {
		// Each layer's parallax share; the eight tenths total for levels above 40 slows all
		// layers.
		if (textures.Length != 0) planeFraction = Application.loadedLevel > 40 ? .8f / textures.Length : 1.0f/ textures.Length;
		// Centres the backdrop above the parent: half the plane height plus a level-dependent
		// nudge minus 1.5.
		transform.position = new Vector3 (transform.position.x, transform.parent.transform.position.y + (Application.loadedLevel > 40 ? planeHeightForest : planeHeight) * .5f + (Application.loadedLevel > 39 ? -.19f : .2f) - 1.5f, transform.position.z);
		// we do this as a hack to align both the forest and garden backgrounds at same height. There are block offsets that make this necessary.
		planes = new Transform [textures.Length];
		for(int i = 0; i < planes.Length; i ++) {  //the textures enumerate according to the number and layers desired for parallax effect
			if(textures[i] != null) {
				// Each layer sits planeDis further back on z so later textures draw behind earlier
				// ones.
				planes[i] = (Transform) Instantiate(plane, new Vector3(transform.position.x, transform.position.y, transform.position.z + i * planeDis), Quaternion.identity); //instantiate background layers
				planes[i].localScale = new Vector3(planeWidth, Application.loadedLevel > 40 ? planeHeightForest : planeHeight, 1); //texture covered planes scale differently from cloud planes
				// The last layer always takes diffMat; with allDiffuse every layer does.
				if(allDiffuse || i == planes.Length - 1) {
					planes[i].renderer.material = diffMat;
				}
				planes[i].renderer.material.mainTexture = textures[i]; //simple texture call for planes in textures array
			}
			else {
				// A null texture slot makes an empty holder whose name marks it as a cloud layer
				// for Update.
				planes[i] = new GameObject().transform; 
				planes[i].name = CLOUDS_NAME; //cloud management
				planes[i].position =new Vector3(transform.position.x, transform.position.y, transform.position.z + i * planeDis);
				cloudStart(planes[i]);
			}
			planes[i].parent = transform;
		}
		camPos = transform.parent.position;
	}
	
	void Update () {
		updatePos(transform.parent.position - camPos); //parallax for the camera move
		camPos = transform.parent.position;
		// Every index in offsets must point to a textured plane, since cloud holders have no
		// renderer; nearer layers, with lower index, scroll faster.
		for(int i = 0; i < offsets.Length; i ++) //this implementation was originally designed for the jungle level... quite literally all planes moved fraction to background. Easier to make tag system.
			planes[offsets[i]].renderer.material.mainTextureOffset += new Vector2(Time.deltaTime * offsetSpeed * (textures.Length - offsets[i]) * planeFraction, 0);
		//Check to see if we're a cloud plane, call manager in plane index if we are.
		for(int i = 0; i < planes.Length; i ++) if(planes[i].name == CLOUDS_NAME) cloudClock(planes[i]);
	}

	public void cloudClock(Transform cm) {
		// The buffer grows with time scaled by offsetSpeed, so at 0.05 per second a gap of 2 takes
		// about 40 seconds.
		cldTimeBuf += Mathf.Abs(Time.deltaTime * -offsetSpeed); //buffer time
		//when buffer exceeds random time to next xyz cloud distances, a new cloud is generated in random place relative to main cloud manager in a holder
		if(cldTimeBuf > nextCldDis) {
			// New clouds spawn 10 units right of the holder, the same edge cloudStart fills from.
			createCloud(cm, 10);
			cldTimeBuf = 0;
			//random distance to next cloud
			nextCldDis = CLD_SPACE + Random.value * CLD_SPW_TOL;
		}
	}

	public void cloudStart(Transform cm) {
		//instantiate first round of clouds randomly 
		for(float i = 10; i > -10; i -= CLD_SPACE + Random.value * CLD_SPW_TOL) createCloud(cm, i);
	}

	public void createCloud(Transform cm, float x) {	
		Transform c = (Transform) Instantiate(plane, Vector3.zero, Quaternion.identity);
		c.parent = cm;
		c.localScale = new Vector3(CLD_SIZE, CLD_SIZE, 1);
		// Vertical spread uses planeHeight even on forest levels; the offset stays from 0 to 0.75
		// above the holder.
		c.position = new Vector3(cm.position.x + x, cm.position.y + Random.value * (planeHeight - CLD_SIZE) * .5f, cm.position.z);
		//random cloud image from set
		c.renderer.material.mainTexture = clouds[(int) ((Random.value * clouds.Length) - .0001f)];
		//Cloud manager used to maintain x properties of the cloud.
		CloudManager cl = c.gameObject.AddComponent<CloudManager>();
		cl.b = -10; //a little hack that handles time transitions between them not too well.
	}

	public void updatePos(Vector3 pos) {
		for (int i = 0; i < planes.Length; i++) {
			if( i == 0 && fixFirst){
				planes[i].position = new Vector3(planes[i].position.x, planes[i].position.y - pos.y * 2, planes[i].position.z); //implemenation for camera height change.
			}
			else{ 
				// Vertical shift is scaled by the layer's depth share: with 4 textures and
				// fraction 0.25, layer 0 moves by pos.y and layer 3 by a quarter.
				planes[i].position = new Vector3 (planes[i].position.x, planes[i].position.y - pos.y * (planeFraction * (planes.Length - i)), planes[i].position.z);
			}
			float pos_x = pos.x * (planeFraction * (planes.Length - i));
			// Textured layers scroll through texture offset in plane widths; cloud holders move
			// their transform instead.
			if(textures[i] != null) {
				planes[i].renderer.material.mainTextureOffset += new Vector2 (pos_x / planeWidth, 0);
			} else {
				planes[i].position = new Vector3 (planes[i].position.x - pos_x, planes[i].position.y, planes[i].position.z);
			}
		}
	
	}
}
