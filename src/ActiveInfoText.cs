using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the info text of the assigned pool, rewritten every frame.
/// </summary>
public class ActiveInfoText : MonoBehaviour {
    Text myText;

    public BetterObjectPool currentPool;


	// Use this for initialization
	void Awake () {
        // Needs a Text on the same object, and currentPool must be set before the first Update or
        // it throws.
        myText = this.GetComponent<Text>();

	}

    void Start()
    {
        
    }
	
	// Update is called once per frame
	void Update () {
        myText.text = currentPool.GetInfoText();
	}
}
