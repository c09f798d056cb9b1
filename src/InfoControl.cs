/*
 * Every frame, hides all child Renderers while the world Y rotation is strictly between 90 and 270
 * degrees, and shows them otherwise. At 180 they are hidden, and at exactly 90 they show.
 */
using UnityEngine;

public class InfoControl : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (transform.eulerAngles.y > 90 &&
            transform.eulerAngles.y < 270)
        {
            foreach (Renderer render in transform.GetComponentsInChildren<Renderer>())
            {
                render.enabled = false;
            }
        }
        else
        {
            foreach (Renderer render in transform.GetComponentsInChildren<Renderer>())
            {
                render.enabled = true;
            }
        }
    }
}
