using UnityEngine;

/// <summary>
/// Empty MonoBehaviour; attaching it adds no behaviour.
/// </summary>
public class HUDFPS : MonoBehaviour {
	
}
