using UnityEngine;

/// <summary>
/// Adds nothing to ManipulationBox yet; both overrides only forward to the base.
/// </summary>
public class BagCoin : ManipulationBox {
	
	// Use this for initialization
	public override void Start () {
		base.Start();
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
	}
}
