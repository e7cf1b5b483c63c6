using UnityEngine;

/// <summary>
/// A cell of the world map grid that MapBlockCreate lays out; named after its tile id.
/// </summary>
public class CellControl : MonoBehaviour
{
    public virtual void Init()
    {
    }

    public virtual void SetMapBlock()
    {
    }

    public virtual void SetSelected()
    {
    }
}
