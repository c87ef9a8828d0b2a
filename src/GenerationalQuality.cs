/*
 * Holds inspector settings choosing between destroying an object or switching to a low-quality
 * one; Start does nothing.
 */
using UnityEngine;

public class GenerationalQuality : MonoBehaviour
{
    public enum eReductionType
    {
        eDestroyObject,
        eSwitchObject,
    };

    public eReductionType _reductionType;
    public GameObject pLowQualityObject;

    /********************* Unity's Built In Functions *****************************/
	void Start ()
    {
	}	
}
