/*
 * Sets every child's z rotation from one angle, alternating the sign by child order. On Awake the
 * object reparents itself to its grandparent.
 */
using UnityEngine;

public class GearManager: MonoBehaviour // скрипт для вращения шестерней
{
	private void Awake() { // костыль
		transform.parent = transform.parent.transform.parent;		
	}

	protected float _curAngle;
	public float CurAngle // функция поворота шестернек
	{
		get{ return _curAngle; }
		set{
			bool flag=false;
			_curAngle=value;
			// Each rotation is reset first, so the angle is absolute; the first child gets the
			// negative value.
			foreach(Transform child in this.transform) {
				child.transform.rotation = Quaternion.identity;
				if (flag) {
					flag=false;
					child.transform.Rotate(0,0,CurAngle);
				} else {
					flag=true;
					child.transform.Rotate(0,0,-CurAngle);	
				}
			}
		}
	}
}
