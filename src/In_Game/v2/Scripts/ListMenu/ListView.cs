/*
 * ListViewAdapter keeps items in insertion order, pairs each one with a tap action and hands them
 * out by index. ListView is the base for views built on a ListPrefab. Before walking in, it
 * connects the title bar's go-top button and the list's item taps. Its walk in and walk out run
 * the base View animation together with the list's.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ListViewAdapter
{
  public class DataWithAction
  {
    public object data;
    public Action tapAction;
    public DataWithAction(object data, Action tapAction)
    {
      this.data = data;
      this.tapAction = tapAction;
    }
  }
  List<DataWithAction> dataList;
  public ListViewAdapter()
  {
    dataList = new List<DataWithAction>();
  }
  public void Add(object data, Action tapAction)
  {
    dataList.Add(new DataWithAction(data, tapAction));
  }
  public void Add(object data)
  {
    // A no-op action is stored, so GetAction returns a callable delegate for every valid index.
    dataList.Add(new DataWithAction(data, () => { }));
  }
  public object GetData(int index)
  {
    if (dataList == null)
      return null;
    // An index at or past Count returns null. A negative index still reaches the list indexer,
    // which throws.
    if (index >= dataList.Count)
      return null;
    return dataList[index].data;
  }
  public Action GetAction(int index)
  {
    if (dataList == null)
      return null;
    if (index >= dataList.Count)
      return null;
    return dataList[index].tapAction;
  }
  public int Count
  {
    get { return dataList.Count; }
  }
  public void Reverse()
  {
    dataList.Reverse();
  }
}
public abstract class ListView : View
{
  protected ListPrefab listPrefab;

  public override bool PreWalkIn()
  {
    if (listPrefab != null)
    {
      if (titleBar != null)
        titleBar.SetGoTopAction(() => { listPrefab.goTop(null); });
      // Each PreWalkIn call adds one more subscription through +=.
      listPrefab.onItemTapped += OnItemTapped;
    }
    return base.PreWalkIn();
  }

  public override float WalkIn()
  {
    Watchdog.Log("Walkin");
    if (listPrefab == null) {
      return base.WalkIn();
    } else {
      // The base animation still runs, but the list's duration is the one returned.
      base.WalkIn ();
      return listPrefab.WalkIn ();
    }
  }

  public override float WalkOut()
  {
    if (listPrefab == null) {
      return base.WalkOut();
    } else {
      base.WalkOut ();
      return listPrefab.WalkOut ();
    }
  }

  public abstract void OnItemTapped(object data, ScrollMenuOption listOption);
}
