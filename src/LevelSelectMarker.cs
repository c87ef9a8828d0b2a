/*
 * Holds the scene that a level-select marker stands for, which LevelSelect uses to check
 * unlocking, find the current level and load.
 */
using UnityEngine;

public class LevelSelectMarker : MonoBehaviour
{
	public DataManager.eScene theScene = DataManager.eScene.eLevel1;

	
}
