/*
 * On Awake, records which 2D collider is on the object (polygon, box or circle) in type and keeps
 * a reference to it. It then destroys that component and disables collider2D. Destroy takes effect
 * at the end of the frame, so the stored reference and collider2D still reach the component during
 * Awake. If several collider kinds are present, the last one checked sets type: circle over box
 * over polygon.
 */
using UnityEngine;

public class SpritData : MonoBehaviour 
{
	public static int Polygon = 0;
	public static int Box = 1;
	public static int Circle = 2;
	public tk2dSprite    sprite;
	public Vector2[]    path;
	public PolygonCollider2D    poly;
	public BoxCollider2D    box;
	public CircleCollider2D    circle;
	public int  type;
	    
    void Awake() 
	    { 
	    	if(GetComponent<PolygonCollider2D>()) 
			    { 
			    poly = this.transform.GetComponent<PolygonCollider2D>();		
			    type = Polygon; 
			    Destroy(GetComponent<PolygonCollider2D>());
			    this.collider2D.enabled = false; 
			    } 
			    if(GetComponent<BoxCollider2D>()) 
			    { 
			    box = this.transform.GetComponent<BoxCollider2D>();		
			    type = Box; 
			    Destroy(GetComponent<BoxCollider2D>()); 
			    this.collider2D.enabled = false; 
			    } 
			    if(GetComponent<CircleCollider2D>()) 
			    { 
			    circle = this.transform.GetComponent<CircleCollider2D>();		
			    type = Circle; 
			    Destroy(GetComponent<CircleCollider2D>()); 
			    this.collider2D.enabled = false; 
		    }
		    
	   }
}
