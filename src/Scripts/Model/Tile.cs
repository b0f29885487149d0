/*
 * Holds a tile's serialized type, type ID, ID and sprite name, and chooses its render layer again
 * whenever it is reparented.
 */
using UnityEngine;

public class Tile : MonoBehaviour
{
    [SerializeField]
    TileType type;
    [SerializeField]
    int typeID;
    [SerializeField]
    int id;
    [SerializeField]
    bool isClone = false;
    [SerializeField]
    string sprite;


    public TileType Type { get => type; }
    public int TypeID { get => typeID; }
    public int ID { get => id; }
    public string Sprite { get => sprite; }

    public void SetID(int _id)
    {
        id = _id;
    }

    public void IsClone()
    {
        isClone = true;
    }

    /// <summary>
    /// Under a goal root only clones switch to NoLight. Elsewhere, unless the tile is highlighted,
    /// the layer comes from the nearest ATileRoot's GetLayer, or from the parent when there is no
    /// root.
    /// </summary>
    void OnTransformParentChanged()
    {
        var root = GetComponentInParent<ATileRoot>();
        if (root is TileRootGoal)
        {
            if (isClone)
            {
                gameObject.layer = LayerMask.NameToLayer("NoLight");
            }
        }
        else if (!TilesAssetManager.Instance.IsHighlighting(this))
        {
            if (root != null)
                gameObject.layer = root.GetLayer(this);
            else
                gameObject.layer = transform.parent.gameObject.layer;
        }
    }
}
