using UnityEngine;
using System.Collections.Generic;

public class FingerGame : MonoBehaviour {
	
	public float buttonPosition;	//камера, позиция предметов
	public float safePosition = 3f; // позиция пальца вне экрана
	public Camera camera; //виртуальная камера
	private bool justClicked; //первый кадр касания
	private bool isBusy; //значимый для игры объект, проще найти вручную
	private bool isTouched; //касается ли пальцем
	private string currentTag; //тег объекта, в который попали
	GameObject currentObject; //объект, в который попали
	private int reflexTime = 4; //время на реакцию, необходимое для проведения селекта
	private int reflexBuf = 4; //буфер на реакцию
	private float moveForce = 30f; // действующая сила
	private float touchMargin = 0.25f; // отступ между пальцем и шариком
	
	/// <summary>
	/// Declared but never assigned in this class.
	/// </summary>
	static Dictionary<string,int> ao;
	
	void Start () {
		// Parked at safePosition in z so the finger touches nothing until pressed.
		transform.position = new Vector3(transform.position.x, transform.position.y, safePosition);
	}
	
	void Update () {
		if(Input.GetMouseButtonDown(0)) 
			isTouched = true;//коснулся пальцем

		if(isTouched)
		{
			// Follows the pointer at depth buttonPosition, where the objects are.
			Vector3 finger = camera.ScreenToWorldPoint( new Vector3(Input.mousePosition.x, Input.mousePosition.y, buttonPosition));
			transform.position = new Vector3(finger.x, finger.y, buttonPosition);
			// For reflexTime+1 frames after press the finger only tracks, letting OnTriggerEnter
			// pick a target first.
			if(!isBusy)//проведение 
			{
				reflexBuf--;
				if(reflexBuf < 0)//реакция прошла
				{
					isBusy = true;
				}
			}
			else{
				manipulationFunction();
			}
		}
		
		// Release parks the finger and resets the delay and target tag for the next press.
		if(Input.GetMouseButtonUp(0))
		{
			transform.position = new Vector3(transform.position.x, transform.position.y, safePosition);
			isTouched = false;
			isBusy = false;
			reflexBuf = reflexTime;
			currentTag = null;
		}
	}

	void OnTriggerEnter(Collider other) {
		// The target is fixed once the finger is busy; later contacts are ignored.
		if(!isBusy)
		{
			currentTag = other.tag; //тег объекта, с которым происходит взаимодействие
			currentObject = other.gameObject; //сам объект
			justClicked = true; //первый кадр а.к.а. сделали клик
		}
	}
	
	//манипуляции
	private void manipulationFunction(){
		switch(currentTag)
		{
		case "manipulatebox":
			leftRightMove();
			break;
		case "manipulatewheel":
			float xx = currentObject.transform.position.x;
			float yy = currentObject.transform.position.y;
			float x = transform.position.x; //точка касания
			float y = transform.position.y;
			
			// Angle in radians from the wheel centre to the finger; the wheel is set to point at
			// it.
			float currentAngle = Mathf.Atan2(y-yy, x-xx);
			
            currentObject.transform.rotation = Quaternion.identity;
            currentObject.transform.Rotate(0, 0, currentAngle * 180 / Mathf.PI);
			Debug.Log(currentAngle * 180 / Mathf.PI);
			
			break;
		default:
			Debug.Log("Screen");
			break;
		}
		// Cleared after the first manipulation so hanger clicks count once per touch.
		justClicked = false;
	}
	
	private void leftRightMove()
	{
		Debug.Log(currentTag);
		if(justClicked && currentObject.GetComponent("ManipulateHanger") as ManipulateHanger)
		{
			(currentObject.GetComponent("ManipulateHanger") as ManipulateHanger).clicked();
		}
		
		if(currentObject)
		{
			// Dead zone of touchMargin on each side; inside it no force is applied.
			if(currentObject.transform.position.x + touchMargin < transform.position.x)
			{
				//двигаем вправо
				currentObject.rigidbody.AddForce(Vector3.right * moveForce);
			}
			if(currentObject.transform.position.x - touchMargin > transform.position.x)
			{
				//двигаем влево
				currentObject.rigidbody.AddForce(-Vector3.right * moveForce);
			}
		}
	}
}
