using UnityEngine;

public class cape : MonoBehaviour {
	public GameObject target;
	private Vector3 tarPos;
	private Vector3 thisPos;
	private float distance;
	public float maxDistance;
	
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
		tarPos = target.transform.position;
		thisPos = transform.position;

		distance = Vector3.Distance( tarPos, thisPos );

		if(distance > maxDistance)
		{

		}
	}
}
