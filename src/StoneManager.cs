using UnityEngine;

public class StoneManager : MonoBehaviour
{
	//Now that's some Elektrik!
	private const int EXPIRE = 3;
	//lifetime of charged surface
	private const int CAPAB = 3;
	// capabilities for coloring
	private int myCap;
	//final capability value
	public Transform leftFloor;
	public Transform rightFloor;

	private StoneManager rStone;
	private StoneManager lStone;
	private int vis;
	private int isPress;

	private AnimationHelper ah;

	//Getter and Setter for Vissibility

	public int Visible
	{
		get
		{
			return vis;
		}
		set
		{
			// Only a rise spreads, and each neighbour gets one less, so a pressed stone lights 3,
			// 2, 1 outward and the chain stops at a neighbour already as high.
			if(value > vis)
			{
				vis = value;
				//Next ELEKTRIK :D
				if(rStone != null)
					rStone.Visible = vis - 1;
				if(lStone != null)
					lStone.Visible = vis - 1;
			}
		}
	}
	// Use this for initialization
	void Start ()
	{
		ah = GetComponent<AnimationHelper>();
		// myCap is a random whole number from 0 to 3.
		myCap = (int)(Random.value * (CAPAB + 1 - 0.0001f));
			
		if(rightFloor != null)
			rStone = rightFloor.GetComponent<StoneManager>();
		if(leftFloor != null)
			lStone = leftFloor.GetComponent<StoneManager>();
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isPress > 0)
			Visible = CAPAB;
	}

	void LateUpdate()
	{
		setLight(vis);
		// The light is rebuilt every frame, so stones stay lit only while something presses on
		// them.
		vis = 0;
	}

	protected void setLight(int v)
	{
		ah.AnimateSprite(4,4,myCap,v,1,1);
	}

	//PRESS TESTS
	void OnTriggerEnter(Collider other)
	{
			// A counter is used so overlapping colliders keep the stone pressed until every one
			// has left.
			isPress++;
	}

	void OnTriggerExit(Collider other)
	{
			isPress--;
	}
}
