/*
 * Spawns one voodooObject at a random point inside an ellipse centred on this zone, with the
 * ellipse size chosen by the object's name. Its Start runs when HeadVoodoo first enables the
 * component, so each enabled zone produces one circle. A name that the switch does not match
 * spawns nothing.
 */
using UnityEngine;

public class VooduGeneration : MonoBehaviour
{
    public GameObject voodooObject;
    public GameObject headVoodoo;

    public bool generation;

    // Start is called before the first frame update
    void Start()
    {
        generation = true;
        switchPositions();
    }

    private void switchPositions()
    {
        switch (gameObject.name)
        {
            case "LeftHand":
                Vector3 newLeftHand;

                // Picks x first, then bounds y by the ellipse x²/0.25 + y²/0.0225 ≤ 1, which has
                // half-widths 0.5 and 0.15. Example: x = 0.3 gives sqrt((1 - 0.36) * 0.0225) =
                // 0.12, so y lies in [-0.12, 0.12]; at x = ±0.5 the bound is 0.
                newLeftHand.x = Random.Range(-0.50f, 0.50f);
                newLeftHand.y = Random.Range(-Mathf.Sqrt((1 - (newLeftHand.x * newLeftHand.x / 0.25f)) * 0.0225f), Mathf.Sqrt((1 - (newLeftHand.x * newLeftHand.x / 0.25f)) * 0.0225f));
                newLeftHand.z = 0;

                // The offset is added to the zone's world position; the rotation is copied to the
                // spawned object, but the offset itself is not rotated.
                newLeftHand = newLeftHand + transform.position;
                Instantiate(voodooObject, newLeftHand, transform.rotation);
                break;
            case "RightHand":
                Vector3 newRightHand;
                newRightHand.x = Random.Range(-0.50f, 0.50f);
                newRightHand.y = Random.Range(-Mathf.Sqrt((1 - (newRightHand.x * newRightHand.x / 0.25f)) * 0.0225f), Mathf.Sqrt((1 - (newRightHand.x * newRightHand.x / 0.25f)) * 0.0225f));
                newRightHand.z = 0;

                newRightHand = newRightHand + transform.position;
                Instantiate(voodooObject, newRightHand, transform.rotation);
                break;
            case "LeftFoot":
                Vector3 newLeftFoot;
                // Feet use the same ellipse turned upright: y is drawn first over ±0.5, and x is
                // bounded to ±0.15 at the centre.
                newLeftFoot.y = Random.Range(-0.50f, 0.50f);
                newLeftFoot.x = Random.Range(-Mathf.Sqrt((1 - (newLeftFoot.y * newLeftFoot.y / 0.25f)) * 0.0225f), Mathf.Sqrt((1 - (newLeftFoot.y * newLeftFoot.y / 0.25f)) * 0.0225f));
                newLeftFoot.z = 0;

                newLeftFoot = newLeftFoot + transform.position;
                Instantiate(voodooObject, newLeftFoot, transform.rotation);
                break;
            case "RightFoot":
                Vector3 newRightFoot;
                newRightFoot.y = Random.Range(-0.50f, 0.50f);
                newRightFoot.x = Random.Range(-Mathf.Sqrt((1 - (newRightFoot.y * newRightFoot.y / 0.25f)) * 0.0225f), Mathf.Sqrt((1 - (newRightFoot.y * newRightFoot.y / 0.25f)) * 0.0225f));
                newRightFoot.z = 0;
                
                newRightFoot = newRightFoot + transform.position;
                Instantiate(voodooObject, newRightFoot, transform.rotation);
                break;
            case "Boody":
                Vector3 newBoody;
                newBoody.x = Random.Range(-0.75f, 0.75f);
                // Half-widths are 0.75 across and 0.9 up, since 0.5625 is 0.75 squared; at x = 0,
                // y spans ±0.9.
                newBoody.y = Random.Range(-Mathf.Sqrt((1 - (newBoody.x * newBoody.x / 0.5625f)) * (0.9f * 0.9f)), Mathf.Sqrt((1 - (newBoody.x * newBoody.x / 0.5625f)) * (0.9f * 0.9f)));
                newBoody.z = 0;
                
                newBoody = newBoody + transform.position;
                Instantiate(voodooObject, newBoody, transform.rotation);
                break;
            case "Head":
                Vector3 newHead;
                newHead.x = Random.Range(-0.8f, 0.8f);
                // The head ellipse is wide and flat, with half-widths 0.8 and 0.4.
                newHead.y = Random.Range(-Mathf.Sqrt((1 - (newHead.x * newHead.x / (0.8f * 0.8f))) * (0.4f * 0.4f)), Mathf.Sqrt((1 - (newHead.x * newHead.x / (0.8f * 0.8f))) * (0.4f * 0.4f)));
                newHead.z = 0;
                
                newHead = newHead + transform.position;
                Instantiate(voodooObject, newHead, transform.rotation);
                break;
            default:
                break;
        }
    }
    // Update is called once per frame
    void Update()
    { 
    }
}
