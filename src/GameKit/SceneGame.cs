/*
 * Drives the visible mahjong table for a round. It finds its dice, turn indicator, tile manager
 * and effect helpers among its children, then turns each game command (new round, deal, flipping a
 * tile, discard, chi, peng, gang, hu) into calls on those helpers. Most commands first point the
 * turn indicator at the acting player, then hand the tile work and the caller's callback to the
 * tile manager. InitNewRound has the most logic of its own: it waits for the declarer's dice
 * click, cuts the wall, and fires the callback only after both the dice and the wall layout report
 * done.
 */
using UnityEngine;
using System.Collections.Generic;
using Melberex;
using Melberex.BoardUI;
using Melberex.Majiang;

public class SceneGame : MonoBehaviour
{
  Dices dices;
  PlayerDirection playerDirection;
  TilesManager tiles;
  public SceneEffect SceneEffect{get{return sceneEffect;}}
  SceneEffect sceneEffect;

  void Start()
  {
    // OnEnable runs before Start, so the TilesManager and SceneEffect found there are already set
    // when the effect helper is handed over here.
    tiles.SceneEffect = sceneEffect;
  }

  void OnEnable()
  {
    // Each helper is looked up only while it is still null, so enabling the object again keeps the
    // components found the first time.
    if (dices == null)
    {
      dices = GetComponentInChildren<Dices>();
    }
    if (playerDirection == null)
    {
      playerDirection = GetComponentInChildren<PlayerDirection>();
    }
    if (tiles == null)
    {
      tiles = GetComponentInChildren<TilesManager>();
    }
    if(sceneEffect==null)
    {
      sceneEffect = GetComponentInChildren<SceneEffect>();
    }
  }


  public void Init()
  {
    Debug.Log("初始化场景");
    dices.Init();
    playerDirection.State = PlayerDirection.Direction.None;
    playerDirection.isPlaying = false;
    sceneEffect.HideAll ();
    tiles.Init();
  }


  public void SetPlayerGender(int playerID, PlayerGender playerGender)
  {
    tiles.players[playerID].PlayerGender = playerGender;
  }

  internal void SetEast(int eastPlayer)
  {
    playerDirection.SetEast(eastPlayer);
  }

 public void InitNewRound(int[] tileIDs, int DeclarerPlayer, GameEvent callback)
  {
    Debug.Log("新一局   庄家:"+ DeclarerPlayer);
    playerDirection.State = PlayerDirection.Direction.None;
    playerDirection.isPlaying = false;
    Debug.Log("关闭特效");
    sceneEffect.HideAll();
    Debug.Log("重新化牌的管理");
    tiles.Init();
    Debug.Log("掷骰子");
    // Everything inside this callback runs only once the declarer's dice click calls back, so the
    // wall is built from that roll's result.
    tiles.players[DeclarerPlayer].ClickDice(new GameEvent(
            () =>
            {
              playerDirection.SetPlayer(DeclarerPlayer);
              List<int> wallTiles = new List<int>(tileIDs);
              // Twice the dice result is cut from the end of the wall and moved to its front with
              // order kept; for a result of 7 and 136 IDs, the last 14 (indices 122 to 135) become
              // indices 0 to 13.
              int cutCount = dices.StartRoll() * 2;
              List<int> cutTiles = wallTiles.GetRange(wallTiles.Count - cutCount, cutCount);
              wallTiles.RemoveRange(wallTiles.Count - cutCount, cutCount);
              wallTiles.InsertRange(0, cutTiles);
              // The wall layout and the dice animation finish independently; each completion sets
              // its own flag, and whichever finishes second invokes the caller's callback.
              bool diceDone = false;
              bool tileDone = false;
              tiles.NewTiles(wallTiles.ToArray(), DeclarerPlayer, new GameEvent(
                    () =>
                    {
                      tileDone = true;
                      if (diceDone && tileDone)
                      {
                        callback();
                      }
                    }
                  ));
              dices.onFinish = new GameEvent(
                    () =>
                    {
                      diceDone = true;
                      if (diceDone && tileDone)
                      {
                        callback();
                      }
                    }
                  );
            }));

    
  }

  /// <summary>
  /// Both overloads copy the sort order into a list and let the player's held-tile root reorder
  /// itself; this one also passes the second type array through to that sort.
  /// </summary>
  internal void TileSort(int playerID, TileType[] typeSort,TileType[]type)
  {
    tiles.players[playerID].tileRootHold.Sort(new List<TileType>(typeSort),type);
   
  }

  internal void TileSort(int playerID, TileType[] typeSort)
  {
    tiles.players[playerID].tileRootHold.Sort(new List<TileType>(typeSort));
  }

