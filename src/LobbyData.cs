/*
 * Holds a player's lobby state: profile numbers plus six collections (decks, owned units,
 * unacquired unit ids, treasure boxes, magic, unacquired magic ids). Each collection has a list
 * property and an array property over the same private list. Array setters append to that list
 * instead of replacing it. Deck and treasure box list getters hand out copies; the others hand out
 * the stored list.
 */
using System.Collections.Generic;

public sealed class LobbyData {
  //プレイヤー
  public string Name { get; set; }
  public int Rank { get; set; }
  public int Exp { get; set; }
  public int ActiveDeckNumber { get; set; }
  public int Gold {get; set;}
  public int Trophy {get; set;}
  public int MagicCardFrame {get; set;}
  //デッキリスト
  private List<DeckStruct> deckList = new List<DeckStruct>();
  public List<DeckStruct> DeckLists {
    // Returns a new copy, so Add or Remove on the result leaves deckList unchanged, while the
    // setter stores the given list itself.
    get { return new List<DeckStruct>(deckList); }
    set { deckList = value; }
  }
  public DeckStruct[] DeckArray {
    get { return (deckList.ToArray()); }
    // Appends: assigning two decks while deckList holds three leaves five.
    set { deckList.AddRange(value); }
  }
  //所持ユニット
  private List<UnitStruct> unitList = new List<UnitStruct>();
  public List<UnitStruct> UnitList {
    // Returns the stored list, so edits through it change this object directly, unlike DeckLists.
    get { return unitList; }
    set { unitList = value; }
  }
  public UnitStruct[] UnitArray {
    get { return (unitList.ToArray()); }
    set { unitList.AddRange(value); }
  }
  //未所持ユニット
  private List<int> unacquiredUnitList = new List<int>();
  public List<int> UnacquiredUnitList {
    get { return unacquiredUnitList; }
    set { unacquiredUnitList = value; }
  }
  public int[] UnacquiredUnitListArray {
    get { return unacquiredUnitList.ToArray(); }
    set { unacquiredUnitList.AddRange(value); }
  }
  //宝箱リスト
  private List<TreasureBoxStruct> treasureBox = new List<TreasureBoxStruct>();
  public List<TreasureBoxStruct> TreasureBox {
    // A copy, as with DeckLists; only the setter changes the stored boxes.
    get { return new List<TreasureBoxStruct>(treasureBox); }
    set { treasureBox = value; }
  }
  public TreasureBoxStruct[] TreasureBoxArray {
    get { return (treasureBox.ToArray()); }
    set { treasureBox.AddRange(value); }
  }
  //魔法リスト
  private List<MagicStruct> magicList = new List<MagicStruct>();
  public List<MagicStruct> MagicList {
    get { return magicList; }
    set { magicList = value; }
  }
  public MagicStruct[] MagicArray {
    get { return (magicList.ToArray()); }
    set { magicList.AddRange(value); }
  }
  //未所持魔法リスト
  private List<int> unacquiredMagicList = new List<int>();
  public List<int> UnacquiredMagicList {
    get { return unacquiredMagicList; }
    set { unacquiredMagicList = value; }
  }
  public int[] UnacquiredMagicArray {
    get { return unacquiredMagicList.ToArray(); }
    set { unacquiredMagicList.AddRange(value); }
  }
}
