// Stand-in for the GUI animator plug-in's GAui component: instead of sliding a panel it keeps whether
// the panel is in or out; MoveIn also shows the panel's GameObject.
using UnityEngine;

public class GAui : MonoBehaviour
{
    public bool isIn;

    public void MoveIn()
    {
        gameObject.SetActive(true);
        isIn = true;
    }

    public void MoveOut()
    {
        isIn = false;
    }

    // Puts the panel back at its start, out of the screen.
    public void Reset()
    {
        isIn = false;
    }
}
