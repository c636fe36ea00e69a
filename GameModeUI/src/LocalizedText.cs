/*
 * Sets the label's text once at start from the term for key.
 */
using UnityEngine;

public class LocalizedText : MonoBehaviour {

	public string key;

	// Use this for initialization
    void Start()
    {


        this.GetComponent<UILabel>().text = TermModel.GetTermFromKey(key);


    }
}