  public void DealTiles(int playerID,int[]tilesID,GameEvent callBack)
  {
    tiles.DealTiles(playerID, tilesID,callBack);
  }


  //翻牌
 public void DualTile(int playerID, int tileID, GameEvent callBack)
  {
    playerDirection.SetPlayer(playerID);
    tiles.DualTile(playerID, tileID,callBack);
  }

  public void RemoveHandTile(int playerID, int[] tilesID, GameEvent callBack = null)
  {
    tiles.RemoveHandTile(playerID, tilesID,callBack);
  }

  public  void AddHandTile(int playerID, int[] tilesID, GameEvent callBack = null)
  {
    tiles.AddHandTile(playerID, tilesID,callBack);
  }

 //打牌
 public void DiscardTile(int playerID, int tileID, GameEvent callBack)
  {
    // The indicator is deferred as a callback, so it appears at the discarded tile's position at
    // the moment the tile manager invokes it; tileID is used directly as an index into AllTiles.
    GameEvent showIndicator = new GameEvent(
      () =>
      {
        sceneEffect.Show(SceneEffect.Type.ZhiShi,
                  tiles.TilesTypeAsset.AllTiles[tileID].transform.position);
      }
      );
    tiles.DiscardTile(playerID, tileID,callBack, showIndicator);
  }
  //吃
  public void ChiTile(int playerID, int[] TileID, GameEvent callBack)
  {
    playerDirection.SetPlayer(playerID);
    // Only the hand is resorted here, and the callback runs synchronously before this method
    // returns.
    tiles.players[playerID].tileRootHold.Sort();
    
    callBack();
  }
  //碰
  public void PengTile(int playerID, int[] TileID, GameEvent callBack)
  {
    playerDirection.SetPlayer(playerID);
    tiles.PengTile(playerID, TileID, callBack);

  }
  //明杠
  public void MingGangTile(int playerID,int lastPlayerID, int[] TileID, GameEvent callBack)
  {
    var maxEast = sceneEffect.playerEffectRoot[playerID].position;
    maxEast += (sceneEffect.playerEffectRoot[lastPlayerID].position - maxEast)/3;
    sceneEffect.Show(SceneEffect.Type.MingGang, playerID);
    
    playerDirection.SetPlayer(playerID);
    tiles.MingGangTile(playerID, TileID, callBack);
  }
  //暗杠
  public void AnGangTile(int playerID, int[] TileID, GameEvent callBack)
  {
    sceneEffect.Show(SceneEffect.Type.AnGang, sceneEffect.transform.position);
    playerDirection.SetPlayer(playerID);
    tiles.AnGangTile(playerID, TileID, callBack);

  }
  //补杠
  internal void BuGangTile(int playerID,int showIndex, int tileID, GameEvent callBack)
  {
    sceneEffect.Show(SceneEffect.Type.MingGang, playerID);
    playerDirection.SetPlayer(playerID);
    // The show index and the tile looked up by ID go straight to the player's own BuGang, not
    // through the tile manager.
    tiles.players[playerID].BuGang(showIndex, TileTool.GetTile(tileID),callBack);
  }

  public void HuZhiMoTile(int playerID, int TileID, GameEvent<int> callBack)
  {
    // Each hu method wraps the caller's int callback in a parameterless one that passes back the
    // winning player's ID once the tile work is done.
    GameEvent huFinish = new GameEvent(
      () =>
      {
        callBack(playerID);
      }
      );
    tiles.HuZhiMoTile(playerID, TileID, huFinish);
  }
  public void HuDianPaoTile(int playerID, int TileID,  GameEvent<int> callBack,bool cloneTile)
  {
    
    GameEvent huFinish = new GameEvent(
      () =>
      {
        callBack(playerID);
      }
      );
    tiles.HuDianPaoTile(playerID, TileID, huFinish,cloneTile);
  }

  internal void HuGangShangKaiHua(int id, int tileID, GameEvent<int> huFinish)
  {
    GameEvent Finish = new GameEvent(
      () =>
      {
        huFinish(id);
      }
      );
    // Takes the same self-drawn path as HuZhiMoTile and shows no effect first.
    tiles.HuZhiMoTile(id,tileID, Finish);
  }


  internal void HuHaiDiLaoYue(int id, int tileID,GameEvent<int> huFinish)
  {
    // The effect is placed at this scene object's position before the self-drawn path runs.
    sceneEffect.Show(SceneEffect.Type.HaiDiLaoYue, transform.position);
    GameEvent Finish = new GameEvent(
   () =>
   {
     huFinish(id);
   }
   );
    tiles.HuZhiMoTile(id, tileID, Finish);
  }
}
