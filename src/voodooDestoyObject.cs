using UnityEngine;

/// <summary>
/// Removes this object once a round has ended.
/// </summary>
public class voodooDestoyObject : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (HeadVoodoo.destroyObj == true) { 
            Destroy(gameObject);
        }
    }
}
