using UnityEngine;

/// <summary>
/// Holds two inspector references and has no behaviour.
/// </summary>
public class IdolUIFloor : MonoBehaviour
{
    public UILabel testLabel;
    public UITexture testTexture;

	// Use this for initialization
	void Start ()
    {
	}
	
	// Update is called once per frame
	void Update ()
    {
    }
}
