/*
 * Closes deactivates the GameObject that holds this component.
 */
using UnityEngine;

public class CloseTanchuang : MonoBehaviour {
    public void Closes()
    {
        this.gameObject.SetActive(false);
    }
}
