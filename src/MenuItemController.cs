/*
 * Holds an integer state for a menu item through GetState and SetState; Open only logs the object
 * it receives when that object is not null.
 */
using UnityEngine;

public class MenuItemController : MonoBehaviour
{
    public int _state = 0;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Open(GameObject _object)
    {
        if (_object != null)
            Debug.Log("Ob " + _object);
    }

    public void StartTimer()
    {

    }
    public void EndTimer()
    {

    }

    public int GetState()
    {
        return _state;
    }
    public void SetState(int i)
    {
        _state = i;
    }
}
