/*
 * Shows a row of choices, each a clone of the item template showing up to its child count of
 * tiles. Clicking a clone sends its tile array through onChoose. Each ShowChoose call destroys the
 * previous clones first.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_ShowChoose : MonoBehaviour {
    public GameObject item;
    public GameEvent<int[]> onChoose;
    UIGrid grid;
    /// <summary>
    /// Maps each clone to the tile array it shows, so OnChoose can tell what was clicked.
    /// </summary>
    Dictionary<GameObject, int[]> items = new Dictionary<GameObject, int[]>();
	// Use this for initialization
	private void Awake() {
        this.grid = this.GetComponent<UIGrid>();
        // The template itself stays hidden; only its clones are shown.
        this.item.SetActive(false);
	}
    private void OnChoose(GameObject obj)
    {
        if(this.onChoose!=null&&items.ContainsKey(obj))
        {
            onChoose(items[obj]);
        }
    }
	public void ShowChoose(List<int[]> tiles)
    {
        if ( this.items.Count>0)
        {
            foreach (var keypair in this.items)
            {
                DestroyImmediate(keypair.Key);
            }
            this.items.Clear();
        }
        Debug.Log("----------------------:" + this.items.Count);
        int count = 0;
        for (int i = 0; i < tiles.Count;i++)
        {
            var choice = GameObject.Instantiate(item, transform);
            items.Add(choice, tiles[i]);
            choice.SetActive(true);
            // Holds the current array's length. After the loop it is the last array's length,
            // which sets the cell width for every choice.
            count = tiles[i].Length;
            for (int j= 0; j < choice.transform.childCount;j++)
            {
                if(j<tiles[i].Length)
                {
                    choice.transform.GetChild(j).GetComponent<UISprite>().spriteName = TileTool.GetTile(tiles[i][j]).Sprite;
                }
                else
                {
                    choice.transform.GetChild(j).gameObject.SetActive(false);
                }
            }
            choice.GetComponent<UIGrid>().Reposition();
            // Each tile takes 85 units, so 3 tiles give a width of 255.
            choice.GetComponent<UIWidget>().width = (int)(count * 85f);
            UIEventListener.Get(choice).onClick += OnChoose;
        }
        // If the last array has 3 tiles, each cell is 305 wide; an empty list leaves count at 0
        // and a width of 50.
        grid.cellWidth = count * 85 + 50;
        grid.Reposition();
    }
}
