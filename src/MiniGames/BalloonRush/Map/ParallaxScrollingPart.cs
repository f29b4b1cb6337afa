/*
 * Holds alternative artwork pieces for one looping background slot and shows one at a time. Awake
 * collects the children that have a renderer. SwitchPart advances which piece comes next, and
 * OnRespawn, called when the slot is recycled, activates that piece and hides the previous one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MiniGames.BalloonRush.Map
{
public class ParallaxScrollingPart : MonoBehaviour{
    
    List<Transform> pieces;
    Transform activePart;
    Transform nextPart;

    int nextIndex = 0;
    int prevIndex = 1;
    int count=0;

    public Transform PSPTransform
    {
        get { return activePart; }
    }

    public Renderer PSPRenderer
    {
        get { return activePart.renderer; }
    }

    void Awake ()
    {
        pieces = new List<Transform>();
        count = transform.childCount;
        for (int i = 0; i < count; i++)
        {
            Transform tr = transform.GetChild(i);
            if (tr.renderer != null)
            {
                pieces.Add(tr);
            }
        }
        count = pieces.Count;

        OnRespawn();
	}

    public void SwitchPart()
    {
        if (count > 1)
        {
            prevIndex = nextIndex;
            // With two pieces, the indexes go from 0,1 to 1,0 and back, so each switch swaps the
            // visible piece at the next respawn.
            nextIndex = (nextIndex+1) % count;
        }
    }

    public void ResetParts()
    {
        nextIndex = 0;
        prevIndex = 1;
    }

    public void OnRespawn()
    {
        activePart = pieces[nextIndex];
        if (count > 1)
        {
            activePart.gameObject.SetActive(true);
            pieces[prevIndex].gameObject.SetActive(false);
        }
    }

    public bool IsFirstPart()
    {
        return nextIndex == 0;
    }

}
}
