/*
 * Declares six abstract methods named after Unity callbacks; the class does not derive from
 * MonoBehaviour, so Unity never invokes them itself.
 */
using UnityEngine;

public abstract class BaseMonoBehaviours 
{
    public abstract void Update();
    public abstract void Awake();
    public abstract void Start();
    public abstract void LateUpdate();
    public abstract void FixedUpdate();
    public abstract void OnGUI();
}
