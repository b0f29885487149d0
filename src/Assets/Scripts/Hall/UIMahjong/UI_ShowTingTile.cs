/*
 * Builds a row of tile cells inside the "Container" grid, each showing a tile sprite, a reward
 * number and a count. Show finds the tile asset for a type and TypeID through TilesAssetManager.
 * It then takes a pooled cell, or clones the hidden template, and fills its three children. Last,
 * it repositions the grid and resizes the grid widget to fit the cells shown. Clear hides all
 * cells, rewinds the pool index and hides the panel. Awake hides the template and the panel until
 * the first Show.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UI_ShowTingTile : MonoBehaviour {
    UIGrid grid;
    public UIGrid Grid
    {
        get
        {
            if (grid == null) {
                grid = transform.Find("Container").GetComponent<UIGrid>();
            }
            return grid;
        }
    }

    GameObject item;
    public GameObject Item
    {
        get
        {
            if (item == null) {
                item = transform.Find("Container/Item").gameObject;
            }
            return item;
        }
    }

    private List<GameObject> clone = new List<GameObject>();
    private List<GameObject> show = new List<GameObject>();
    private int cloneIndex;

    public void Show(TileType type, int TypeID, int reward, int count)
    {
        gameObject.SetActive(true);
        Debug.Log("牌的类型:" + type + "TypeID:" + TypeID + "番:"+ reward + "张:" + count);
        Tile tile = null;
        // Linear search of the type's tile assets for the first matching TypeID. If none matches,
        // no cell is added, but the panel stays active from the earlier SetActive.
        foreach (Tile item in TilesAssetManager.Instance.Tiles[type].tileAssets) {
            if (item.TypeID == TypeID) {
                tile = item;
                break;
            }
        }

        if (tile != null) {
            gameObject.SetActive(true);
            GameObject cell;
            // Cells made earlier are reused from index 0 after each Clear, and new cells are
            // cloned only when the pool is used up.
            if (cloneIndex < clone.Count) {
                cell = clone[cloneIndex];
            }
            else {
                cell = Instantiate(Item, Grid.transform);
                cell.transform.localScale = Vector3.one;
                clone.Add(cell);
            }
            cell.transform.Find("Tile").GetComponent<UISprite>().spriteName = tile.Sprite;
            cell.transform.Find("LabelReward").GetComponent<UILabel>().text = reward.ToString();
            cell.transform.Find("LabelTile").GetComponent<UILabel>().text = count.ToString();
            cloneIndex++;
            cell.SetActive(true);
            show.Add(cell);
            Grid.Reposition();
            // The width covers the cells shown since the last Clear. For example, three cells with
            // a cellWidth of 80 give 240.
            Grid.GetComponent<UIWidget>().width = Mathf.RoundToInt(cloneIndex * Grid.cellWidth);
        }
    }

    internal void Clear() {
        Debug.Log("我是清空本地玩家的策略函数+++++");
        foreach (GameObject item in show) {
            item.SetActive(false);
        }
        show.Clear();
        cloneIndex = 0;
        gameObject.SetActive(false);
    }

    void Awake() {
        Item.SetActive(false);
        gameObject.SetActive(false);
    }
}
