using UnityEngine;

/// <summary>
/// Per-object data of a draggable item or tool: its id and group, its button and parts, whether it can
/// be dragged, and the local position it started at.
/// </summary>
public class ObjManager : MonoBehaviour
{
    public int myID;
    public int myGroup;
    public GameObject btn;
    public GameObject[] myParts;
    public bool isDragable;
    public Vector3 myStartPos;

    void Awake()
    {
        myStartPos = transform.localPosition;
    }
}
