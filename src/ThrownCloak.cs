using UnityEngine;

/// <summary>
/// Empty component: has no behaviour.
/// </summary>
public class ThrownCloak : MonoBehaviour
{

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
