// Stand-in for 2D Toolkit's drop-down menu: each text of ItemList becomes a child item of that name, whose click picks
// it; picking an item is setting Index, which sends the change to sendMessageTarget.
using System.Collections.Generic;
using UnityEngine;

public class tk2dUIDropDownMenu : MonoBehaviour
{
    public GameObject sendMessageTarget;
    public string SendMessageOnSelectedItemChangeMethodName = "";
    public List<string> ItemList = new List<string>();

    int index;
    public int Index
    {
        get { return index; }
        set
        {
            if (index == value) return;
            index = value;
            if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnSelectedItemChangeMethodName))
                sendMessageTarget.SendMessage(SendMessageOnSelectedItemChangeMethodName, this, SendMessageOptions.RequireReceiver);
        }
    }

    void Awake()
    {
        for (int i = 0; i < ItemList.Count; i++)
        {
            int picked = i;
            var item = new GameObject(ItemList[i], typeof(BoxCollider), typeof(tk2dUIItem));
            item.layer = gameObject.layer;
            item.transform.SetParent(transform, false);
            item.GetComponent<tk2dUIItem>().OnClick += () => Index = picked;
        }
    }
}
