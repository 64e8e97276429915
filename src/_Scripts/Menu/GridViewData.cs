/*
 * Describes one grid cell: a type tag, an optional Card, a setup index, and a callback that
 * receives the data together with its GridViewDataCardIcon view.
 */
using UnityEngine;
using System;

//Card 뿐아니라 가상 데이터도 취급하므로 card 데이터를 클래스로 만듬
public class DataCardIcon
{
    public enum Type
    { NONE, INVENTORY_CARD, GROUP, ADD, REMOVE, MONSTER_CARD, UNSEEN, GALLERY }
    public Type type;
    public Card card;
    public Action<DataCardIcon, GridViewDataCardIcon> initAction;

    public int setupIndex;

    /// <summary>
    /// Only MONSTER_CARD and GALLERY build a Card from the index; every other type leaves card
    /// null.
    /// </summary>
    public DataCardIcon(Type type = Type.NONE, int index = 0)
    {
        this.type = type;
        this.setupIndex = index;
        if (type == Type.MONSTER_CARD)
        {
            card = new Card(index);
        }
        if (type == Type.GALLERY)
        {
            card = new Card(index);
        }
    }

    /// <summary>
    /// Inventory entries keep setupIndex at 0.
    /// </summary>
    public DataCardIcon(Card card)
    {
        this.type = Type.INVENTORY_CARD;
        this.card = card;
    }

    public void SetInitAction(Action<DataCardIcon, GridViewDataCardIcon> action)
    {
        this.initAction = action;
    }
}
