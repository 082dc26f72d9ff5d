using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows one image per pin left; seven slots are always indexed.
/// </summary>
public class voodooCanvasIgl : MonoBehaviour
{
    public GameObject[] images;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        for(int i = 0; i < 7; i++)
        {
            // With countOfIgls 3, slots 0 to 2 stay visible and 3 to 6 turn transparent.
            if (i > HeadVoodoo.countOfIgls - 1)
            {
                images[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            }
            else
            {
                images[i].GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            }
        }
    }
}
