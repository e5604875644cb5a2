using UnityEngine;

/// <summary>
/// Pool setup moves from Awake to Start so fields assigned right after AddComponent are in place
/// before the base setup reads them.
/// </summary>
public class ObjectPool : BetterObjectPool {

	public override void Awake () {
	}
	
    public void Start()
    {
        base.Awake();
    }
	// Update is called once per frame
	public override void Update () {
        base.Update();
	}
}
