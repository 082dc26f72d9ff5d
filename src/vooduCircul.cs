/*
 * Marks a circle as pierced when the needle named Igla overlaps it while the mouse button is held
 * on that needle.
 */
using UnityEngine;

public class vooduCircul : MonoBehaviour
{
    public bool complite = false;
    public Sprite turnOn;
 
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.name == "Igla") {
            if ((complite == false) && (HeadVoodoo.timeOn))
            {
                // Tells the needle that it is over a circle, so its next click sets mouseDown;
                // OnTriggerExit2D clears this flag.
                other.GetComponent<vooduIgla>().mouseOnCircul = true;
                if (other.GetComponent<vooduIgla>().mouseDown == true)
                {
                    complite = true;
                    GetComponent<SpriteRenderer>().sprite = turnOn;
                    GetComponent<Animation>().Play();
                    // Records the hit in the first empty slot of the HeadVoodoo instance, so hits
                    // fill arrayOfVoodoo from index 0 whichever circle was pierced. The complite
                    // flag stops a circle from counting twice.
                    for (int i = 0; i < 6; i++)
                    {
                        if (GameObject.Find("Voodoo(Clone)").GetComponent<HeadVoodoo>().arrayOfVoodoo[i] == 0)
                        {
                            GameObject.Find("Voodoo(Clone)").GetComponent<HeadVoodoo>().arrayOfVoodoo[i] = 1;
                            break;
                        }
                    }
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.name == "Igla")
        {
            other.GetComponent<vooduIgla>().mouseOnCircul = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
