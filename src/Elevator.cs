using UnityEngine;

public class Elevator : SceneObject {
	/// <summary>
	/// 0 puts the lift's bottom on top of floor 0, 1 on top of floor 1; values outside extrapolate.
	/// </summary>
	private float position = 0; //положение платформы на линии подъема (от 0 до 1)
	public bool inMove = false;
	public Transform[] flors; //этажи
	private float moveTimeDelay = 2.0f;
	[HideInInspector()]
	public float bufTime = 3.0f;
	//устанавливает положение платформы на высоте этажей (от 0 до 1)
	public float SetPosition {
		get{
			return position; 
		} 
		set{
			position = value;

			// Target y = floor0 top + (floor1 top - floor0 top) * position - (half own height +
			// collider centre offset from pivot), so the collider bottom lands on the line.
			Vector3 newPos = new Vector3(transform.position.x, //x остается без изменений
			                          //     высота первого этажа + расстояние между центрами этажей * кол-во добавляемых высот  +        старое смещение цетра       -      высота, половина / 2         
			                          (flors[1].collider.bounds.center.y+flors[1].collider.bounds.size.y/2.0f - (flors[0].collider.bounds.center.y + flors[0].collider.bounds.size.y/2.0f)) * position -(this.collider.bounds.size.y/2.0f + (this.collider.bounds.center.y - transform.position.y))+ (flors[0].collider.bounds.center.y + flors[0].collider.bounds.size.y/2.0f),
			                          transform.position.z); //z остается без изменений
			
			// Moved by the difference so only y changes.
			transform.Translate(newPos - transform.position);
		}
	}
	
	public override void Update(){
		base.Update();
		// inMove stays true until moveTimeDelay seconds after the last accepted move.
		if(bufTime > moveTimeDelay)
		{
			inMove = false;
		}
		else{
			bufTime += Time.deltaTime;
		}
	}
	
	public bool trySetPosition(float position){
		bool isSet = true;
		Vector3 newPos = new Vector3(transform.position.x, //x остается без изменений
			                          //     высота первого этажа + расстояние между центрами этажей * кол-во добавляемых высот  +        старое смещение цетра       -      высота, половина / 2    
		                                (flors[1].collider.bounds.center.y+flors[1].collider.bounds.size.y/2.0f - (flors[0].collider.bounds.center.y + flors[0].collider.bounds.size.y/2.0f)) * position -(this.collider.bounds.size.y/2.0f + (this.collider.bounds.center.y - transform.position.y))+ (flors[0].collider.bounds.center.y + flors[0].collider.bounds.size.y/2.0f),
			                          transform.position.z); //z остается без изменений
		
		// Refuses to go down while downGround is set or up while upGround is set; a zero move is
		// always accepted.
		if(((newPos - transform.position).y < 0 && downGround) || ((newPos - transform.position).y > 0 && upGround))
		{
			isSet = false;
		}
		else{
			bufTime = 0;
			inMove = true;
		}
		
		return isSet;
	}
}
