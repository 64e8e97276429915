/*
 * Builds a test list of 31 items, 0 to 30, and keeps its scroll position in a static field, so a
 * new list reopens where the last one was left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class valdeza_testing : iMonoBehaviour
{
    private static Action<float> buk;

    public valdeza_testing()
    {
    }

    private static float _storedPosition = 0;
    void Start()
    {
        ListPrefab list = ListPrefab.Create(transform, (float position) => { _storedPosition = position; });

        ListViewAdapter adapter = new ListViewAdapter();
        for(var i = 0; i <= 30; i++)
        {
            var unit = new ScrollMenuOptionWithIcon.Content("List item " + i, 0, true, 0);
            adapter.Add(unit, () => { Debug.Log(i); });
        }
        list.Setup(adapter, Core.globalPrefab.ScrollMenuOptionWithIcon, _storedPosition);
    }
}
