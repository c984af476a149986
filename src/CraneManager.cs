using UnityEngine;

public class CraneManager : MonoBehaviour {
	
	private const float ANGLE_MUL = 500f; // множитель угла поворота колеса
	private const float OFFSET_MUL = 5.5f; // множтель смещения текстуры
	private const float WHEEL_DIS= 0.42f; // дистанция от колеса до машины с платфромой
	
	Transform rope; // трос
	Transform wheel; // колесо троса
	public Transform elevator; // платформа
	
	/// <summary>
	/// The rope's cut height is set once here, so moving the crane later leaves it stale.
	/// </summary>
	private void Awake() { // находим трос и колесо троса, а так же ставим начало среза троса в районе колеса
		foreach(Transform child in transform){
			if (child.name=="crane_rope")
				rope = child;
			else if (child.name=="village_crane_wheel")
				wheel = child;
		}
		foreach(Transform child in elevator){
			if (child.name=="village_rope")
				child.renderer.material.SetFloat("_CutHeight", transform.position.y + WHEEL_DIS);
		}
	}
	
	private void Update () {
		// Rope scroll and wheel spin are both linear in the lift height: 0.1 units up gives 0.55
		// offset and -50 degrees.
		float pos = elevator.position.y;
		rope.renderer.material.mainTextureOffset = new Vector2(0, pos * OFFSET_MUL);
		wheel.rotation = Quaternion.Euler(0, 0, -pos * ANGLE_MUL);
	}
}
